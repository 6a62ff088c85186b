// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }
}
