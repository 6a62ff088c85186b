/*
 * Applies player movement by editing transforms directly. Rotation overrides rewrite one Euler
 * axis of the camera holder's world rotation, and foot placement moves the container's GameObject.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Movement.Logic
{
    public class MovementPlayerManager : LogicManager<IObjectContainer>, IMovementPlayerManager
    {
        public Transform CameraHolder { get; }

        public MovementPlayerManager(IObjectContainer p_container, Transform p_cameraHolder) : base(p_container)
        {
            CameraHolder = p_cameraHolder;
        }

        public void ToggleFreeze(bool p_isFrozen)
        {
        }

        public void OverrideRotationX(float p_angle)
        {
            // Reads the world Euler angles, which Unity reports from 0 to 360, replaces only X and
            // writes them back, so Y and Z are kept. For example, (350, 90, 0) with an angle of 10
            // becomes (10, 90, 0).
            Vector3 rotation = CameraHolder.rotation.eulerAngles;
            rotation.x = p_angle;
            CameraHolder.rotation = Quaternion.Euler(rotation);
        }

        public void OverrideRotationY(float p_angle)
        {
            Vector3 rotation = CameraHolder.rotation.eulerAngles;
            rotation.y = p_angle;
            CameraHolder.rotation = Quaternion.Euler(rotation);
        }

        public void SetFootPosition(Vector3 p_position)
        {
            // Moves the container's GameObject itself, not the camera holder.
            Container.GameObject.transform.position = p_position;
        }
    }
}
