/*
 * Tracks one production job at a workplace as a small state machine with the states None,
 * RefillResources and Started. An outside clock drives it through Tick or TimeLapse. An assigned
 * WorkplaceAiManager moves it from None to RefillResources. A passing check of tools, item
 * resources and large resources moves it to Started. When the countdown reaches zero it completes,
 * wears the chosen tool, releases the settler and returns to None. Save writes eight indexed slots
 * plus an optional runtime register for the limit, and CreateAndLoad reads them back, possibly
 * deferring creation until the limit has loaded.
 */
using System;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class ProductionOrder
    {
        public const string SAVE_REGISTER_ID = "4cb1a194-5c57-4e95-b502-749737dbbe6d";

        public event Action<ProductionOrder> OnOrderStarted;
        public event Action<ProductionOrder> OnOrderCompleted;
        public event Action<ProductionOrder> OnOrderFinishing;
        public event Action<ProductionOrder> OnOrderFinished;
        public event Action<ProductionOrder, ProductionOrderState> OnOrderStateChanged;
        /// <summary>
        /// This is a Func event, so with several handlers Invoke returns only the last handler's
        /// result; a null result counts as no tool being available.
        /// </summary>
        public event Func<ProductionOrder, ToolItem> OnGetToolItem;

        private readonly ProductionOrderSchemeSO _scheme;
        private readonly ProductionOrderLimit   _orderLimit;

        private readonly bool                    _isAddedManually;
        /// <summary>
        /// _minutesTime is the full duration, and _minutesTimer counts down from it while Started
        /// and is restored to it on completion.
        /// </summary>
        private          int                     _minutesTime;
        private          int                     _minutesTimer;
        private          IStorageSceneManager    _storageManager;
        private          WorkplaceAiManager      _workplaceAiManager;
        /// <summary>
        /// Holds the tool picked during the last requirement check, so its durability can be
        /// reduced when the order completes.
        /// </summary>
        private          ToolItem                _usedToolItem;
        private          ProductionOrderState    _state = ProductionOrderState.None;


        /// <summary>
        /// Both flags are written by CheckSettlerRequirements and cleared again in OnComplete.
        /// </summary>
        public bool HasResources { get; internal set; }
        public bool HasTools { get; internal set; }

        public ProductionOrderSchemeSO  Scheme              => _scheme;
        public ProductionOrderLimit     Limit               => _orderLimit;
        public ProductionOrderState     State               => _state;
        /// <summary>
        /// This is the ratio of remaining to total minutes, so it starts at 1 and falls while
        /// Started; for example, 15 of 60 minutes left gives 0.25.
        /// </summary>
        public float                    Progress            => (float)_minutesTimer / _minutesTime;
        public WorkplaceAiManager       WorkplaceAiManager  => _workplaceAiManager;
        public bool                     IsAddedManually     => _isAddedManually;


        public ProductionOrder(ProductionOrderSchemeSO p_orderScheme, ProductionOrderLimit p_orderLimit, int p_orderMinutesTime, bool p_isAddedManually)
        {
            _scheme         = p_orderScheme;
            _orderLimit     = p_orderLimit;
            _isAddedManually  = p_isAddedManually;

            // Sets both the total and the countdown, so a new order starts with its whole duration
            // remaining.
            ResetTime(p_orderMinutesTime);
        }

        /// <summary>
        /// Drops every event subscriber and breaks the two-way link with the workplace, so neither
        /// side keeps referring to this order.
        /// </summary>
        public void Dispose()
        {
            OnOrderStarted      = null;
            OnOrderFinishing    = null;
            OnOrderFinished     = null;
            OnOrderCompleted    = null;
            OnOrderStateChanged = null;
            OnGetToolItem       = null;

            UnassignSettler();
        }

        public void AssignSettler(WorkplaceAiManager p_workplaceAiManager)
        {
            // Clears any previous manager's link to this order first, so only one workplace points
            // at it.
            UnassignSettler();

            _workplaceAiManager = p_workplaceAiManager;
            _workplaceAiManager.SetWorkplaceOrder(this);

            // A fresh assignment always passes through the resource check before production can
            // start.
            SetState(ProductionOrderState.RefillResources);
        }

        public void UnassignSettler()
        {
            _workplaceAiManager?.SetWorkplaceOrder(null);
            _workplaceAiManager = null;
        }

        /// <summary>
        /// Also restarts the countdown, discarding any progress already made.
        /// </summary>
        internal void ResetTime(int p_orderTime)
        {
            _minutesTime = p_orderTime;
            ResetTimer();
        }

        /// <summary>
        /// Applies a batch of elapsed minutes. Outside Started, each minute is its own Tick so the
        /// state machine can advance; while Started, the whole remaining countdown is spent in one
        /// Tick. Example: Started with 30 left and 100 elapsed. Tick(30) completes and finishes the
        /// order, leaving state None and the timer reset to 30. Single-minute ticks then take 70
        /// down to 30, and a final Tick(30) goes to whatever state is current.
        /// </summary>
        internal void TimeLapse(ulong p_deltaMinutes)
        {
            int deltaMinutes = (int)p_deltaMinutes;

            while (deltaMinutes > 0)
            {
                if (deltaMinutes > _minutesTimer)
                {
                    if (_state != ProductionOrderState.Started)
                    {
                        deltaMinutes--;
                        Tick(1);
                    }
                    else
                    {
                        deltaMinutes -= _minutesTimer;

                        Tick(_minutesTimer);
                    }
                }

                // Once the rest fits within the countdown it is applied in a single Tick; outside
                // Started, the minute count of that Tick has no effect.
                if (deltaMinutes <= _minutesTimer)
                {
                    Tick(deltaMinutes);
                    break;
                }
            }
        }

        /// <summary>
        /// Dispatches on the state. A None order advances only when a settler is assigned, and in
        /// any other state losing the settler drops it back to None. The minute count matters only
        /// in Started.
        /// </summary>
        internal void Tick(int p_minutes = 1)
        {
            if (_state == ProductionOrderState.None)
            {
                TickNoneState();
                return;
            }

            if (!CheckSettlerAssignment())
            {
                SetState(ProductionOrderState.None);
                return;
            }

            switch (_state)
            {
                case ProductionOrderState.RefillResources:
                    TickRefillResourcesState();
                    return;

                case ProductionOrderState.Started:
                    TickStartedState(p_minutes);
                    return;
            }
        }

        private void TickNoneState()
        {
            if (CheckSettlerAssignment())
            {
                OnRefillResources();
                return;
            }

            // Setting None again means OnOrderStateChanged still fires on each idle tick.
            SetState(ProductionOrderState.None);
        }

        private void TickRefillResourcesState()
        {
            // On failure the check itself leaves the state at RefillResources, so the next tick
            // retries.
            if (CheckSettlerRequirements())
            {
                OnStart();
            }
        }

        private void TickStartedState(int p_minutes)
        {
            // The timer can go below zero when more minutes arrive than remain, and completion
            // then restores it.
            _minutesTimer -= p_minutes;

            if (_minutesTimer <= 0)
            {
                // Completion runs before finishing, so completion handlers still see the settler
                // assigned.
                OnComplete();
                OnFinish();
            }
        }

        private bool CheckSettlerAssignment()
        {
            return _workplaceAiManager != null;
        }

        /// <summary>
        /// Needs an assigned settler. It returns false without touching the flags when the
        /// settler's container has no inventory manager. Tools and resources are both evaluated on
        /// each call so both flags stay current. Any shortfall re-enters RefillResources, which
        /// fires OnOrderStateChanged.
        /// </summary>
        public bool CheckSettlerRequirements()
        {
            IInventoryObjectManager inventoryManager = _workplaceAiManager.Container.GetElement<IInventoryObjectManager>();

            if (inventoryManager == null)
            {
                return false;
            }

            HasTools = CheckSettlerRequiredTool();
            // Large resources are checked only when every item resource is present.
            HasResources = CheckSettlerRequiredResources(inventoryManager) && CheckSettlerRequiredLargeResources();

            if (!HasResources || !HasTools)
            {
                OnRefillResources();
                return false;
            }

            return true;
        }

        private bool CheckSettlerRequiredTool()
        {
            if (!_scheme.HasRequiredToolCategory)
            {
                return true;
            }
            
            ToolItem tool = OnGetToolItem?.Invoke(this);
            
            if (tool == null)
            {
                return false;
            }
            
            _usedToolItem = tool;
            
            return true;
        }

        /// <summary>
        /// Stops at the first reference the inventory does not hold in its listed amount.
        /// </summary>
        private bool CheckSettlerRequiredResources(IInventoryObjectManager p_inventoryManager)
        {
            bool hasRequirements = true;

            foreach (ItemReference reference in _scheme.InputResources.ItemsReferences)
            {
                if (!p_inventoryManager.HasItem(reference, "", reference.GetAmount()))
                {
                    hasRequirements = false;
                    break;
                }
            }

            return hasRequirements;
        }

        /// <summary>
        /// Passes when the scheme lists no large resources. Otherwise the workplace is cast to
        /// IBuildingLargeResourcesControllable, and every listed type must be available through
        /// HasGlobal, which counts the building's sites plus the scene storage.
        /// </summary>
        private bool CheckSettlerRequiredLargeResources()
        {
            if (_scheme.InputResources.LargeResourcesReferences.Length == 0)
            {
                return true;
            }

            bool hasRequirements = true;
            BuildingLargeResourcesController largeResourcesController = (_workplaceAiManager.Workplace as IBuildingLargeResourcesControllable).LargeResourcesController;

            foreach (LargeResources.Data.LargeResourceReference reference in _scheme.InputResources.LargeResourcesReferences)
            {
                if (!largeResourcesController.HasGlobal(reference.Type, reference.Amount))
                {
                    hasRequirements = false;
                    break;
                }
            }

            return hasRequirements;
        }

        /// <summary>
        /// Fires OnOrderStateChanged even when the state does not change.
        /// </summary>
        private void SetState(ProductionOrderState p_state)
        {
            _state = p_state;
            OnOrderStateChanged?.Invoke(this, p_state);
        }

        private void ResetTimer()
        {
            _minutesTimer = _minutesTime;
        }

        private void OnStart()
        {
            OnOrderStarted?.Invoke(this);
            SetState(ProductionOrderState.Started);
        }

        /// <summary>
        /// Clearing the flags forces the next run to pass the check again. Durability is taken from
        /// the tool picked at the last check. The timer is restored only after OnOrderCompleted
        /// fires, so listeners still see the spent countdown.
        /// </summary>
        private void OnComplete()
        {
            HasTools = false;
            HasResources = false;
            
            if (_usedToolItem != null)
            {
                _usedToolItem.TakeDurability(_scheme.ToolDurabilityReduction);
                _usedToolItem = null;
            }

            OnOrderCompleted?.Invoke(this);
            ResetTimer();
        }

        /// <summary>
        /// OnOrderFinishing fires while the settler is still linked and OnOrderFinished after it is
        /// released; only then does the state return to None.
        /// </summary>
        private void OnFinish()
        {
            OnOrderFinishing?.Invoke(this);
            UnassignSettler();

            OnOrderFinished?.Invoke(this);
            SetState(ProductionOrderState.None);
        }

        private void OnRefillResources()
        {
            SetState(ProductionOrderState.RefillResources);
        }

        /// <summary>
        /// Clears earlier runtime registers, then writes slots 0 to 7, which CreateAndLoad reads
        /// back by the same index and type. The limit gets its own runtime register, saved through
        /// its own callback, only when it is not Infinite; otherwise slot 7 holds Guid.Empty.
        /// </summary>
        public void Save(ISaveRegisterController p_register)
        {
            p_register.RemoveAllRuntimeElements();

            Guid orderLimitRuntimeRegister = Guid.Empty;

            if (_orderLimit.LimitType != ProductionOrderLimitType.Infinite)
            {
                orderLimitRuntimeRegister = p_register.CreateRuntimeRegister(_orderLimit.SaveRegisterID);

                p_register.SubscribeRuntimeRegisterSaveCallback(orderLimitRuntimeRegister, _orderLimit.Save);
            }

            p_register.SetValue(0, _scheme.ElementID, true);
            p_register.SetValue(1, _minutesTime, true);
            p_register.SetValue(2, _isAddedManually, true);
            p_register.SetValue(3, (int)_state, true);
            p_register.SetValue(4, _minutesTimer, true);
            // Guid.Empty marks an order with no settler.
            p_register.SetValue(5, _workplaceAiManager?.Container.Guid ?? Guid.Empty, true);
            p_register.SetValue(6, (int)_orderLimit.LimitType, true);
            p_register.SetValue(7, orderLimitRuntimeRegister, true);
        }

        /// <summary>
        /// Rebuilds an order from the slots written by Save and hands it over only through
        /// p_loadedCallback. The callback is never invoked when a saved settler or the scheme
        /// cannot be resolved, or when the limit type is not handled. For Amount and Percentage
        /// limits it waits until the limit's runtime register has loaded.
        /// </summary>
        public static void CreateAndLoad(ILoadRegisterController p_register, ElleLia.Core.Architecture.Data.ISceneContainer p_container, Action<ProductionOrder> p_loadedCallback)
        {
            ElleLia.Core.Architecture.Data.UintID schemeID                = p_register.GetValue<ElleLia.Core.Architecture.Data.UintID>(0, true);
            int                                             time                    = p_register.GetValue<int>(1, true);
            bool                                            manuallyAdded             = p_register.GetValue<bool>(2, true);
            int                                             state                   = p_register.GetValue<int>(3, true);
            int                                             timer                   = p_register.GetValue<int>(4, true);
            Guid                                            aiWorkplaceContainerID  = p_register.GetValue<Guid>(5, true);
            ProductionOrderLimitType                        orderLimitType          = (ProductionOrderLimitType)p_register.GetValue<int>(6, true);
            Guid                                            orderLimitRuntimeID     = p_register.GetValue<Guid>(7, true);

            // Accepted ranges are 1 to 10000 for the total and 0 to 10000 for the countdown, and
            // any value outside them resets both to 1; for example, a saved timer of -5 yields a
            // time of 1 and a timer of 1.
            if (time > 10000 || time <= 0 || timer > 10000 || timer < 0)
            {
                Debug.Log("Found production order with error time, setting time to 1");

                time = 1;
                timer = 1;
            }

            ElleLia.Core.Architecture.Data.IObjectContainer workplaceContainer = p_container.GetElement<ElleLia.Core.Identification.Logic.IGuidSceneManager>(true).ResolveGuid(aiWorkplaceContainerID);
            WorkplaceAiManager aiManager = workplaceContainer?.GetElement<WorkplaceAiManager>();

            // An empty GUID means no settler was saved, so only a non-empty ID that does not
            // resolve to a WorkplaceAiManager stops the load.
            if (aiWorkplaceContainerID != Guid.Empty && aiManager == null)
            {
                Debug.LogError("Failed to resolve AI manager, \"" + (workplaceContainer != null ? workplaceContainer.GameObject.name : "None") + "\" has no workplace ai manager!");
                return;
            }

            ProductionOrderSchemeSO productionScheme = p_container.Project.Databases.GetDatabaseElement<ProductionOrderSchemeSO>(schemeID);

            if (productionScheme == null)
            {
                Debug.LogError("There is no production order of id (" + schemeID.ToHex() + ")");
                return;
            }

            // Captured by the closure below and filled in before that closure runs.
            ProductionOrderLimit orderLimit = null;

            Action finishLoadingAction = () =>
            {
                // The constructor resets the timer to full, so the saved state, countdown and
                // settler are written straight to the fields afterwards. Using AssignSettler
                // instead would force RefillResources and fire events.
                ProductionOrder order = new ProductionOrder(productionScheme, orderLimit, time, manuallyAdded);

                order._state                = (ProductionOrderState)state;
                order._minutesTimer         = timer;
                order._state                = (ProductionOrderState)state;
                order._workplaceAiManager   = aiManager;
                order._workplaceAiManager?.SetWorkplaceOrder(order);

                p_loadedCallback.Invoke(order);
            };

            switch (orderLimitType)
            {
                case ProductionOrderLimitType.Amount:
                    p_register.SubscribeRuntimeRegisterLoadCallback(orderLimitRuntimeID, (ILoadRegisterController register) =>
                    {
                        orderLimit = ProductionAmountOrderLimit.CreateAndLoad(register, p_container);
                        finishLoadingAction();
                    });

                    return;

                case ProductionOrderLimitType.Percentage:
                    p_register.SubscribeRuntimeRegisterLoadCallback(orderLimitRuntimeID, (ILoadRegisterController register) =>
                    {
                        orderLimit = ProductionPercentageOrderLimit.CreateAndLoad(register, p_container);
                        finishLoadingAction();
                    });

                    return;

                case ProductionOrderLimitType.Infinite:
                    orderLimit = new ProductionInfiniteOrderLimit();
                    finishLoadingAction();

                    return;
            }

            // Reached only for limit types outside the three handled cases.
            Debug.LogError("Loaded production order with NoProduction limit type!!");
        }
    }
}
