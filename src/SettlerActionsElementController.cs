/*
 * Wraps the settler action points found under one functional element's GameObject and tracks
 * whether all of them are free. Every controller it creates reports state changes back here, and
 * each change recomputes the released flag. The building manager searches only elements that are
 * released, refreshing NavMesh reachability just before.
 */
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.AI;

namespace ElleLia.VF.Settlement.Logic
{
    internal class SettlerActionsElementController
    {
        private readonly GameObject _gameObject;

        public bool IsReleased => _isReleased;

        public SettlerActionController[] ActionsControllers => _actionsControllers;

        /// <summary>
        /// Starts true, so an element whose actions have not changed state yet is searchable.
        /// </summary>
        private bool _isReleased = true;

        /// <summary>
        /// When false, CheckControllersReachable returns without sampling the NavMesh.
        /// </summary>
        private bool _checkForUnreachables = true;

        private SettlerActionController[] _actionsControllers;
        

        public SettlerActionsElementController(GameObject p_gameObject)
        {
            _gameObject = p_gameObject;
            CreateActionsControllers();
        }

        public void Dispose()
        {
            foreach (var actionController in _actionsControllers)
            {
                actionController.Destroy();
            }
        }

        private void CreateActionsControllers()
        {
            SettlerActionReference[] references = _gameObject.GetComponentsInChildren<SettlerActionReference>();
            _actionsControllers = new SettlerActionController[references.Length];

            for (int i = 0; i < references.Length; i++)
            {
                SettlerActionController controller = new SettlerActionController(references[i]);
                controller.OnStateChanged += StateChangedHandler;
                _actionsControllers[i] = controller;
            }
        }

        /// <summary>
        /// Released means every action is Available; the scan stops at the first one that is not.
        /// An element with no actions stays released.
        /// </summary>
        private void StateChangedHandler(SettlerActionController p_actionController)
        {
            _isReleased = true;
            
            foreach (SettlerActionController actionController in _actionsControllers)
            {
                if (actionController.State != SettlerActionState.Available)
                {
                    _isReleased = false;
                    return;
                }
            }
        }

        public void CheckControllersReachable()
        {
            if (!_checkForUnreachables)
                return;

            foreach (var actionsController in _actionsControllers)
            {
                // A point counts as reachable only if the NavMesh has a surface within 0.05 units
                // of it on any area.
                bool isReachable =
                    NavMesh.SamplePosition(actionsController.ActionReference.transform.position, out NavMeshHit _,
                        0.05f, NavMesh.AllAreas);

                actionsController.IsUnreachable = !isReachable;
            }
        }
    }
}
