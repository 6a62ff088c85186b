/*
 * Asset-based installer that binds IUISceneManager to one eagerly created UISceneManager per
 * container and passes the assigned UI config asset to its constructor.
 */
using ElleLia.Core.UI.Logic;
using ElleLia.VF.UI.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.UI
{
    [CreateAssetMenu(menuName = "Installers/UI/UI Scene Installer", fileName = "UI_Scene_Installer")]
    public class UISceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private UISceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IUISceneManager>().To<UISceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
