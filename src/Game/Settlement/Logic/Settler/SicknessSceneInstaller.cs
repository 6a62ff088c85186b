/*
 * Zenject installer that binds SicknessSceneManager as a single instance under its interfaces and
 * own type. It passes the serialized sickness config into the constructor and creates the manager
 * eagerly.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Settlement.Data;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    [UnityEngine.CreateAssetMenu(menuName = "Installers/Settlement/Sickness Scene Installer")]
    public class SicknessSceneInstaller : ScriptableObjectInstaller
    {
        [UnityEngine.SerializeField]
        private SicknessSceneConfigSO _config;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SicknessSceneManager>()
                    .AsSingle()
                    .WithArguments(_config)
                    .NonLazy();
        }
    }
}
