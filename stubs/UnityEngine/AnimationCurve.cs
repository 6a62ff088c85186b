// Stand-in for UnityEngine.AnimationCurve (Unity engine, not available outside Unity): keys are interpolated linearly.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] _keys = Array.Empty<Keyframe>();

        public Keyframe[] keys
        {
            get => _keys;
            set => _keys = value.OrderBy(p_key => p_key.time).ToArray();
        }

        public float Evaluate(float p_time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }

            for (int i = 0; i < _keys.Length; i++)
            {
                if (p_time <= _keys[i].time)
                {
                    if (i == 0)
                    {
                        return _keys[0].value;
                    }

                    Keyframe from = _keys[i - 1];
                    return from.value + (_keys[i].value - from.value) * (p_time - from.time) / (_keys[i].time - from.time);
                }
            }

            return _keys[^1].value;
        }
    }
}
