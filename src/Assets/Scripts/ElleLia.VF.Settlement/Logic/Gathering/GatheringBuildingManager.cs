/*
 * Runs a gathering building by owning its workplace controllers for settlers, efficiency, tools,
 * orders, large resources and goods storage, built in InitializeElement and partly disposed in
 * DisposeElement. Settler assignment events set each settler's workplace and pause the orders
 * controller whenever no settler remains. The orders controller also asks this manager before each
 * cycle and gathers only while at least one settler is assigned. Built construction upgrades raise
 * efficiency or unlock order tiers. Built functional objects are scanned for warehouse sites and
 * for one extraction plate, and Save and Load persist the settlers' GUIDs and hand the orders
 * controller its own runtime register.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class GatheringBuildingManager : BuildingObjectManager<GatheringObjectConfigSO>, IGatheringBuildingManager
    {
        private readonly WorkSceneConfigSO _workSceneConfig;
        private IStorageSceneManager _storageManager;
        private IExtractionPlateObjectManager _plateManager;

        private WorkplaceSettlersController _settlersController;
        private WorkplaceEfficiencyController _efficiencyController;
        private WorkplaceToolsController _toolsController;
        private GatheringOrdersController _ordersController;
        private BuildingLargeResourcesController _largeResourcesController;
        private BuildingGoodsStorageController _goodsStorageController;
        private ExtractionBuildingType _extractionType;

        public WorkplaceSettlersController SettlersController => _settlersController;
        public GatheringOrdersController OrdersController => _ordersController;

        public SettlerProfessionDefinitionSO SettlersProfession => Config.SettlersProfession;
        public BuildingConfigSO BuildingConfig => Config;
        public Transform Transform => Container.GameObject.transform;

        public string SaveRegisterID => "e47136e1-2576-4a70-82b5-d144b4d68c4a";
        public bool CanSaveObject => true;

        public WorkplaceEfficiencyController EfficiencyController => _efficiencyController;
        public WorkplaceToolsController ToolsController => _toolsController;
        public BuildingLargeResourcesController LargeResourcesController => _largeResourcesController;
        public BuildingGoodsStorageController GoodsStorageController => _goodsStorageController;
        public IStorageSceneManager StorageManager => _storageManager;
        public ExtractionBuildingType ExtractionType => _extractionType;

        public GatheringBuildingManager(IObjectContainer p_container, GatheringObjectConfigSO p_config, ExtractionBuildingType p_type)
            : base(p_container, p_config)
        {
            _workSceneConfig = Container.Scene.ResolveFromZenject<WorkSceneConfigSO>();
            _storageManager = Container.Scene.GetElement<IStorageSceneManager>(true);
            _extractionType = p_type;
            // Created in the constructor and later passed to the orders controller, so warehouse
            // sites added in FunctionalObjectBuilt and gathered large resources go through the
            // same instance.
            _largeResourcesController = new BuildingLargeResourcesController(_storageManager);
        }

        public override void InitializeElement()
        {
            base.InitializeElement();

            // Built first because the efficiency, orders and goods storage controllers all take
            // it; its assign and unassign events drive the orders controller's Paused flag.
            _settlersController = new WorkplaceSettlersController(this, Config);
            _settlersController.OnSettlerAssigned += AssignSettlerHandler;
            _settlersController.OnSettlerUnassigned += UnassignSettlerHandler;

            _efficiencyController = new WorkplaceEfficiencyController(_settlersController, Config.SettlersProfession.Attribiute, _workSceneConfig);
            _toolsController = new WorkplaceToolsController(Container);

            // Needs the settlers, efficiency and tools controllers already created, so this step
            // must stay after them.
            _ordersController = new GatheringOrdersController(Container, _settlersController, _efficiencyController,
                _toolsController, Config, _largeResourcesController, SettlersProfession);

            // Gathering runs only if every subscriber agrees; this handler vetoes a cycle while no
            // settler is assigned.
            _ordersController.OnCanGather += CanGatherHandler;

            _goodsStorageController = new BuildingGoodsStorageController(Container, this, this, _settlersController);
            // Goods storage asks whether to store by reading the orders controller's full-chest
            // flag, which stays true while gathered output is queued for lack of space.
            _goodsStorageController.OnGetNeedToStore += () => _ordersController.IsChestFull;

            if (Config.UnlockTier1AtStartup)
            {
                _ordersController.UnlockTierOrders(1);
            }

            // Each built efficiency upgrade adds one more modifier subscriber, and each built tier
            // upgrade unlocks the orders of its tier.
            Construction.AddBuiltUpgradeListener<EfficiencyUpgradeDefinitionSO>(EfficiencyUpgradeBuiltHandler);
            Construction.AddBuiltUpgradeListener<GatheringTierUpgradeDefinitionSO>(GatheringTierUpgradeBuiltHandler);
        }

        public override void DisposeElement()
        {
            base.DisposeElement();
            // Disposing the orders controller unsubscribes it from the scene's time events, so it
            // stops counting down after this element is gone.
            _ordersController.Dispose();
            _settlersController.Dispose();
            _goodsStorageController.Dispose();
        }

        /// <summary>
        /// Collects each tool category that some enabled, unlocked order requires but for which no
        /// tool has at least p_minDurability left; a category shared by several orders is listed
        /// once.
        /// </summary>
        public ItemCategorySO[] GetMissingTools(float p_minDurability = 1)
        {
            List<ItemCategorySO> categories = new();

            foreach (var orderController in OrdersController.Orders)
            {
                if (orderController.Enabled && orderController.Locked == false && orderController.Order.HasRequiredToolCategory)
                {
                    var category = orderController.Order.RequiredToolCategory;

                    if (_toolsController.GetBestTool(category, p_minDurability) == null)
                    {
                        if (categories.Contains(category) == false)
                            categories.Add(category);
                    }
                }
            }

            return categories.ToArray();
        }

        private bool CanGatherHandler()
        {
            return _settlersController.SettlerCount > 0;
        }

        /// <summary>
        /// Only the first extraction plate found is linked; later plates are ignored because
        /// _plateManager is already set. The linked plate is enabled only if the construction is
        /// already built.
        /// </summary>
        private void AssignFunctionalObject(IObjectContainer p_container)
        {
            var plateController = p_container.GetElement<IExtractionPlateObjectManager>(false);

            if (_plateManager == null && plateController != null)
            {
                _plateManager = plateController;
                // The plate asks this event for its building, and the lambda always answers with
                // this manager.
                _plateManager.OnGetExtractionBuilding += () => this;

                if (Construction.State == ConstructionState.Built)
                    _plateManager.Enable();
                else
                    _plateManager.Disable();
            }
        }

        protected override void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller)
        {
            base.FunctionalObjectBuilt(p_fo, p_objInstaller);

            // Warehouse sites on a newly built functional object are handed to the large resources
            // controller, so gathered large resources can be placed there.
            var site = p_objInstaller.ObjectContainer.GetElement<IWarehouseSite>(false);

            if (site != null)
            {
                _largeResourcesController.AddWarehouseSite(site);
            }

            AssignFunctionalObject(p_objInstaller.ObjectContainer);
        }

        protected override void StateChangedHandler(IConstruction p_construction)
        {
            base.StateChangedHandler(p_construction);

            // Rescans every interactable of every functional object on each state change, so a
            // plate that existed before this manager linked one is still picked up.
            foreach (var fo in p_construction.Site.FunctionalObjects)
            {
                foreach (var interactableManager in fo.Interactables)
                {
                    AssignFunctionalObject(interactableManager.Container);
                }
            }

            // Enables the plate once the construction reaches Built; a plate linked earlier in the
            // unbuilt state was disabled in AssignFunctionalObject.
            if (_plateManager != null && p_construction.State == ConstructionState.Built)
            {
                _plateManager.Enable();
            }
        }

        private void EfficiencyUpgradeBuiltHandler(EfficiencyUpgradeDefinitionSO p_definition)
        {
            // The added lambda stays subscribed, so modifiers from every built efficiency upgrade
            // accumulate for this manager's lifetime.
            _efficiencyController.OnGetModifiers += () => p_definition.EfficiencyModifier;
        }

        private void GatheringTierUpgradeBuiltHandler(GatheringTierUpgradeDefinitionSO p_definition)
        {
            _ordersController.UnlockTierOrders(p_definition.UnlockTier);
        }

        private bool TryAssignSettlers()
        {
            if (_settlersController.IsSettlerLimitReached())
                return false;

            var position = Construction.Transform.position;
            var settler = Container.Scene.GetElement<ISettlersSceneManager>(true)
                .GetNearestSettler(position, x => x.Container.GetElement<IWorkplaceAiManager>(false)?.Workplace == null
                && x.Flags.HasFlag(SettlerFlags.IGNORE_WORKPLACE_AUTOSELECT) == false);

            if (settler == null)
                return false;

            var workplaceManager = settler.Container.GetElement<WorkplaceAiManager>(true);
            return _settlersController.AddSettler(workplaceManager);
        }

        private void AssignSettlerHandler(WorkplaceAiManager p_workplaceAiManager)
        {
            p_workplaceAiManager.SetWorkplace(this);
            // Unpauses the orders controller once any settler is assigned; the same expression in
            // the unassign handler pauses it again when the count drops to zero.
            _ordersController.Paused = _settlersController.SettlerCount <= 0;
        }

        private void UnassignSettlerHandler(WorkplaceAiManager p_workplaceAiManager)
        {
            p_workplaceAiManager.SetWorkplace(null);
            _ordersController.Paused = _settlersController.SettlerCount <= 0;
        }

        public void Save(ISaveRegisterController p_register)
        {
            // The orders controller gets its own runtime register whose GUID is stored as value 0,
            // so Load can attach it to the same register.
            var gatheringControllerGuid = p_register.CreateRuntimeRegister(GatheringOrdersController.SAVE_REGISTER_ID);
            p_register.SubscribeRuntimeRegisterSaveCallback(gatheringControllerGuid, _ordersController.Save);

            // Value 1 stores the container GUIDs of the assigned settlers, which Load resolves
            // back to their workplace AI managers.
            var guids = new System.Guid[_settlersController.SettlerCount];

            for (int i = 0; i < _settlersController.Settlers.Count; i++)
            {
                guids[i] = _settlersController.Settlers[i].Container.Guid;
            }

            p_register.SetValue(0, gatheringControllerGuid);
            p_register.SetValue(1, guids);
        }

        public void Load(ILoadRegisterController p_register)
        {
            var gatheringControllerGuid = p_register.GetValue<System.Guid>(0);
            var ids = p_register.GetValue<System.Guid[]>(1);

            // Clears current assignments from the last settler backwards, resetting each one's
            // workplace and order before removal so none keeps pointing at this building.
            while (_settlersController.SettlerCount > 0)
            {
                var settler = _settlersController.Settlers[^1];
                settler.SetWorkplace(null);
                settler.SetWorkplaceOrder(null);
                _settlersController.RemoveSettler(settler);
            }

            var guidSceneManager = Container.Scene.GetElement<IGuidSceneManager>(true);

            foreach (var id in ids)
            {
                var settlerContainer = guidSceneManager.ResolveGuid(id);
                var settler = settlerContainer?.GetElement<WorkplaceAiManager>(false);

                // A GUID that no longer resolves, or resolves to an object without a
                // WorkplaceAiManager, is logged and skipped while the rest still load.
                if (settler == null)
                {
                    Debug.LogError($"Object \"{settlerContainer?.GameObject.name ?? "Null"}\" does not contains workaplce ai manager!");
                    continue;
                }

                settler.SetWorkplace(this);
                _settlersController.AddSettler(settler);
            }

            // The orders controller loads from the runtime register whose GUID Save stored as
            // value 0.
            p_register.SubscribeRuntimeRegisterLoadCallback(gatheringControllerGuid, _ordersController.Load);
        }
    }
}
