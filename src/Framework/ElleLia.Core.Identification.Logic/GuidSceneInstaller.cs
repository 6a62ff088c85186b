/*
 * Installer asset binding IGuidSceneManager to a single GuidSceneManager. NonLazy creates it
 * eagerly when the container is built.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Identification.Logic
{
    [CreateAssetMenu(menuName = "Installers/Core/Guid Scene Installer")]
    public class GuidSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IGuidSceneManager>().To<GuidSceneManager>().AsSingle().NonLazy();
        }
    }
}
