// Stand-in for UnityEngine.Keyframe (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float p_time, float p_value)
        {
            time = p_time;
            value = p_value;
        }
    }
}
