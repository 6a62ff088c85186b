// Stand-in for UnityEngine.Playables.PlayableAsset (Unity engine, not available outside Unity).
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
    }
}
