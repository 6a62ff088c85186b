/*
 * Installer asset that binds ISceneAudioManager to a single SceneAudioManager. NonLazy creates it
 * when the container is built rather than on first resolve.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Audio.Logic
{
    [CreateAssetMenu(menuName = "Installers/Audio/Scene Audio Installer")]
    public class SceneAudioInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ISceneAudioManager>().To<SceneAudioManager>().AsSingle().NonLazy();
        }
    }
}
