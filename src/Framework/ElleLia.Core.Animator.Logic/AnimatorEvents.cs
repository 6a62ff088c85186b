/*
 * Relays named animation events: AnimatorObjectManager raises them through the internal Raise, and
 * other code can only subscribe.
 */
using System;

namespace ElleLia.Core.Animator.Logic
{
    public class AnimatorEvents
    {
        public event Action<string> OnAnimationEvent;

        internal void Raise(string p_eventName)
        {
            OnAnimationEvent?.Invoke(p_eventName);
        }
    }
}
