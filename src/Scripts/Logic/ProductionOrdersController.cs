/*
 * Runs the production queue of one building, driven by the scene clock. Each minute while
 * unpaused, an order ticks only if the chest and the large-resource store can hold its output.
 * Otherwise a single lack-of-space notification is shown until space frees up. Orders report back
 * through events: starting takes inputs from the assigned settler and global large resources,
 * completion puts outputs into the chest and the large-resource controller, finishing removes the
 * order, state changes refill resources or assign a settler, and tool requests fetch the best
 * tool. Save writes one runtime register per order, and Load rebuilds the orders through AddOrder
 * so that their handlers are attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using JetBrains.Annotations;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public partial class ProductionOrdersController
    {
        public const string SAVE_REGISTER_ID = "3c0e99d7-d546-45de-b720-0339a662e917";
        
        private readonly WorkSceneConfigSO _workSceneConfig;
        private readonly IObjectContainer _constructionContainer;
        private readonly ISceneContainer _sceneContainer;
        private readonly IStorageSceneManager _storagesManager;
        private readonly ISettlersSceneManager _settlersManager;
        private readonly IDateTimeSceneManager _timeManager;
        private readonly INotificationSceneManager _notificationManager;
        private readonly ILocalizationProjectManager _localizationManager;
        private readonly WorkplaceEfficiencyController _efficiencyController;
        private readonly WorkplaceToolsController _toolsController;

        private BuildingLargeResourcesController _largeResourcesController;
        private IInventoryObjectManager _chestInventoryManager;
        /// <summary>
        /// Minutes left before another lack-of-tools warning may be printed. Minute ticks and time
        /// lapses count it down, and TryPrintToolsNotification resets it to the configured delay.
        /// </summary>
        private int _notificationTimer;
        /// <summary>
        /// True while the lack-of-space notification for the current blocked period has already
        /// been shown.
        /// </summary>
        private bool _isChestFull;
        private readonly List<ProductionOrder> _orders = new List<ProductionOrder>();

        /// <summary>
        /// Resolved lazily and cached. While the building manager is missing, the result stays
        /// null, and ??= retries the lookup on the next access.
        /// </summary>
        protected IInventoryObjectManager ChestInventoryManager => _chestInventoryManager ??= (_constructionContainer.GetElement<IProductionBuildingManager>(false))?.Chest.Inventory;

        [PublicAPI]
        public List<ProductionOrder> Orders => _orders;

        /// <summary>
        /// Starts as true, so no order ticks and no timer counts down until a caller unpauses the
        /// controller.
        /// </summary>
        [PublicAPI]
        public bool Paused { get; set; } = true;

        public bool IsChestFull => _isChestFull;

        /// <summary>
        /// Supplies a free settler when an order returns to the None state. It is invoked without a
        /// null check, so a subscriber must exist by then. If there are several subscribers, only
        /// the last one's return value is used.
        /// </summary>
        internal event Func<WorkplaceAiManager> GetFreeSettler;
        internal event Func<bool> CheckIfSettlersAreAssigned;

        public event Action<ProductionOrder> OnOrderCreated;
        public event Action<ProductionOrder> OnOrderRemoved;
        public event Action<ProductionOrder> OnOrderFinishing;
        public event Action<ProductionOrder> OnOrderToolsMissing;
        public event Action<ProductionOrder, ProductionOrderState> OnOrderStateChanged;

        //##################################################################################################################
        
        public ProductionOrdersController(IObjectContainer p_constructionContainer, WorkplaceEfficiencyController p_efficiencyController, WorkplaceToolsController p_toolsController)
        {
            _constructionContainer = p_constructionContainer;
            _efficiencyController = p_efficiencyController;
            _toolsController = p_toolsController;

            _sceneContainer = _constructionContainer.Scene;
            _workSceneConfig = _sceneContainer.ResolveFromZenject<WorkSceneConfigSO>();
            
            _timeManager = _sceneContainer.GetElement<IDateTimeSceneManager>(true);
            _storagesManager = _sceneContainer.GetElement<IStorageSceneManager>(true);
            _settlersManager = _sceneContainer.GetElement<ISettlersSceneManager>(true);
            _notificationManager = _sceneContainer.GetElement<INotificationSceneManager>(true);
            _localizationManager = _sceneContainer.Project.GetElement<ILocalizationProjectManager>(true);

            // Both subscriptions are removed in Dispose. Without that, the time manager would keep
            // calling this controller.
            _timeManager.Day.OnMinutesAdded += TimeMinutesHandler;
            _timeManager.OnTimeLapse += TimeLapseHandler;
            
            var productionManager = _constructionContainer.GetElement<IProductionBuildingManager>(true);
            _largeResourcesController = productionManager.LargeResourcesController;
        }
        
        public void Dispose()
        {
            OnOrderCreated = null;
            OnOrderRemoved = null;
            OnOrderFinishing = null;
            OnOrderToolsMissing = null;
            GetFreeSettler = null;

            _timeManager.Day.OnMinutesAdded -= TimeMinutesHandler;
            _timeManager.OnTimeLapse -= TimeLapseHandler;
        }

        public ProductionOrder CreateOrder(ProductionOrderSchemeSO p_orderScheme, ProductionOrderLimit p_orderLimit, bool p_isAddedManually)
        {
            // The duration is scaled by the building's current efficiency; see CalculateOrderTime.
            var time = CalculateOrderTime(p_orderScheme.Time, _efficiencyController.Efficiency);
            var productionOrder = new ProductionOrder(p_orderScheme, p_orderLimit, time, p_isAddedManually);
            // An automatic order whose limit is already reached is dropped and null is returned. A
            // manual order is always queued. With the base limit, every automatic request is
            // dropped, while an infinite limit never blocks one.
            if (productionOrder.Limit.CheckLimit() && !p_isAddedManually)
            {
                return null;
            }

            AddOrder(productionOrder);
            OnOrderCreated?.Invoke(productionOrder);
            return productionOrder;
        }

        public bool AddOrder(ProductionOrder p_order)
        {
            // Rejecting null and duplicates keeps the handlers below from being attached twice to
            // the same order.
            if (p_order == null || _orders.Contains(p_order))
            {
                return false;
            }
            
            p_order.OnOrderCompleted += OrderCompletedHandler;
            p_order.OnOrderStarted += OrderStartedHandler;
            p_order.OnOrderFinishing += OrderFinishingHandler;
            p_order.OnOrderStateChanged += OrderStateChangedHandler;
            p_order.OnGetToolItem += OrderGetToolItemHandler;
            
            _orders.Add(p_order);
            
            return true;
        }

        public bool RemoveOrder(ProductionOrder p_order)
        {
            // The order is disposed and announced only if it was actually in the list. Listeners
            // receive it after Dispose has run.
            var result = _orders.Remove(p_order);
            if (result)
            {
                p_order.Dispose();
                OnOrderRemoved?.Invoke(p_order);
            }
            return result;
        }

        //------------------------------------------------------------------------------------------------------------------
                
        internal void AssignSettler(WorkplaceAiManager p_settlerManager)
        {
        }
        
        internal void UnassignSettler(WorkplaceAiManager p_settlerManager)
        {
            // Releases whatever order the settler is working on, if it has one.
            p_settlerManager.Order?.UnassignSettler();
        }

        private int CalculateOrderTime(float p_baseTime, float p_efficiency)
        {
            // Divides the base time by efficiency and rounds up. Example: base 45 at efficiency 2
            // gives 22.5, which becomes 23 minutes. Base 60 at efficiency 0.5 gives 120 minutes.
            return Mathf.CeilToInt(p_baseTime * (1 / p_efficiency));
        }

        //------------------------------------------------------------------------------------------------------------------
        
        private ItemStack CreateItemStack(ItemSchemeSO p_itemScheme, int p_amount = 1)
        {
            // Every stack gets its own freshly created item entity.
            var itemEntity = p_itemScheme.CreateEntityInstance(_sceneContainer, 0u, "", true);
            return new ItemStack(_sceneContainer, itemEntity, p_amount);
        }

        private bool AddItemToChest(ItemStack p_itemStack)
        {
            // Without a chest the stack is not stored and false is returned.
            if (ChestInventoryManager == null)
            {
                return false;
            }
            
            return ChestInventoryManager.Add(p_itemStack);
        }

        //------------------------------------------------------------------------------------------------------------------
        
        private void MoveResourcesItems(IInventoryObjectManager p_inventoryManager, ProductionOrderSchemeSO p_orderScheme)
        {
            // Works on a copy, so satisfied references can be struck off without touching the
            // scheme. The chest pass runs first and the storage pass gets only what is still
            // missing.
            var itemsReferences = new List<ItemReference>(p_orderScheme.InputResources.ItemsReferences);

            MoveResourcesItemsFromChest(p_inventoryManager, itemsReferences);
            MoveResourcesItemsFromStorages(p_inventoryManager, itemsReferences);
        }

        private void MoveResourcesItems(IInventoryObjectManager p_inventoryManager, List<ItemReference> p_itemsReferences, 
            Func<ItemSchemeSO, ItemStack> p_getStackFunc, Func<ItemSchemeSO, string, int, bool> p_removeFunc)
        {
            // Loops over a snapshot, because satisfied references are removed from the list during
            // the loop.
            foreach (var itemReference in p_itemsReferences.ToList())
            {
                var itemStack = p_getStackFunc(itemReference.ItemScheme);
                if (itemStack == null)
                {
                    continue;
                }

                var actItemAmount = p_inventoryManager.GetItemAmount(itemReference.ItemScheme);
                var neededAmount = itemReference.GetAmount();

                if (actItemAmount >= neededAmount)
                {
                    p_itemsReferences.Remove(itemReference);
                    continue;
                }

                // Moves only the shortfall, capped at the size of the single source stack.
                // Example: need 5, settler holds 2, stack holds 2. The shortfall of 3 is capped to
                // 2, so 2 are moved, and because 2 + 2 < 5 the reference stays for the next
                // source.
                var result = neededAmount - actItemAmount;

                if (result > itemStack.Amount)
                {
                    result = itemStack.Amount;
                }

                p_removeFunc(itemReference.ItemScheme, "", result);
                // The removed count is added to the target inventory under the same scheme.
                p_inventoryManager.Add(itemReference.ItemScheme, "", result);
                
                if (actItemAmount + result >= neededAmount)
                {
                    p_itemsReferences.Remove(itemReference);
                }
            }
        }
        
        private void MoveResourcesItemsFromStorages(IInventoryObjectManager p_inventoryManager, List<ItemReference> p_itemsReferences)
        {
            MoveResourcesItems(p_inventoryManager, p_itemsReferences, _storagesManager.GetStack, _storagesManager.Remove);
        }

        private bool HasSpaceForOrder(ProductionOrder p_order)
        {
            // An order may tick only when both its item outputs and its large-resource outputs
            // fit.
            return HasSpaceForOrderItems(p_order) && HasSpaceForOrderLargeResources(p_order);
        }
        
        private bool HasSpaceForOrderItems(ProductionOrder p_order)
        {
            var itemsWeightSum = 0f;
            var itemsAmount = 0;
            foreach (var itemReference in p_order.Scheme.OutputResources.ItemsReferences)
            {
                itemsWeightSum += itemReference.ItemScheme.Data.Weight * itemReference.GetAmount();
                itemsAmount += itemReference.GetAmount();
            }
            // Outputs with no total weight skip the chest check and pass even when there is no
            // chest.
            if (itemsWeightSum <= 0)
            {
                return true;
            }
            if (ChestInventoryManager == null)
            {
                return false;
            }
            return ChestInventoryManager.IsSpaceSufficient(itemsWeightSum);
        }
        
        private bool HasSpaceForOrderLargeResources(ProductionOrder p_order)
        {
            foreach (var largeResourceReference in p_order.Scheme.OutputResources.LargeResourcesReferences)
            {
                // Each large-resource output is checked on its own, and any one shortfall blocks
                // the order.
                if (_largeResourcesController.GetFreeSpace(largeResourceReference.Type) < largeResourceReference.Amount)
                {
                    return false;
                }
            }
            
            return true;
        }
        //------------------------------------------------------------------------------------------------------------------

        private void TimeMinutesHandler(byte p_minutes)
        {
            // While paused, neither the tools-notification timer nor any order advances.
            if (Paused)
            {
                return;
            }

            // Counts down only while positive. It may end up below zero, which still permits the
            // next warning.
            if(_notificationTimer > 0)
                _notificationTimer -= p_minutes;

            var isChestFullChanged = false;
            // Iterates backwards because Tick can finish an order, and OrderFinishingHandler then
            // removes it from this list mid-loop.
            for (var i = _orders.Count - 1; i >= 0; i--)
            {
                var order = _orders[i];
                
                // A blocked order skips this minute entirely but stays in the queue.
                if (!HasSpaceForOrder(order))
                {
                    isChestFullChanged = true;
                }
                else
                {
                    order.Tick(p_minutes);
                }
            }
            // Notifies once per blocked period. The flag clears only on a tick where every order
            // had space, which re-arms the notification.
            if (isChestFullChanged && !_isChestFull)
            {
                _isChestFull = true;
                _notificationManager.Print(new LocalizedNotification("notification_lack_of_space_production", "UI"));
            }
            else if (!isChestFullChanged)
            {
                _isChestFull = false;
            }
        }

        /// <summary>
        /// Time lapses advance every order without the space check that minute ticks apply.
        /// </summary>
        private void TimeLapseHandler(ulong p_deltaMinutes)
        {
            if(Paused)
                return;
            
            if(_notificationTimer > 0)
                _notificationTimer -= (int)p_deltaMinutes;

            for (var i = _orders.Count - 1; i >= 0; i--)
            {
                // Iterates backwards for the same reason as the minute tick, since orders may
                // finish and be removed while it runs.
                _orders[i].TimeLapse(p_deltaMinutes);
            }
        }

        private void OrderCompletedHandler(ProductionOrder p_workplaceOrder)
        {
            // Each item output becomes a new stack in the chest. Each large-resource output goes
            // to the building's large-resource controller.
            foreach (var itemReference in p_workplaceOrder.Scheme.OutputResources.ItemsReferences)
            {
                var itemStack = CreateItemStack(itemReference.ItemScheme, itemReference.GetAmount());
                AddItemToChest(itemStack);
            }
            
            foreach (var largeResourceReference in p_workplaceOrder.Scheme.OutputResources.LargeResourcesReferences)
            {
                _largeResourcesController.Add(largeResourceReference.Type, largeResourceReference.Amount);
            }
        }
        
        private void OrderStartedHandler(ProductionOrder p_workplaceOrder)
        {
            var orderScheme = p_workplaceOrder.Scheme;
            // Requires that a settler with an inventory was assigned before the order started.
            // Inputs are taken from that settler's inventory, not from the chest.
            var settlerInventory = p_workplaceOrder.WorkplaceAiManager.Container.GetElement<IInventoryObjectManager>(true);
            foreach (var itemReference in orderScheme.InputResources.ItemsReferences)
            {
                settlerInventory.Remove(itemReference);
            }
            foreach (var largeResourceReference in orderScheme.InputResources.LargeResourcesReferences)
            {
                _largeResourcesController.RemoveGlobal(largeResourceReference.Type, largeResourceReference.Amount);
            }
        }
        
        private void OrderFinishingHandler(ProductionOrder p_workplaceOrder)
        {
            // Listeners are told before removal, so the order is still in Orders while they run.
            OnOrderFinishing?.Invoke(p_workplaceOrder);
            RemoveOrder(p_workplaceOrder);
        }
        
        private void OrderStateChangedHandler(ProductionOrder p_workplaceOrder, ProductionOrderState p_orderState)
        {
            OnOrderStateChanged?.Invoke(p_workplaceOrder, p_orderState);

            // RefillResources moves missing inputs into the settler's inventory, first from the
            // chest and then from scene storage. It does nothing if no settler is assigned.
            if (p_orderState == ProductionOrderState.RefillResources)
            {
                if(p_workplaceOrder.WorkplaceAiManager == null)
                    return;
                var settlerInventory = p_workplaceOrder.WorkplaceAiManager.Container.GetElement<IInventoryObjectManager>(true);
                if (!p_workplaceOrder.HasResources)
                {
                    MoveResourcesItems(settlerInventory, p_workplaceOrder.Scheme);
                }
            }
            else if(p_orderState == ProductionOrderState.None)
            {
                // None means the order is waiting. It gets a free settler if one exists, and its
                // duration is recomputed with the current efficiency.
                var settlerManager = GetFreeSettler.Invoke();
                if (settlerManager == null)
                    return;
                
                p_workplaceOrder.AssignSettler(settlerManager);
                var time = CalculateOrderTime(p_workplaceOrder.Scheme.Time, _efficiencyController.Efficiency);
                p_workplaceOrder.ResetTime(time);
            }
        }
        
        private ToolItem OrderGetToolItemHandler(ProductionOrder p_workplaceOrder)
        {
            var itemCategory = p_workplaceOrder.Scheme.RequiredToolCategory;
            var reduceDurability = p_workplaceOrder.Scheme.ToolDurabilityReduction;
            // When no tool is found, a throttled warning is printed, OnOrderToolsMissing fires and
            // null goes back to the order.
            var tool = _toolsController.GetBestTool(itemCategory, reduceDurability);

            if (tool == null)
            {
                TryPrintToolsNotification();
                OnOrderToolsMissing?.Invoke(p_workplaceOrder);
            }

            return tool;
        }

        private void TryPrintToolsNotification()
        {
            if (_notificationTimer > 0)
            {
                return;
            }

            var buildingManager = _constructionContainer.GetElement<IConstructionImplementer>(true);
            // Fills the configured lack-of-tools text with the building's blueprint name.
            var text = string.Format(_workSceneConfig.LackOfToolsNotification, buildingManager.Construction.Blueprint.Name);
            var notification = new WarningNotification(text);
            _notificationManager.Print(notification);
            _notificationTimer = _workSceneConfig.NotificationDelay;
        }

        //##################################################################################################################
        
        // SAVE AND LOAD

        public void Save(ISaveRegisterController p_register)
        {
            // Clears the runtime registers first, so that only orders still queued are written.
            p_register.RemoveAllRuntimeElements();

            for (var i = 0; i < _orders.Count; i++)
            {
                // Copies the loop index, because the C# for-loop variable is shared, so every
                // callback would otherwise read its final value. The index is resolved when the
                // callback runs, so the order list must not change between Save and the callbacks.
                var finalI = i;
                var orderRegisterGuid = p_register.CreateRuntimeRegister(ProductionOrder.SAVE_REGISTER_ID);
                p_register.SubscribeRuntimeRegisterSaveCallback(orderRegisterGuid, register =>
                {
                    _orders[finalI].Save(register);
                });
            }
        }
        
        public void Load(ILoadRegisterController p_register)
        {
            // Runs once for each saved runtime register. Loaded orders pass through AddOrder,
            // which attaches their handlers but does not raise OnOrderCreated.
            p_register.SubscribeRuntimeRegisterLoadCallback(register =>
            {
                ProductionOrder.CreateAndLoad(register, _sceneContainer, loadedOrder =>
                {
                    AddOrder(loadedOrder);
                });
            });
        }
        //##################################################################################################################
    }
}
