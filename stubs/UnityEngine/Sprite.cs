// Stand-in for UnityEngine.Sprite (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
