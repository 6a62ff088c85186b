/*
 * Asset-based installer that binds INotificationSceneManager to one shared
 * NotificationSceneManager per container, created eagerly at install time rather than on first
 * injection.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Notification.Logic
{
    [CreateAssetMenu(menuName = "Installers/Notification/Notification Scene Installer")]
    public class NotificationSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<INotificationSceneManager>().To<NotificationSceneManager>().AsSingle().NonLazy();
        }
    }
}
