// Stand-in for UnityEngine.AnimationClip (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
