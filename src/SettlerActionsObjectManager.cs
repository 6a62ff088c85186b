/*
 * Tracks which actions one settler holds: a current action and an ordered queue, all marked Taken
 * while held. Taking a new action or dequeuing first releases the current one, which becomes
 * LastAction and is set Available again. The building manager reads LastAction so it does not hand
 * the same action straight back.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerActionsObjectManager : LogicManager<IObjectContainer>, ISettlerActionsObjectManager
    {
        private SettlerActionController _currentActionController;

        private SettlerActionController _lastActionController;
        
        private readonly List<SettlerActionController> _actionControllersQueue =
            new List<SettlerActionController>();

        public List<SettlerActionController> ActionQueue => _actionControllersQueue;

        public SettlerActionController CurrentAction => _currentActionController;

        public SettlerActionController LastAction => _lastActionController;

        public SettlerActionsObjectManager(IObjectContainer p_container) : base(p_container)
        {
            
        }

        public void DisposeElement()
        {
            ReleaseAction();
            ClearQueueActions();
        }

        /// <summary>
        /// Releasing first means this settler holds at most one current action in the Taken state.
        /// </summary>
        public void TakeAction(SettlerActionController p_actionController)
        {
            ReleaseAction();
            _currentActionController = p_actionController;
            _currentActionController.SetState(SettlerActionState.Taken);
        }

        public void ReleaseAction()
        {
            if (_currentActionController == null) return;
            
            // Remembered even if the action is destroyed below, so the building's filter can still
            // exclude it.
            _lastActionController = _currentActionController;
            _currentActionController.SetState(SettlerActionState.Available);
            // Temporary actions are destroyed once released rather than kept for reuse.
            if (_currentActionController.IsTemp) _currentActionController.Destroy();
            _currentActionController = null;
        }

        /// <summary>
        /// Every queued action goes back to Available before the queue is emptied, so none stays
        /// Taken with no owner.
        /// </summary>
        public void ClearQueueActions()
        {
            foreach (SettlerActionController actionController in _actionControllersQueue)
            {
                actionController.SetState(SettlerActionState.Available);
            }
            _actionControllersQueue.Clear();
        }

        /// <summary>
        /// Marks the action Taken at enqueue time so no other settler picks it while it waits.
        /// </summary>
        public void QueueAction(SettlerActionController p_actionController)
        {
            _actionControllersQueue.Add(p_actionController);
            p_actionController.SetState(SettlerActionState.Taken);
        }

        /// <summary>
        /// Returns false and keeps the current action when the queue is empty; otherwise the oldest
        /// queued entry becomes current.
        /// </summary>
        public bool TakeActionFromQueue()
        {
            if (_actionControllersQueue.Count == 0) return false;
            
            ReleaseAction();

            _currentActionController = _actionControllersQueue[0];
            _currentActionController.SetState(SettlerActionState.Taken);
            
            _actionControllersQueue.RemoveAt(0);

            return true;
        }
    }
}
