// Stand-in for DG.Tweening.Core.DOTweenComponent (DOTween, not available outside Unity): the hidden object that completes tweens frame by frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;

        private readonly List<Tween> _tweens = new List<Tween>();

        internal static Tween Play(float p_duration)
        {
            if (_instance == null)
            {
                // Not marked DontDestroyOnLoad, unlike DOTween's own object, which survives scene
                // loads.
                _instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }

            Tween tween = new Tween(p_duration);
            _instance._tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.Advance(Time.deltaTime))
                {
                    _tweens.Remove(tween);
                }
            }
        }

        private void OnDestroy()
        {
            _instance = null;
        }
    }
}
