/*
 * Zenject installer asset that binds the scene's work station manager as one shared instance,
 * created eagerly when the container is built rather than on first request.
 */
using System;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [CreateAssetMenu(menuName = "Installers/Production/Production Scene Installer", fileName = "Production_Scene_Installer")]
    public class WorkStationsSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IWorkStationsSceneManager>().To<WorkStationsSceneManager>().AsSingle().NonLazy();
        }
    }
}
