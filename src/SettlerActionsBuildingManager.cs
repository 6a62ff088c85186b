/*
 * Gathers the settler action points of one building and hands them out to settlers. On initialize
 * it wraps every SettlerActionReference under the container's GameObject in a controller. It also
 * subscribes to the construction site, so each functional element instantiated later gets its own
 * element controller. Enabling registers the building's own controllers with the scene manager at
 * once if the construction is Built, and otherwise waits on the construction's state event until
 * it is. GetActionForSettler picks a random matching action, first among the building's own
 * controllers and then among released element controllers. A separate list of Poisson-disc ground
 * samples can be generated and drawn down one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Extensions;
using ElleLia.Utility;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.AI;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerActionsBuildingManager : LogicManager<IObjectContainer>, ISettlerActionsBuildingManager
    {
        private readonly SettlerActionsBuildingData _data;

        private readonly List<SettlerActionController> _actionsControllers =
            new List<SettlerActionController>();

        private readonly List<SettlerActionsElementController> _elementsControllers =
            new List<SettlerActionsElementController>();

        /// <summary>
        /// Ground positions from the last CreateActionsSamples call, with each 2D sample's y placed
        /// on the Z axis; entries are removed as they are released.
        /// </summary>
        private readonly List<Vector3> _actionSamples = new List<Vector3>(16);

        private IConstruction _construction;

        private ISettlerActionsSceneManager _actionsManager;
        
        public SettlerActionsBuildingData Data => _data;

        public IReadOnlyList<SettlerActionController> Actions => _actionsControllers;

        public SettlerActionsBuildingManager(IObjectContainer p_container, SettlerActionsBuildingData p_data) :
            base(p_container) => _data = p_data;

        /// <summary>
        /// Must run before the enable, disable and dispose methods, since they use the construction
        /// and scene manager fetched here. Only the building's own children get controllers here;
        /// element controllers are added later through the site event.
        /// </summary>
        public void InitializeElement()
        {
            _actionsManager = Container.Scene.GetElement<ISettlerActionsSceneManager>();
            _construction = Container.GetElement<IConstruction>();
            _construction.Site.OnFunctionalElementInstantiated += FunctionElementInstantiatedHandler;
            CreateActionsControllers();
        }

        /// <summary>
        /// Destroys both element-owned and building-owned controllers, then drops both event
        /// subscriptions. Removing the state handler when it was never attached is a no-op for C#
        /// events.
        /// </summary>
        public void DisposeElement()
        {
            foreach (SettlerActionsElementController controller in _elementsControllers)
            {
                controller.Dispose();
            }

            foreach (SettlerActionController controller in _actionsControllers)
            {
                controller.Destroy();
            }

            _construction.Site.OnFunctionalElementInstantiated -= FunctionElementInstantiatedHandler;
            _construction.OnStateChanged -= ConstructionStateChangedHandler;
            
            _elementsControllers.Clear();
            _actionsControllers.Clear();
            _actionSamples.Clear();
        }

        /// <summary>
        /// If the construction is already Built, the actions are registered right away; otherwise
        /// the state handler is attached and retries on each state change.
        /// </summary>
        public void EnableElement()
        {
            if (!TryAddActionsToSceneManager())
            {
                _construction.OnStateChanged += ConstructionStateChangedHandler;
            }
        }

        /// <summary>
        /// Chooses by current state, like EnableElement: when Built, the actions are removed from
        /// the scene manager; otherwise the pending state handler is detached.
        /// </summary>
        public void DisableElement()
        {
            if (_construction.State == ConstructionState.Built) _actionsManager.RemoveActions(_actionsControllers);
            else _construction.OnStateChanged -= ConstructionStateChangedHandler;
        }
        
        /// <summary>
        /// Configures the passed ring with this building's radii, resets it and replaces any
        /// previous samples. Each 2D sample (x, y) becomes the ground point (x, 0, y), e.g. (1.5,
        /// -2) gives (1.5, 0, -2).
        /// </summary>
        public void CreateActionsSamples(PoissonDiscRing p_poissonDisc)
        {
            p_poissonDisc.RadiusBetweenPoints = _data.RadiusBetweenPoints;
            p_poissonDisc.InnerRadius = _data.InnerRadius;
            p_poissonDisc.OuterRadius = _data.OuterRadius;

            p_poissonDisc.Reset();
            
            _actionSamples.Clear();
            
            foreach (Vector2 sample in p_poissonDisc.Sample())
            {
                _actionSamples.Add(new Vector3(sample.x, 0, sample.y));
            }
        }

        public bool HasActionsSamples() => _actionSamples.Count > 0;
        
        /// <summary>
        /// Removes and returns a random remaining sample; callers check HasActionsSamples first,
        /// because with an empty list index 0 is out of range.
        /// </summary>
        public Vector3 ReleaseActionSample()
        {
            // Unity's integer Random.Range excludes the upper bound, so with 3 samples the index
            // is 0, 1 or 2.
            int index = Random.Range(0, _actionSamples.Count);
            Vector3 sample = _actionSamples[index];
            _actionSamples.RemoveAt(index);
            return sample;
        }

        private void CreateActionsControllers()
        {
            // Searches the whole hierarchy below the container, including the root object itself.
            foreach (SettlerActionReference reference in Container.GameObject.GetComponentsInChildren<SettlerActionReference>())
            {
                var controller = new SettlerActionController(reference);
                _actionsControllers.Add(controller);
            }
        }
        
        /// <summary>
        /// Building-owned actions are tried first; released element controllers are searched only
        /// when none of those match. Returns null when nothing matches anywhere.
        /// </summary>
        public SettlerActionController GetActionForSettler(ISettlerActionsObjectManager p_objectManager, SettlerActionType p_actionType = SettlerActionType.Workplace)
        {
            SettlerActionController actionController = GetActionForSettlerFromInternals(p_objectManager, p_actionType);

            if (actionController == null)
            {
                actionController = GetActionForSettlerFromElements(p_objectManager, p_actionType);
            }

            return actionController;
        }

        private SettlerActionController GetActionForSettlerFromInternals(ISettlerActionsObjectManager p_objectManager, SettlerActionType p_actionType) => 
            GetActionForSettlerFromEnumrable(_actionsControllers, p_objectManager, p_actionType);

        /// <summary>
        /// Walks element controllers in the order they were instantiated and returns the first
        /// match found; elements where any action is not Available are skipped entirely.
        /// </summary>
        private SettlerActionController GetActionForSettlerFromElements(ISettlerActionsObjectManager p_objectManager, SettlerActionType p_actionType)
        {
            foreach (SettlerActionsElementController elementController in _elementsControllers)
            {
                if (elementController.IsReleased)
                {
                    // Refreshes each controller's IsUnreachable from the NavMesh right before
                    // filtering, so the filter sees current reachability.
                    elementController.CheckControllersReachable();

                    SettlerActionController actionController =
                        GetActionForSettlerFromEnumrable(elementController.ActionsControllers, p_objectManager, p_actionType);
                    
                    if (actionController != null) return actionController;
                }
            }

            return null;
        }

        /// <summary>
        /// Filters into a fresh list and picks one entry with GetRandom; an empty result gives null
        /// instead.
        /// </summary>
        private SettlerActionController GetActionForSettlerFromEnumrable(
            IEnumerable<SettlerActionController> p_actionsControllers, ISettlerActionsObjectManager p_objectManager,
            SettlerActionType p_actionType)
        {
            List<SettlerActionController> actionsForSettler = p_actionsControllers.Where(
                (actionController) => FilterActionForSettler(actionController, p_objectManager, p_actionType)).ToList();

            return actionsForSettler.Count > 0 ? actionsForSettler.GetRandom() : null;
        }
        
        /// <summary>
        /// An action qualifies only if it is reachable, of the requested type, Available, and not
        /// the settler's previous action, so a settler never gets back the action it just released.
        /// </summary>
        private bool FilterActionForSettler(SettlerActionController p_actionController, ISettlerActionsObjectManager p_objectManager,
            SettlerActionType p_actionType)
        {
            bool isReachable = !p_actionController.IsUnreachable;
            bool isOfType = p_actionController.ActionReference.Type == p_actionType;
            bool isAvailable = p_actionController.State == SettlerActionState.Available;
            bool isNotLastAction = p_actionController != p_objectManager.LastAction;
            
            return isReachable && isOfType && isAvailable && isNotLastAction;
        }

        private void ConstructionStateChangedHandler(IConstruction p_construction)
        {
            if (TryAddActionsToSceneManager())
            {
                // Unsubscribes only after a successful registration, so the actions are added
                // once.
                _construction.OnStateChanged -= ConstructionStateChangedHandler;
            }
        }

        private bool TryAddActionsToSceneManager()
        {
            if (_construction.State == ConstructionState.Built)
            {
                _actionsManager.AddActions(_actionsControllers);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each instantiated functional element gets a controller built from its References.Object
        /// GameObject; these are kept until DisposeElement destroys them.
        /// </summary>
        private void FunctionElementInstantiatedHandler(FunctionalObject p_functionalObject)
        {
            var controller = new SettlerActionsElementController(p_functionalObject.References.Object);
            _elementsControllers.Add(controller);
        }
    }
}
