/*
 * Keeps the scene-wide list of settler action controllers, gives a settler a random usable action
 * of a requested type, and generates idle spots around built constructions. InitializeElement
 * hooks construction and settler events. A construction that is, or becomes, Built gets a chunk of
 * idle points. A new settler triggers generation across all built constructions whenever idle
 * points no longer outnumber alive settlers. Each controller created or added here is subscribed
 * to its destroy request, which destroys its GameObject and drops it from the list, and the cached
 * idle count is rebuilt after list changes.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Extensions;
using ElleLia.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerActionsSceneManager : LogicManager<ISceneContainer>, ISettlerActionsSceneManager
    {
        public Data.SettlerActionsSceneConfigSO Config => _config;
        public IReadOnlyList<SettlerActionController> Actions => _actions;

        private readonly Data.SettlerActionsSceneConfigSO _config = null;
        private readonly List<SettlerActionController> _actions = new List<SettlerActionController>();

        private Construction.Logic.IConstructionSceneManager _constructionManager = null;
        private ISettlementAiSceneManager _settlementAiManager = null;
        private ISettlersSceneManager _settlersManager = null;
        /// <summary>
        /// One sampler shared by the sample generation of every construction.
        /// </summary>
        private PoissonDiscRing _poissonDisc = new PoissonDiscRing();
        /// <summary>
        /// Cached count of Idle-type controllers in _actions, rebuilt by
        /// RecalculateIdleActionsAmount.
        /// </summary>
        private int _idleActionsAmount = 0;

        public SettlerActionsSceneManager(ISceneContainer p_container, Data.SettlerActionsSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        /// <summary>
        /// Fetches the managers that generation and CheckIdleActionsAmount rely on; DisposeElement
        /// undoes only these two subscriptions.
        /// </summary>
        public void InitializeElement()
        {
            _constructionManager = Container.GetElement<Construction.Logic.IConstructionSceneManager>(true);
            _constructionManager.OnConstructionAdded += ConstructionAddedHandler;
            _settlersManager = Container.GetElement<ISettlersSceneManager>(true);
            _settlementAiManager = Container.GetElement<ISettlementAiSceneManager>(true);
            _settlementAiManager.OnAddSettler += SettlerAddedHandler;
        }

        public void DisposeElement()
        {
            _constructionManager.OnConstructionAdded -= ConstructionAddedHandler;
            _settlementAiManager.OnAddSettler -= SettlerAddedHandler;
        }
        /// <summary>
        /// The new controller is listed and listens for destroy like any other; IsTemp only marks
        /// it.
        /// </summary>
        public SettlerActionController CreateTempRestAction(Vector3 p_position, Quaternion p_rotation)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(_config.RestActionPrefab, p_position, p_rotation);
            SettlerActionController actionController = CreateActionControllerFromGameObject(gameObject);
            actionController.IsTemp = true;
            return actionController;
        }

        /// <summary>
        /// Duplicates are not filtered, so a controller passed twice is listed twice, subscribed
        /// twice and counted twice.
        /// </summary>
        public void AddActions(List<SettlerActionController> p_actionsControllers)
        {
            foreach (SettlerActionController actionsController in p_actionsControllers)
            {
                actionsController.OnDestroyRequest += ActionDestroyRequestHandler;
                _actions.Add(actionsController);
            }
            RecalculateIdleActionsAmount();
        }
        public void RemoveActions(List<SettlerActionController> p_actionsControllers)
        {
            // Iterates a copy, so the removal stays valid even when the passed list is _actions
            // itself.
            foreach (SettlerActionController actionsController in p_actionsControllers.ToList())
            {
                _actions.Remove(actionsController);
            }
            RecalculateIdleActionsAmount();
        }

        /// <summary>
        /// Keeps actions that match the type, are Available, are reachable and are not the
        /// settler's last action, then picks one at random; returns null when none pass. Example:
        /// with two free idle actions where one was the last one taken, the other is always
        /// returned.
        /// </summary>
        public SettlerActionController GetActionForSettler(ISettlerActionsObjectManager p_objectManager, Data.SettlerActionType p_actionType)
        {
            List<SettlerActionController> validActions = _actions.Where(p_actionController =>
            {
                bool typeValid = p_actionController.ActionReference.Type == p_actionType;
                bool available = p_actionController.State == Data.SettlerActionState.Available;
                bool randomEnough = p_actionController != p_objectManager.LastAction;
                bool reachable = !p_actionController.IsUnreachable;
                return typeValid && available && randomEnough && reachable;
            }).ToList();

            if (validActions.Count <= 0)
            {
                return null;
            }
            return validActions.GetRandom();
        }

        /// <summary>
        /// Linear search by reference equality; returns null when the reference was never
        /// registered or has been removed.
        /// </summary>
        public SettlerActionController GetActionController(Data.SettlerActionReference p_actionreference)
        {
            foreach (SettlerActionController actionController in _actions)
            {
                if (actionController.ActionReference == p_actionreference)
                {
                    return actionController;
                }
            }
            return null;
        }

        private void CreateIdleActionForAllConstructions()
        {
            // True means idle actions already outnumber alive settlers. The check runs only once,
            // so a pass that starts goes over every built construction.
            if (CheckIdleActionsAmount()) { return; }
            foreach (KeyValuePair<Construction.Data.ConstructionTypeSO, List<Construction.Logic.IConstruction>> construction in _constructionManager.ConstructionsLookup)
            {
                foreach (Construction.Logic.IConstruction value in construction.Value)
                {
                    if (value.State == Construction.Logic.ConstructionState.Built)
                    {
                        CreateIdleActionForConstruction(value);
                    }
                }
            }
        }

        private void CreateIdleActionForConstruction(Construction.Logic.IConstruction p_construction)
        {
            // A construction without this element gets no idle points.
            SettlerActionsBuildingManager actionsBuildingManager = p_construction.Container.GetElement<SettlerActionsBuildingManager>(false);
            if (actionsBuildingManager == null) { return; }
            // Fills the building manager's sample pool, which the loop below drains.
            actionsBuildingManager.CreateActionsSamples(_poissonDisc);
            Vector3 buildingPosition = actionsBuildingManager.Container.GameObject.transform.position;

            int index = 0;
            // Stops at PointsPerChunk accepted points or when the samples run out. Rejected
            // samples are still consumed, so the loop ends. Example: PointsPerChunk 3 with 8
            // samples, of which the first 2 fail, gives 3 points after 5 samples.
            while (index < actionsBuildingManager.Data.PointsPerChunk && actionsBuildingManager.HasActionsSamples())
            {
                Vector3 actionSample = actionsBuildingManager.ReleaseActionSample();
                Vector3 position = buildingPosition + actionsBuildingManager.Data.Offset + actionSample;
                // Moves the point to the terrain's world height before the navmesh check.
                position.y = UnityEngine.Terrain.activeTerrain.SampleHeight(position) + UnityEngine.Terrain.activeTerrain.GetPosition().y;
                // Accepts a point only if it lies within 0.2 of the navmesh and far enough from
                // existing idle actions; the snapped navmesh position is the one used.
                if (NavMesh.SamplePosition(position, out NavMeshHit closestHit, 0.2f, NavMesh.AllAreas) && CheckActionSample(closestHit.position))
                {
                    CreateIdleAction(closestHit.position);
                    ++index;
                }
            }
            RecalculateIdleActionsAmount();
        }
        private void CreateIdleAction(Vector3 p_position)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(_config.IdleActionPrefab, p_position, Quaternion.identity);
            CreateActionControllerFromGameObject(gameObject);
        }

        /// <summary>
        /// Looks for the reference on the object or its children. The controller is listed at once,
        /// so CheckActionSample keeps later samples in the same chunk apart from it. The idle count
        /// is not rebuilt here, because CreateIdleActionForConstruction rebuilds it after its loop.
        /// </summary>
        private SettlerActionController CreateActionControllerFromGameObject(GameObject p_gameObject)
        {
            SettlerActionController controller = new SettlerActionController(p_gameObject.GetComponentInChildren<Data.SettlerActionReference>());
            _actions.Add(controller);
            controller.OnDestroyRequest += ActionDestroyRequestHandler;
            return controller;
        }

        private bool CheckActionSample(Vector3 p_position)
        {
            // Comparing squared distances avoids a square root. Example: a minimum of 2 gives 4; a
            // candidate 1.5 from an idle action gives 2.25, which is below 4, so it is rejected.
            float sqrMinDistance = _config.MinDistanceBetweenIdleActions * _config.MinDistanceBetweenIdleActions;
            foreach (SettlerActionController action in _actions)
            {
                // Only Idle-type actions constrain spacing, so rest or workplace spots may lie
                // close.
                if (action.ActionReference.Type == Data.SettlerActionType.Idle)
                {
                    float sqrDist = Vector3.SqrMagnitude(p_position - action.ActionReference.gameObject.transform.position);
                    if (sqrDist < sqrMinDistance)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        private bool CheckIdleActionsAmount()
        {
            // Example: 5 alive settlers and 6 idle actions return true, so nothing more is
            // generated; with 5 idle actions it returns false.
            int amount = _settlersManager.AliveSettlers.Count();
            return amount < _idleActionsAmount;
        }
        private void RecalculateIdleActionsAmount()
        {
            _idleActionsAmount = _actions.Count(x => x.ActionReference.Type == Data.SettlerActionType.Idle);
        }

        /// <summary>
        /// Raised from inside SettlerActionController.Destroy. Dispose clears that controller's
        /// events, but the invocation already under way keeps the delegate it read first, so other
        /// subscribers, such as a running action's cancel callback, still run.
        /// </summary>
        private void ActionDestroyRequestHandler(SettlerActionController p_actionController)
        {
            UnityEngine.Object.Destroy(p_actionController.ActionReference.gameObject);
            p_actionController.Dispose();
            _actions.Remove(p_actionController);
            RecalculateIdleActionsAmount();
        }
        private void ConstructionAddedHandler(Construction.Logic.IConstruction p_construction)
        {
            // An already built construction gets its points at once; the unsubscribe in the state
            // handler then has no effect, as nothing was subscribed.
            if (p_construction.State == Construction.Logic.ConstructionState.Built)
            {
                ConstructionStateChangedHandler(p_construction);
                return;
            }
            p_construction.OnStateChanged += ConstructionStateChangedHandler;
        }

        private void ConstructionStateChangedHandler(Construction.Logic.IConstruction p_construction)
        {
            if (p_construction.State == Construction.Logic.ConstructionState.Built)
            {
                // Unsubscribing first stops a later state event from generating a second chunk for
                // the same construction.
                p_construction.OnStateChanged -= ConstructionStateChangedHandler;
                CreateIdleActionForConstruction(p_construction);
            }
        }

        private void SettlerAddedHandler(ISettlerAiManager p_settlerManager)
        {
            // Generates only while idle actions do not outnumber alive settlers.
            if (!CheckIdleActionsAmount())
            {
                CreateIdleActionForAllConstructions();
            }
        }
    }
}
