// Stand-in for UnityEngine.BoxCollider (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
