// Stand-in for UnityEngine.Timeline.TimelineAsset (Unity Timeline package, not available outside Unity).
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
    }
}
