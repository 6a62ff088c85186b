// Stand-in for UnityEngine.AI.NavMeshHit (Unity engine, not available outside Unity).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }
}
