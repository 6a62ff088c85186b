/*
 * Read access to the project's default and VFX action event definitions.
 */
using ElleLia.Core.Animator.Data;

namespace ElleLia.Core.Animator.Logic
{
    public interface IAnimationProjectManager
    {
        AnimationEventDefinition DefaultActionEvent { get; }
        AnimationEventDefinition VfxActionEvent { get; }
    }
}
