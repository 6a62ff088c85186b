/*
 * Zenject installer asset that binds the scene date-time manager to one instance, created as soon
 * as the container is installed, and passes the serialized config to its constructor.
 */
using ElleLia.VF.DateTime.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.DateTime.Logic
{
    [CreateAssetMenu(menuName = "Installers/DateTime/Date Time Scene Installer")]
    public class DateTimeSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private DateTimeSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IDateTimeSceneManager>().To<DateTimeSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
