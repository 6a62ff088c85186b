/*
 * Drives timed gathering for one building's orders. Scene time events count down a cycle timer.
 * When it runs out, base points times efficiency are split evenly across enabled orders, each
 * completed batch spends tool durability and yields loot and large resources, and settlers gain
 * attribute experience. Output that does not fit is queued and marks the chest full, which freezes
 * the timer until a later tick has placed the whole queue. Nothing runs while Paused, which starts
 * true and is set by the owning building. Save and Load persist the timer, the full flag and the
 * queues, and give each order its own runtime register.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class GatheringOrdersController
    {
        internal const string SAVE_REGISTER_ID = "8d8080f3-9459-4e10-b59d-93b44de02da9";

        private readonly GatheringObjectConfigSO _config;
        private readonly WorkSceneConfigSO _workSceneConfig;
        private readonly SettlerProfessionDefinitionSO _settlersProfession;

        private readonly IObjectContainer _constructionContainer;
        private readonly IDateTimeSceneManager _timeManager;
        private readonly WorkplaceSettlersController _settlersController;
        private readonly WorkplaceEfficiencyController _efficiencyController;
        private readonly WorkplaceToolsController _toolsController;
        private readonly BuildingLargeResourcesController _largeResourcesController;
        private readonly INotificationSceneManager _notificationManager;
        private readonly ILocalizationProjectManager _localizationManager;

        private GatheringItemsController _itemsController;
        private GatheringOrderController[] _orderControllers;
        private IInventoryObjectManager _chestInventoryManager;

        /// <summary>
        /// Minutes left until the next gathering cycle, reset to the config interval whenever it
        /// reaches zero or below.
        /// </summary>
        private int _timerMinutes;
        /// <summary>
        /// Cooldown for the lack-of-tools warning; while it is positive, TryPrintToolsNotification
        /// prints nothing.
        /// </summary>
        private int _notificationTimer;
        /// <summary>
        /// Set when gathered output could not be stored; while true, the cycle timer does not
        /// advance and only the queues are retried.
        /// </summary>
        private bool _isChestFull;

        protected IInventoryObjectManager ChestInventoryManager
        {
            // Looked up lazily and cached once found; if the element is missing, the result is
            // null and the lookup repeats on the next access.
            get => _chestInventoryManager ??= _constructionContainer
                .GetElement<IProductionBuildingManager>(false)?.Chest.Inventory;
        }

        public event Action<int> OnTierUnlocked;

        /// <summary>
        /// Every subscriber must return true for a cycle to gather; with no subscribers, gathering
        /// is not vetoed.
        /// </summary>
        public event BoolDelegate OnCanGather;
        public event Action<GatheringOrderController> OnOrderToggled;

        public GatheringOrderController[] Orders => _orderControllers;
        /// <summary>
        /// Starts true, so no time passes for gathering until the owner unpauses it.
        /// </summary>
        public bool Paused { get; set; } = true;

        public bool IsChestFull => _isChestFull;

        public int TimerMinutes => _timerMinutes;

        /// <summary>
        /// Output left over after a failed store, kept with the amount still to place and retried
        /// each minute while the chest is flagged full.
        /// </summary>
        private List<(ItemReference itemReference, int amount)> _queueItems = new(6);
        private List<(LargeResourceReference largeResourceReference, int amount)> _queueLargeResources = new(6);

        public GatheringOrdersController(IObjectContainer p_constructionContainer,
            WorkplaceSettlersController p_settlersController, WorkplaceEfficiencyController p_efficiencyController,
            WorkplaceToolsController p_toolsController, GatheringObjectConfigSO p_config,
            BuildingLargeResourcesController p_largeResourcesController, SettlerProfessionDefinitionSO p_settlersProfession)
        {
            _config = p_config;
            _settlersController = p_settlersController;
            _efficiencyController = p_efficiencyController;
            _settlersProfession = p_settlersProfession;
            _toolsController = p_toolsController;
            _constructionContainer = p_constructionContainer;
            _largeResourcesController = p_largeResourcesController;
            _notificationManager = p_constructionContainer.Scene.GetElement<INotificationSceneManager>(true);
            _localizationManager = p_constructionContainer.Scene.Project.GetElement<ILocalizationProjectManager>(true);

            var scene = _constructionContainer.Scene;
            _timeManager = scene.GetElement<IDateTimeSceneManager>(true);
            // Both time events are subscribed here and removed in Dispose; without Dispose, the
            // handlers stay attached to the scene time manager.
            _timeManager.Day.OnMinutesAdded += TimeMinutesHandler;
            _timeManager.OnTimeLapse += TimeLapseHandler;

            _workSceneConfig = scene.ResolveFromZenject<WorkSceneConfigSO>();

            CreateControllers();

            // Set after the controllers are built, so the first cycle completes one full interval
            // after construction.
            _timerMinutes = (int)_config.Interval.TotalMinutes;
        }

        public void Dispose()
        {
            OnCanGather = null;
            OnOrderToggled = null;

            _timeManager.Day.OnMinutesAdded -= TimeMinutesHandler;
            _timeManager.OnTimeLapse -= TimeLapseHandler;
        }

        private void CreateControllers()
        {
            _itemsController = new GatheringItemsController(_constructionContainer);
            // One order controller per config order in the same index order, which Save and Load
            // rely on when they create and match per-order registers.
            _orderControllers = new GatheringOrderController[_config.Orders.Length];

            for (int i = 0; i < _config.Orders.Length; i++)
            {
                var controller = new GatheringOrderController(_config.Orders[i]);
                controller.OnEnabledValueChanged += OrderEnabledValueChangedHandler;

                _orderControllers[i] = controller;
            }
        }

        /// <summary>
        /// Clears the lock on every order whose tier equals the argument; orders of other tiers
        /// keep their current lock state.
        /// </summary>
        public void UnlockTierOrders(int p_tierToUnlock)
        {
            foreach (var controller in _orderControllers)
            {
                if (controller.Order.Tier == p_tierToUnlock)
                    controller.Locked = false;
            }

            OnTierUnlocked?.Invoke(p_tierToUnlock);
        }

        /// <summary>
        /// Returns the fraction of one batch gathered so far; 1 or more means at least one batch is
        /// complete.
        /// </summary>
        public float GetOrderPercentage(GatheringOrderController p_controller)
        {
            if (p_controller.Order == null)
                return 0;

            return p_controller.GatheredPoints / p_controller.Order.WorkPoints;
        }

        public float GetGatheringWorkPoints()
        {
            return _config.BaseGatherPointsPerCycle * _efficiencyController.Efficiency;
        }

        /// <summary>
        /// Predicts how many batches the next cycle would complete for this order. Example: base 10
        /// at efficiency 1.5 gives 15 points; split over 3 enabled orders that is 5, plus 2 already
        /// gathered makes 7; with 3 work points per batch this gives floor(7 / 3) = 2.
        /// </summary>
        public int GetGroupsAmount(GatheringOrderController p_controller)
        {
            // The divisor counts enabled orders whether they are locked or not, matching the split
            // in TryGatherResources.
            int controllersCount = GetEnabledControllersCount();

            if (controllersCount <= 0)
                return 0;

            float gatheringPoints = GetGatheringWorkPoints() / controllersCount + p_controller.GatheredPoints;

            if (gatheringPoints <= 0)
                return 0;

            return Mathf.FloorToInt(gatheringPoints / p_controller.Order.WorkPoints);
        }

        /// <summary>
        /// Splits a time skip into chunks that each end on a cycle boundary, so every elapsed cycle
        /// gathers. Example: with 20 minutes left on a 60-minute interval and a 150-minute skip,
        /// the chunks are 20, 60 and 60, which give three cycles, then 10 more, leaving 50 on the
        /// timer.
        /// </summary>
        private void TimeLapseHandler(ulong p_deltaMinutes)
        {
            if (Paused)
            {
                return;
            }

            int minutes = (int)p_deltaMinutes;

            if (_notificationTimer > 0)
                _notificationTimer -= minutes;

            while (minutes > 0)
            {
                // The remaining timer is read on each pass, so after a completed cycle it is the
                // full interval again.
                if (minutes > _timerMinutes)
                {
                    minutes -= _timerMinutes;
                    TimeMinutesHandler(_timerMinutes);
                }

                if (minutes <= _timerMinutes)
                {
                    TimeMinutesHandler(minutes);
                    return;
                }
            }
        }

        private void TimeMinutesHandler(byte p_minutes) => TimeMinutesHandler((int)p_minutes);

        private void TimeMinutesHandler(int p_minutes)
        {
            if (Paused)
            {
                return;
            }

            // While flagged full, each tick first tries to place the queued output; the cycle
            // resumes only after the queues have emptied and the flag has cleared.
            if (_isChestFull)
                CheckSpaceForQueuedResources();

            if (_isChestFull)
                return;

            if (_notificationTimer > 0)
            {
                _notificationTimer -= p_minutes;
            }

            _timerMinutes -= p_minutes;

            // Cycle complete: the timer is reset before gathering, and experience is granted every
            // cycle, whether or not anything was gathered.
            if (_timerMinutes <= 0)
            {
                _timerMinutes = (int)_config.Interval.TotalMinutes;

                TryGatherResources();

                ExperienceWorkers();
            }
        }

        private void TryGatherResources()
        {
            // Gathering is skipped when the subscribers' results, combined with the And operation,
            // come out false.
            if (OnCanGather != null && DelegateExtensions.InvokeAllMembers(OnCanGather, BoolDelegateOperation.And) == false)
            {
                return;
            }

            int controllersCount = GetEnabledControllersCount();

            if (controllersCount <= 0)
                return;

            // Each enabled order receives an equal share of this cycle's points; zero efficiency
            // gives zero points, and nothing is credited.
            float gatheringPoints = GetGatheringWorkPoints() / controllersCount;

            if (gatheringPoints == 0)
                return;

            foreach (var controller in _orderControllers)
            {
                // Disabled or locked orders get no points.
                if (controller.Enabled == false || controller.Locked)
                    continue;

                controller.GatheredPoints += gatheringPoints;

                // Completes as many batches as the accumulated points cover. Points above one
                // batch carry over to the next cycle.
                while (GetOrderPercentage(controller) >= 1)
                {
                    if (controller.Order.HasRequiredToolCategory)
                    {
                        var category = controller.Order.RequiredToolCategory;
                        int toolDurabilityReduction = controller.Order.ToolDurabilityReduction;

                        // A tool must have at least the durability one batch consumes;
                        // GetMissingTools checks its own minimum instead.
                        var tool = _toolsController.GetBestTool(category, toolDurabilityReduction);

                        if (tool == null)
                        {
                            TryPrintToolsNotification();
                            // Without a usable tool, the batch is not completed and its points
                            // stay on the order, so the batch can finish in a later cycle once a
                            // tool is available.
                            break;
                        }

                        tool.TakeDurability(toolDurabilityReduction);
                    }

                    controller.GatheredPoints -= controller.Order.WorkPoints;

                    foreach (var item in controller.Order.Loot)
                    {
                        int amount = item.GetAmount();
                        int remainingAmount = _itemsController.TryAddItem(item.ItemScheme, amount);

                        // Whatever did not fit is queued with its remainder, and the chest is
                        // marked full, which stops later cycles until the queue clears.
                        if (remainingAmount > 0)
                        {
                            _queueItems.Add((item, remainingAmount));
                            TryPrintSpaceNotification();
                        }
                    }

                    foreach (var item in controller.Order.LargeResources)
                    {
                        int amount = item.Amount;
                        int remainingAmount = _largeResourcesController.TryAdd(item.Type, amount);

                        if (remainingAmount > 0)
                        {
                            _queueLargeResources.Add((item, remainingAmount));
                            TryPrintSpaceNotification();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits this cycle's work points evenly among settlers and scales them by the config
        /// multiplier. Example: 15 points, 3 settlers and a multiplier of 0.5 give each settler 2.5
        /// points in the profession attribute.
        /// </summary>
        private void ExperienceWorkers()
        {
            float attributeExp = GetGatheringWorkPoints() / _settlersController.SettlerCount
                * _workSceneConfig.GatheringAttributeExpMultiplier;

            foreach (var settler in _settlersController.Settlers)
            {
                settler.Settler.Attributes.AddAttributePoint(_settlersProfession.Attribiute, attributeExp);
            }
        }

        private int GetEnabledControllersCount()
        {
            int count = 0;

            foreach (var controller in _orderControllers)
            {
                if (controller.Enabled)
                    count++;
            }

            return count;
        }

        private void CheckSpaceForQueuedResources()
        {
            // Stays true only if every queued entry is fully placed during this pass.
            bool result = true;

            for (int i = 0; i < _queueItems.Count; i++)
            {
                var item = _queueItems[i];
                var itemReference = item.itemReference;
                var amount = item.amount;

                int remainingAmount = _itemsController.TryAddItem(itemReference.ItemScheme, amount);

                if (remainingAmount > 0)
                {
                    // A partly placed entry keeps its slot with the smaller remainder.
                    _queueItems[i] = (itemReference, remainingAmount);
                    result = false;
                    TryPrintSpaceNotification();
                }
                else
                {
                    // Fully placed entries are removed, and the index steps back so the entry that
                    // shifts into this slot is not skipped.
                    _queueItems.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < _queueLargeResources.Count; i++)
            {
                var item = _queueLargeResources[i];
                var largeResourceReference = item.largeResourceReference;
                var amount = item.amount;

                int remainingAmount = _largeResourcesController.TryAdd(largeResourceReference.Type, amount);

                if (remainingAmount > 0)
                {
                    _queueLargeResources[i] = (largeResourceReference, remainingAmount);
                    result = false;
                    TryPrintSpaceNotification();
                }
                else
                {
                    _queueLargeResources.RemoveAt(i);
                    i--;
                }
            }

            // The full flag clears only when both queues are empty, which lets the timer run again
            // on the next tick.
            if (result)
            {
                _isChestFull = false;
            }
        }

        private void TryPrintSpaceNotification()
        {
            // Prints only when the flag goes from false to true, so one lack-of-space notification
            // is shown per full episode.
            if (_isChestFull == false)
            {
                _isChestFull = true;
                _notificationManager.Print(new LocalizedNotification("notification_lack_of_space_production", "UI"));
            }
        }

        private void TryPrintToolsNotification()
        {
            // Rate-limits the lack-of-tools warning: after printing, the timer is set to the
            // configured delay and counted down by elapsed minutes.
            if (_notificationTimer > 0)
                return;

            string message = string.Format(_workSceneConfig.LackOfToolsNotification,
                _constructionContainer.GetElement<IConstructionImplementer>(true).Construction.Blueprint.Name);

            _notificationManager.Print(new WarningNotification(message));
            _notificationTimer = _workSceneConfig.NotificationDelay;
        }

        private void OrderEnabledValueChangedHandler(GatheringOrderController p_orderController)
        {
            OnOrderToggled?.Invoke(p_orderController);
        }

        /// <summary>
        /// Queued entries are stored as an index into the flattened loot or large-resource lists of
        /// all config orders, plus the remaining amount. Loading them back requires the config's
        /// orders and their lists to be the same, and in the same order, as when the game was
        /// saved.
        /// </summary>
        internal void Save(ISaveRegisterController p_register)
        {
            var loot = _config.Orders.SelectMany(x => x.Loot).ToList();
            var largeResources = _config.Orders.SelectMany(x => x.LargeResources).ToList();

            // Clears earlier runtime registers before creating one register per order in array
            // order; Load subscribes one load callback per order in that same order.
            p_register.RemoveAllRuntimeElements();
            p_register.SetValue(0, _timerMinutes);
            p_register.SetValue(1, _isChestFull);
            p_register.SetValue(2, _queueItems.Select(x => new[] { loot.IndexOf(x.itemReference), x.amount }).ToArray());
            p_register.SetValue(3, _queueLargeResources.Select(x => new[] { largeResources.IndexOf(x.largeResourceReference), x.amount }).ToArray());

            foreach (var orderController in _orderControllers)
            {
                var orderControllerGuid = p_register.CreateRuntimeRegister(GatheringOrderController.SAVE_REGISTER_ID);
                p_register.SubscribeRuntimeRegisterSaveCallback(orderControllerGuid, orderController.Save);
            }
        }

        internal void Load(ILoadRegisterController p_register)
        {
            var loot = _config.Orders.SelectMany(x => x.Loot).ToList();
            var largeResources = _config.Orders.SelectMany(x => x.LargeResources).ToList();

            _timerMinutes = p_register.GetValue<int>(0);
            _isChestFull = p_register.GetValue<bool>(1);
            // Missing queue values load as empty queues; each entry is rebuilt by indexing the
            // flattened lists built the same way as in Save.
            _queueItems = (p_register.GetValue<int[][]>(2) ?? new int[0][]).Select(x => (loot[x[0]], x[1])).ToList();
            _queueLargeResources = (p_register.GetValue<int[][]>(3) ?? new int[0][]).Select(x => (largeResources[x[0]], x[1])).ToList();

            foreach (var orderController in _orderControllers)
            {
                p_register.SubscribeRuntimeRegisterLoadCallback(orderController.Load);
            }
        }
    }
}
