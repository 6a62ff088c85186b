/*
 * Asset-based installer that binds ICameraSceneManager to one eagerly created CameraSceneManager
 * and passes the assigned Cinemachine blend settings asset to its constructor.
 */
using Cinemachine;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Visualization.Logic
{
    [CreateAssetMenu(menuName = "Installers/Visualization/Camera Scene Installer")]
    public class CameraSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private CinemachineBlenderSettings _blender;

        public override void InstallBindings()
        {
            Container.Bind<ICameraSceneManager>().To<CameraSceneManager>().AsSingle().WithArguments(_blender).NonLazy();
        }
    }
}
