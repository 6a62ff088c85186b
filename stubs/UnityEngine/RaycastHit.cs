// Stand-in for UnityEngine.RaycastHit (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }
}
