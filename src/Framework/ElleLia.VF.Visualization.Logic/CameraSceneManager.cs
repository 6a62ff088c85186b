/*
 * Scene camera manager that stores the blend settings it is given and, on construction, creates a
 * new scene object named Main_VCam carrying a Cinemachine virtual camera.
 */
using Cinemachine;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Visualization.Logic
{
    public class CameraSceneManager : LogicManager<ISceneContainer>, ICameraSceneManager
    {
        public CinemachineVirtualCamera MainVCam { get; }
        public CinemachineBlenderSettings Blender { get; }

        public CameraSceneManager(ISceneContainer p_container, CinemachineBlenderSettings p_blender) : base(p_container)
        {
            Blender = p_blender;
            MainVCam = new GameObject("Main_VCam").AddComponent<CinemachineVirtualCamera>();
        }
    }
}
