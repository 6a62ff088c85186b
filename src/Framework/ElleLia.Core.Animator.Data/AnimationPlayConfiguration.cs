/*
 * Optional play settings. A null configuration makes AnimatorObjectManager play Once.
 */
namespace ElleLia.Core.Animator.Data
{
    public class AnimationPlayConfiguration
    {
        public PlayMode PlayMode { get; set; }
    }
}
