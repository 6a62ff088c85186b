/*
 * Extends a station user for the player as an initialized, ticked element that has a stage
 * container and an animator manager. Its events signal the end of the start, finish and action
 * animations, action and VFX animation events, and camera blends with a bool.
 */
using System;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkStationUserPlayerManager : IWorkStationUserObjectManager, ILogicManager<IObjectContainer>, IInitializeElement, ITickElement
    {
        IObjectContainer StageContainer { get; }
        IAnimatorObjectManager StageAnimatorManager { get; }

        event Action OnStartAnimationEnded;
        event Action OnFinishAnimationEnded;
        event Action OnActionAnimationEnded;
        event Action OnActionEvent;
        event Action OnVfxAnimtionEvent;
        event Action<bool> OnCamerasBlended;
    }
}
