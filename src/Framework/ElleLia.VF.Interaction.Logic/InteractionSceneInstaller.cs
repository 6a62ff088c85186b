/*
 * Zenject installer asset that binds IInteractionSceneManager to a single InteractionSceneManager
 * built with the assigned config. NonLazy makes Zenject create it when the container is built
 * instead of on first request.
 */
using ElleLia.VF.Interaction.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Interaction.Logic
{
    [CreateAssetMenu(menuName = "Installers/Interaction/Interaction Scene Installer", fileName = "Interaction_Scene_Installer")]
    public class InteractionSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private InteractionSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IInteractionSceneManager>().To<InteractionSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
