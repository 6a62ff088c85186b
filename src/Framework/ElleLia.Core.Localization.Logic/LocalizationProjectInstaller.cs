/*
 * Installer asset that binds ILocalizationProjectManager to a single LocalizationProjectManager.
 * NonLazy creates the manager eagerly when the container is built.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Localization.Logic
{
    [CreateAssetMenu(menuName = "Installers/Localization/Localization Project Installer")]
    public class LocalizationProjectInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ILocalizationProjectManager>().To<LocalizationProjectManager>().AsSingle().NonLazy();
        }
    }
}
