/*
 * Once plays a single time. Loop repeats until another animation is queued, which then starts at
 * once.
 */
namespace ElleLia.Core.Animator.Data
{
    public enum PlayMode
    {
        Once,
        Loop
    }
}
