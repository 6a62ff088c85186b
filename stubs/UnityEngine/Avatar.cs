// Stand-in for UnityEngine.Avatar (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Avatar : Object
    {
    }
}
