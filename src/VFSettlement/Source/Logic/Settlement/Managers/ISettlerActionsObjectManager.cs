/*
 * Contract for a settler's action state: a queue, a current action and a last action, with methods
 * to take, release, queue and clear actions.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlerActionsObjectManager : ILogicManager<IObjectContainer>, IDisposeElement
    {
        List<SettlerActionController> ActionQueue { get; }

        SettlerActionController CurrentAction { get; }

        SettlerActionController LastAction { get; }

        void TakeAction(SettlerActionController p_actionController);

        void ReleaseAction();

        void ClearQueueActions();

        void QueueAction(SettlerActionController p_actionController);

        /// <summary>
        /// Returns a bool, so the caller can tell whether an action was taken from the queue.
        /// </summary>
        bool TakeActionFromQueue();
    }
}
