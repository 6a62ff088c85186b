// Stand-in for DG.Tweening.ShortcutExtensions (DOTween, not available outside Unity).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOLocalRotate(this Transform p_target, Vector3 p_endValue, float p_duration)
        {
            // Jumps to the end rotation at once; DOTween animates it.
            p_target.localRotation = Quaternion.Euler(p_endValue);
            return DOTweenComponent.Play(p_duration);
        }

        public static Tween DORotate(this Transform p_target, Vector3 p_endValue, float p_duration, RotateMode p_mode)
        {
            p_target.rotation = Quaternion.Euler(p_endValue);
            return DOTweenComponent.Play(p_duration);
        }
    }
}
