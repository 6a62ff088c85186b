// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine, not available outside Unity).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool Warp(Vector3 p_newPosition)
        {
            transform.position = p_newPosition;
            return true;
        }
    }
}
