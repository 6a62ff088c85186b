/*
 * Zenject installer asset that binds the scene construction registry interface to one instance,
 * created as soon as the container is installed.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Construction.Logic
{
    [CreateAssetMenu(menuName = "Installers/Construction/Construction Scene Installer")]
    public class ConstructionSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IConstructionSceneManager>().To<ConstructionSceneManager>().AsSingle().NonLazy();
        }
    }
}
