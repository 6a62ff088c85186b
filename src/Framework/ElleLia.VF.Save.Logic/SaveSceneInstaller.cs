/*
 * Asset-based installer that binds ISaveSceneManager to one eagerly created SaveSceneManager per
 * container and passes the assigned config asset so the manager has its default save path.
 */
using ElleLia.VF.Save.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Save.Logic
{
    [CreateAssetMenu(menuName = "Installers/Save/Save Scene Installer")]
    public class SaveSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private SaveSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<ISaveSceneManager>().To<SaveSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
