/*
 * Declares player movement controls: a camera holder transform, a freeze toggle, per-axis rotation
 * overrides and direct foot placement.
 */
using UnityEngine;

namespace ElleLia.VF.Movement.Logic
{
    public interface IMovementPlayerManager
    {
        Transform CameraHolder { get; }

        void ToggleFreeze(bool p_isFrozen);
        void OverrideRotationX(float p_angle);
        void OverrideRotationY(float p_angle);
        void SetFootPosition(Vector3 p_position);
    }
}
