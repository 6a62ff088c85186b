/*
 * Per-object animation contract. Callers queue animations with an optional play mode and read the
 * current one. They can subscribe to named events and to end notices that carry the finished
 * animation's name.
 */
using System;
using ElleLia.Core.Animator.Data;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Animator.Logic
{
    public interface IAnimatorObjectManager : ILogicManager<IObjectContainer>
    {
        event Action<string> OnAnimationEnded;

        AnimatorEvents Events { get; }
        AnimationDataSO CurrentAnimation { get; }
        UnityEngine.Animator Animator { get; }

        void Play(AnimationDataSO p_animation);
        void Play(AnimationDataSO p_animation, AnimationPlayConfiguration p_configuration);
    }
}
