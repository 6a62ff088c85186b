/*
 * Read-only access to the scene's main virtual camera and blend settings.
 */
using Cinemachine;

namespace ElleLia.VF.Visualization.Logic
{
    public interface ICameraSceneManager
    {
        CinemachineVirtualCamera MainVCam { get; }
        CinemachineBlenderSettings Blender { get; }
    }
}
