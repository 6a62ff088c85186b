/*
 * Runs a well that turns accumulated work time into water items. Minutes from regular ticks and
 * time lapses are scaled by workplace efficiency and added to a timer, and each full
 * Config.Interval creates one water item. That item is placed by exchanging it for a waterskin in
 * scene storage, else in the player's house, else in one random built house. A warning is printed
 * once per run of failures, tracked by _lackOfSpace. Controllers and time subscriptions start in
 * InitializeElement and end in DisposeElement, and Save and Load persist the timer, the warning
 * flag and the settlers' GUIDs by register slot.
 */
using System.Linq;

using UnityEngine;

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Extensions;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
namespace ElleLia.VF.Settlement.Logic
{
    public class WellBuildingManager : BuildingObjectManager<WellObjectConfigSO>,
        IWellBuildingManager, IWorkplaceSettlersControllable, IWorkplaceEfficiencyControllable, ISavableObjectManager
    {
        private readonly WorkSceneConfigSO _workSceneConfig;
        private readonly ISettlementSceneManager _settlementManager;
        private readonly IConstructionSceneManager _constructionManager;
        private readonly IDateTimeSceneManager _timeManager;
        private readonly INotificationSceneManager _notificationManager;
        /// <summary>
        /// Bound to the first built functional object that has a plate manager, and never replaced
        /// afterwards.
        /// </summary>
        private IBuildingPlateObjectManager _plateManager;

        private WorkplaceSettlersController _settlersController;
        private WorkplaceEfficiencyController _efficiencyController;
        /// <summary>
        /// True after the warning has been shown; reset by the next successful delivery so a later
        /// shortage warns again.
        /// </summary>
        private bool _lackOfSpace = false;
        /// <summary>
        /// Minutes of work weighted by efficiency, carried over between ticks and saved in slot 1.
        /// </summary>
        private float _timer;

        public SettlerProfessionDefinitionSO SettlersProfession => Config.SettlersProfession;
        public BuildingConfigSO BuildingConfig => Config;

        public Transform Transform => Container.GameObject.transform;
        public WorkplaceSettlersController SettlersController => _settlersController;
        public WorkplaceEfficiencyController EfficiencyController => _efficiencyController;

        public string SaveRegisterID => "eb712aa3-6448-4191-8a04-7e324bfc2147";
        public bool CanSaveObject => true;

        public WellBuildingManager(IObjectContainer p_container, WellObjectConfigSO p_config) : base(p_container, p_config)
        {
            _workSceneConfig = Container.Scene.ResolveFromZenject<WorkSceneConfigSO>();
            _settlementManager = Container.Scene.GetElement<ISettlementSceneManager>(true);
            _constructionManager = Container.Scene.GetElement<IConstructionSceneManager>(true);
            _timeManager = Container.Scene.GetElement<IDateTimeSceneManager>(true);
            _notificationManager = Container.Scene.GetElement<INotificationSceneManager>(true);
        }

        public override void InitializeElement()
        {
            base.InitializeElement();

            // The efficiency controller reads from the settlers controller, so the settlers
            // controller must be created first; neither exists before InitializeElement.
            _settlersController = new WorkplaceSettlersController(this, Config);
            _settlersController.OnSettlerAssigned += AssignSettlerHandler;
            _settlersController.OnSettlerUnassigned += UnassignSettlerHandler;

            _efficiencyController = new WorkplaceEfficiencyController(_settlersController, Config.SettlersProfession.Attribiute, _workSceneConfig);

            _timeManager.Day.OnMinutesAdded += TimeMinutesHandler;
            _timeManager.OnTimeLapse += TimeLapseHandler;
        }

        public override void DisposeElement()
        {
            base.DisposeElement();
            _settlersController.Dispose();

            _timeManager.Day.OnMinutesAdded -= TimeMinutesHandler;
            _timeManager.OnTimeLapse -= TimeLapseHandler;
        }

        public void CreateWater()
        {
            // Create water item
            Item xWaterItem = Config.WaterScheme.CreateEntityInstance(Container.Scene);
            ItemStack xWaterItemStack = new ItemStack(Container.Scene, xWaterItem, 1);

            // Distribute water item
            bool xResult =
                AddWaterToStorages(xWaterItemStack) ||
                AddWaterToPlayerHouse(xWaterItemStack) ||
                AddWaterToRandomHouse(xWaterItemStack);

            if (!xResult){
                // Only the change from success to failure prints, so repeated failures do not spam
                // notifications.
                if (!_lackOfSpace)
                {
                    _lackOfSpace = true;
                    _notificationManager.Print(new WarningNotification(Config.LackSpaceNotification));
                }
            }
            else
                _lackOfSpace = false;
        }

        private bool AddWaterToStorages(ItemStack p_itemStack)
        {
            // Requires space for water, then a waterskin to take, then adds the water; evaluation
            // stops at the first false.
            return _storageSceneManager.GetSpaceFor(Config.WaterScheme) > 0 && _storageSceneManager.Remove(Config.WaterskinScheme) && _storageSceneManager.Add(p_itemStack);
        }

        private bool AddWaterToPlayerHouse(ItemStack p_itemStack)
        {
            if (_settlementManager.PlayerHouse == null)
                return false;

            IInventoryObjectManager xInv = _settlementManager.PlayerHouse.Chest.Inventory;
            return xInv.GetSpaceFor(Config.WaterScheme) > 0 && xInv.Remove(Config.WaterskinScheme) && xInv.Add(p_itemStack);
        }

        private bool AddWaterToRandomHouse(ItemStack p_itemStack)
        {
            var xHouses = _constructionManager.GetWithImplementer<HouseBuildingManager>();
            if (xHouses.Count <= 0)
                return false;

            // Only built houses qualify, and a single random one is tried, so a full pick fails
            // even if another house has room.
            var xAvailableHouses = xHouses.Where(x => x.Construction.State == ConstructionState.Built);
            if (xAvailableHouses.Count() <= 0)
                return false;

            IInventoryObjectManager xInv = xAvailableHouses.GetRandom().Chest.Inventory;
            return xInv.GetSpaceFor(Config.WaterScheme) > 0 && xInv.Remove(Config.WaterskinScheme) && xInv.Add(p_itemStack);
        }

        private void TimeMinutesHandler(byte p_minutes)
        {
            Tick(p_minutes);
        }

        private void TimeLapseHandler(ulong p_deltaMinutes)
        {
            Tick(p_deltaMinutes);
        }

        private void Tick(ulong p_minutes)
        {
            // With no settlers the timer neither advances nor resets.
            if (_settlersController.SettlerCount <= 0)
                return;

            // Example: timer 0, 10 minutes at efficiency 0.5 adds 5; with Interval 4 the loop runs
            // once, creating one water item and leaving 1. A long time lapse can create many items
            // in one call.
            _timer += p_minutes * _efficiencyController.Efficiency;
            while (_timer >= Config.Interval)
            {
                _timer = Mathf.Max(_timer - Config.Interval, 0.0f);
                CreateWater();
            }
        }

        private void AssignSettlerHandler(WorkplaceAiManager p_workplaceAiManager)
        {
            p_workplaceAiManager.SetWorkplace(this);
        }

        private void UnassignSettlerHandler(WorkplaceAiManager p_workplaceAiManager)
        {
            p_workplaceAiManager.SetWorkplace(null);
        }

        protected override void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller)
        {
            IBuildingPlateObjectManager xPlateManager = p_objInstaller.ObjectContainer.GetElement<IBuildingPlateObjectManager>(false);
            // The lambdas make the plate interactable only once the building is built and let it
            // report this building.
            if (_plateManager == null && xPlateManager != null)
            {
                _plateManager = xPlateManager;
                _plateManager.OnCanInteract += () => Construction.State == ConstructionState.Built;
                _plateManager.OnGetBuilding += () => this;
            }
        }

