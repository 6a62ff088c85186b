/*
 * Zenject installer asset binding IInputSceneManager to one shared InputSceneManager, built
 * eagerly by NonLazy rather than on first request.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Input.Logic
{
    [CreateAssetMenu(menuName = "Installers/Input/Input Scene Installer")]
    public class InputSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IInputSceneManager>().To<InputSceneManager>().AsSingle().NonLazy();
        }
    }
}
