/*
 * Zenject installer asset that binds the time project manager interface to one shared instance,
 * created as soon as the container is installed.
 */
using ElleLia.Core.Time.Logic;
using UnityEngine;
using Zenject;

namespace ElleLia.Services.Unity.Time
{
    [CreateAssetMenu(menuName = "Installers/Time/Time Project Installer")]
    public class TimeProjectInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ITimeProjectManager>().To<TimeProjectManager>().AsSingle().NonLazy();
        }
    }
}
