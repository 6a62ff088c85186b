/*
 * Zenject scriptable-object installer that binds ISettlerActionsSceneManager to one shared
 * SettlerActionsSceneManager built with the assigned config asset. NonLazy makes the container
 * create it during installation instead of on first request.
 */
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
    [CreateAssetMenu(menuName = "Installers/Settlement/Settler Actions Scene Installer", fileName = "Settler_Actions_Scene_Installer")]
    public class SettlerActionsSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private SettlerActionsSceneConfigSO _config;
        
        public override void InstallBindings()
        {
            Container.Bind<ISettlerActionsSceneManager>().To<SettlerActionsSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