        public void Save(ISaveRegisterController p_register)
        {
            // Sized by SettlerCount and filled from Settlers, so both must report the same count.
            var xSettlers = new System.Guid[_settlersController.SettlerCount];
            for (int i = 0; i < _settlersController.Settlers.Count; i++)
                xSettlers[i] = _settlersController.Settlers[i].Container.Guid;

            // Slots 0, 1 and 2 must match the indices and types read in Load.
            p_register.SetValue(0, _lackOfSpace);
            p_register.SetValue(1, _timer);
            p_register.SetValue(2, xSettlers);
        }

        public void Load(ILoadRegisterController p_register)
        {
            _lackOfSpace = p_register.GetValue<bool>(0);
            _timer = p_register.GetValue<float>(1);
            var xSettlers = p_register.GetValue<System.Guid[]>(2);

            // Settlers assigned before loading are detached from the end of the list so the saved
            // set replaces them completely.
            while (_settlersController.SettlerCount > 0)
            {
                var xSettler = _settlersController.Settlers[_settlersController.Settlers.Count - 1];
                xSettler.SetWorkplace(null);
                xSettler.SetWorkplaceOrder(null);
                _settlersController.RemoveSettler(xSettler);
            }

            var xSceneManager = Container.Scene.GetElement<IGuidSceneManager>(true);
            foreach (var xSettlerGuid in xSettlers)
            {
                // GUIDs that resolve to nothing, or to a container without a WorkplaceAiManager,
                // are logged and skipped.
                IObjectContainer xContainer = xSceneManager.ResolveGuid(xSettlerGuid);
                WorkplaceAiManager xWorkplaceAiManager = xContainer?.GetElement<WorkplaceAiManager>(false);
                if (xWorkplaceAiManager == null)
                {
                    Debug.LogError($"Object \"{xContainer?.GameObject.name ?? "Null"}\" does not contains workaplce ai manager!");
                    continue;
                }

                xWorkplaceAiManager.SetWorkplace(this);
                _settlersController.AddSettler(xWorkplaceAiManager);
            }
        }
    }
}
