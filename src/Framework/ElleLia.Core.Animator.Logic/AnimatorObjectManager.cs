/*
 * Plays queued animations on one object, timed by frame time rather than by the Unity Animator.
 * Play enqueues an animation and starts it at once if nothing is playing or the current one loops.
 * Otherwise it waits its turn. TickElement, called every Update by the owning container,
 * accumulates time until the current Length is reached. It then raises each defined event, and
 * either restarts a lone loop or moves to the next queued animation and reports the finished one
 * through OnAnimationEnded. PlayNext is the single place that dequeues, resets time, starts the
 * Animator state and posts the sound.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Animator.Data;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Animator.Logic
{
    public class AnimatorObjectManager : LogicManager<IObjectContainer>, IAnimatorObjectManager, ITickElement
    {
        public event Action<string> OnAnimationEnded;

        public AnimatorEvents Events { get; } = new AnimatorEvents();
        public AnimationDataSO CurrentAnimation { get; private set; }
        public UnityEngine.Animator Animator { get; }

        /// <summary>
        /// Animations waiting to play, each with the mode it will play in.
        /// </summary>
        private readonly Queue<(AnimationDataSO Animation, PlayMode Mode)> _queue = new Queue<(AnimationDataSO, PlayMode)>();
        private PlayMode _currentMode;
        private float _time;

        public AnimatorObjectManager(IObjectContainer p_container, UnityEngine.Animator p_animator) : base(p_container)
        {
            Animator = p_animator;
        }

        public void Play(AnimationDataSO p_animation)
        {
            Play(p_animation, null);
        }

        public void Play(AnimationDataSO p_animation, AnimationPlayConfiguration p_configuration)
        {
            if (p_animation == null)
            {
                return;
            }

            // A null configuration plays Once.
            _queue.Enqueue((p_animation, p_configuration?.PlayMode ?? PlayMode.Once));
            // A looping animation is cut off as soon as anything is queued, while a Once animation
            // is left to finish first.
            if (CurrentAnimation == null || _currentMode == PlayMode.Loop)
            {
                PlayNext();
            }
        }

        public void TickElement()
        {
            if (CurrentAnimation == null)
            {
                return;
            }

            // Uses Unity's deltaTime, not the caller's frame time.
            _time += UnityEngine.Time.deltaTime;
            // With Length 1 and deltaTime 0.3, the end is reached on the fourth tick at 1.2. The
            // extra 0.2 is dropped when time resets to 0.
            if (_time < CurrentAnimation.Length)
            {
                return;
            }

            AnimationDataSO finished = CurrentAnimation;
            // Events are raised on every completion, including each cycle of a loop.
            foreach (AnimationEventDefinition animationEvent in finished.Events)
            {
                Events.Raise(animationEvent.Name);
            }

            // A loop with nothing queued restarts from zero, so it never reports OnAnimationEnded.
            if (_currentMode == PlayMode.Loop && _queue.Count == 0)
            {
                _time = 0f;
                return;
            }

            // The next animation starts before handlers run, so CurrentAnimation is already the
            // next one, or null, when they see the finished name.
            PlayNext();
            OnAnimationEnded?.Invoke(finished.ElementName);
        }

        private void PlayNext()
        {
            _time = 0f;
            if (_queue.Count == 0)
            {
                CurrentAnimation = null;
                return;
            }

            (CurrentAnimation, _currentMode) = _queue.Dequeue();
            // Without an Animator, timing, events and sound still run.
            if (Animator != null)
            {
                Animator.Play(CurrentAnimation.ElementName);
            }

            // The sound is posted on the container's GameObject. A missing event skips the post.
            CurrentAnimation.MainSfx?.Post(Container.GameObject);
        }
    }
}
