// Stand-in for UnityEngine.Physics (Unity engine, not available outside Unity): the world has no colliders, a ray hits nothing.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hitInfo, float p_maxDistance, int p_layerMask)
        {
            p_hitInfo = default;
            return false;
        }
    }
}
