/*
 * Runs a production building. It keeps a limit for each production order scheme and connects the
 * settlers, efficiency, tools, orders and goods-storage controllers through events and delegates.
 * Assigning or unassigning a settler updates the orders controller and pauses it when no settler
 * remains. Each time game minutes are added, automatic orders are created or removed per scheme
 * according to those limits. Built upgrades can add schemes or efficiency modifiers. Save writes
 * the limit table, the settler guids and runtime sub-register ids, and Load rebuilds them and
 * hands order and subclass data to load callbacks.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory;
using ElleLia.VF.Items.Logic;
using ElleLia.VF.Settlement.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// Most controllers are created in InitializeElement, so the members that use them depend on it
    /// having run first.
    /// </summary>
    public class ProductionBuildingManager : BuildingObjectManager<ProductionObjectConfigSO>, IProductionBuildingManager
    {
        /// <summary>
        /// Resolved once in the constructor and passed to the efficiency controller when it is
        /// created.
        /// </summary>
        protected readonly WorkSceneConfigSO _workSceneConfig;

        private readonly IDateTimeSceneManager _timeManager;
        private readonly IStorageSceneManager _storageSceneManager;
        private readonly IConstructionSceneManager _constructionManager;

        protected readonly List<IWorkStationStageManager> _workStationStages = new List<IWorkStationStageManager>();
        /// <summary>
        /// Maps each order scheme this building can produce to the player's limit for it.
        /// TimeMinutesHandler reads it every tick, and Save stores it as parallel arrays.
        /// </summary>
        private readonly Dictionary<ProductionOrderSchemeSO, ProductionLimit> _orderSchemes = new Dictionary<ProductionOrderSchemeSO, ProductionLimit>();

        /// <summary>
        /// Holds only the first plate found among built functional objects; later plates are
        /// ignored.
        /// </summary>
        private IBuildingPlateObjectManager _plateManager;
        private ProductionOrdersController _ordersController;
        private WorkplaceSettlersController _settlersController;
        private WorkplaceEfficiencyController _efficiencyController;
        private WorkplaceToolsController _toolsController;
        private BuildingLargeResourcesController _largeResourcesController;
        private BuildingGoodsStorageController _goodsStorageController;

        public string SaveRegisterID => "d14a6204-52b5-45fe-bed6-b38685b896f4";
        public bool CanSaveObject => true;
        public ProductionOrdersController OrdersController => _ordersController;
        public WorkplaceSettlersController SettlersController => _settlersController;
        public WorkplaceEfficiencyController EfficiencyController => _efficiencyController;
        public WorkplaceToolsController ToolsController => _toolsController;
        public BuildingLargeResourcesController LargeResourcesController => _largeResourcesController;
        public BuildingGoodsStorageController GoodsStorageController => _goodsStorageController;

        public IStorageSceneManager StorageManager => _storageSceneManager;
        public IReadOnlyDictionary<ProductionOrderSchemeSO, ProductionLimit> OrderSchemes => _orderSchemes;

        public SettlerProfessionDefinitionSO SettlersProfession => Config.SettlersProfession;

        public BuildingConfigSO BuildingConfig => Config;
        public Transform Transform => Container.GameObject.transform;

        public ProductionBuildingManager(IObjectContainer p_container, ProductionObjectConfigSO p_config) : base(p_container, p_config)
        {
            // The large resources controller is the only controller created here. It gets just the
            // storage manager; every other controller is created in InitializeElement.
            _workSceneConfig = Container.Scene.ResolveFromZenject<WorkSceneConfigSO>();
            _storageSceneManager = Container.Scene.GetElement<IStorageSceneManager>(true);
            _constructionManager = Container.Scene.GetElement<IConstructionSceneManager>(true);
            _timeManager = Container.Scene.GetElement<IDateTimeSceneManager>(true);

            _largeResourcesController = new BuildingLargeResourcesController(_storageSceneManager);
        }

        public override void InitializeElement()
        {
            base.InitializeElement();

            // Each configured scheme starts as NoProduction with amount 0, so no automatic orders
            // appear until the limit is changed. Dictionary.Add throws if the config lists a
            // scheme twice.
            foreach (ProductionOrderSchemeSO productionOrderScheme in Config.OrderSchemes)
            {
                ProductionLimit productionLimit = new ProductionLimit()
                {
                    LimitType = ProductionOrderLimitType.NoProduction,
                    LimitAmount = 0
                };

                _orderSchemes.Add(productionOrderScheme, productionLimit);
            }

            _settlersController = new WorkplaceSettlersController(this, Config);
            _settlersController.OnSettlerAssigned += AssignSettlerHandler;
            _settlersController.OnSettlerUnassigned += UnassignSettlerHandler;

            _efficiencyController = new WorkplaceEfficiencyController(_settlersController, Config.SettlersProfession.Attribiute, _workSceneConfig);
            _toolsController = new WorkplaceToolsController(Container);

            // The orders controller asks back through these delegates for an idle settler and for
            // whether any settler is assigned.
            _ordersController = new ProductionOrdersController(Container, _efficiencyController, _toolsController);
            _ordersController.OnOrderFinishing += ProductionOrderFinishingHandler;
            _ordersController.GetFreeSettler += GetFreeSettler;
            _ordersController.CheckIfSettlersAreAssigned += _settlersController.IsAnySettlerAssigned;

            _goodsStorageController = new BuildingGoodsStorageController(Container, this, this, _settlersController);
            // The storage controller treats a full orders chest as the signal that goods need
            // storing.
            _goodsStorageController.OnGetNeedToStore += () => _ordersController.IsChestFull;

            _timeManager.Day.OnMinutesAdded += TimeMinutesHandler;
            // Upgrades built later on the construction add efficiency modifiers or new order
            // schemes through the handlers below.
            _construction.AddBuiltUpgradeListener<EfficiencyUpgradeDefinitionSO>(EfficiencyUpgradeBuiltHandler);
            Construction.AddBuiltUpgradeListener<ProductionOrdersUpgradeDefinitionSO>(OrdersUpgradeBuiltHandler);
        }

        public override void DisposeElement()
        {
            // Only the minute listener is unsubscribed here; the controllers are disposed and drop
            // their own links.
            base.DisposeElement();
            _ordersController.Dispose();
            _settlersController.Dispose();
            _goodsStorageController.Dispose();

            _timeManager.Day.OnMinutesAdded -= TimeMinutesHandler;
        }

        public override void OnConstructionDeconstruct()
        {
            base.OnConstructionDeconstruct();

            // Settlers are taken from the end of the list, so the index stays valid after each
            // removal. Each settler is removed, its workplace is cleared through
            // UnassignSettlerHandler, and the loop ends when the count reaches zero.
            while (_settlersController.SettlerCount > 0)
            {
                IReadOnlyList<WorkplaceAiManager> settlers = _settlersController.Settlers;
                WorkplaceAiManager settler = settlers[settlers.Count - 1];
                _settlersController.RemoveSettler(settler);
                UnassignSettlerHandler(settler);
                _ordersController.UnassignSettler(settler);
            }
        }

        /// <summary>
        /// Collects each distinct tool category that a current order requires but that has no tool
        /// with at least p_minDurability. For example, two orders needing the same missing category
        /// give one entry, and an order with no required category adds nothing.
        /// </summary>
        public ItemCategorySO[] GetMissingTools(float p_minDurability = 1)
        {
            List<ItemCategorySO> list = new List<ItemCategorySO>();

            foreach (ProductionOrder item in OrdersController.Orders)
            {
                if (item.Scheme.HasRequiredToolCategory)
                {
                    ItemCategorySO category = item.Scheme.RequiredToolCategory;
                    if (_toolsController.GetBestTool(category, p_minDurability) == null && !list.Contains(category))
                    {
                        list.Add(category);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns the first settler with no current order, or null when every settler is busy or
        /// none are assigned.
        /// </summary>
        private WorkplaceAiManager GetFreeSettler()
        {
            foreach (WorkplaceAiManager settler in _settlersController.Settlers)
            {
                if (settler.Order == null)
                {
                    return settler;
                }
            }
            return null;
        }

        private void AssignSettlerHandler(WorkplaceAiManager p_workplaceAiManager)
        {
            _ordersController.AssignSettler(p_workplaceAiManager);
            p_workplaceAiManager.SetWorkplace(this);
            // The pause flag is recomputed from the settler count after every change, so orders
            // run only while at least one settler is assigned.
            _ordersController.Paused = _settlersController.SettlerCount <= 0;
        }

        private void UnassignSettlerHandler(WorkplaceAiManager p_workplaceAiManager)
        {
            _ordersController.UnassignSettler(p_workplaceAiManager);
            p_workplaceAiManager.SetWorkplace(null);
            _ordersController.Paused = _settlersController.SettlerCount <= 0;
        }

        /// <summary>
        /// Adds up the item's amounts in the chests of every construction of the same construction
        /// type, this one included, and in scene storage. For example, chests holding 3 and 5 plus
        /// a storage stack of 10 give 18. Constructions without a chest are skipped, and a null
        /// storage result adds nothing.
        /// </summary>
        public int GetAvailableItemAmount(ItemReference p_item)
        {
            int amount = 0;

            List<ItemStack> stacks = new List<ItemStack>();

            foreach (IConstruction construction in _constructionManager.GetAll(Construction.Blueprint.ConstructionType))
            {
                if (construction.Implementer is IProductionBuildingManager productionBuild && productionBuild.Chest != null)
                {
                    stacks.AddRange(productionBuild.Chest.Inventory.GetStacks(p_item.ItemScheme));
                }
            }

            foreach (ItemStack stack in stacks)
            {
                amount += stack.Amount;
            }

            ItemStack[] storageStacks = _storageSceneManager.GetStacks(p_item.ItemScheme);
            if (storageStacks != null)
            {
                foreach (ItemStack stack in storageStacks)
                {
                    amount += stack.Amount;
                }
            }

            return amount;
        }

        /// <summary>
        /// Called per built functional object. A workstation stage manager is recorded once,
        /// warehouse sites go to the large resources controller, and the object is then checked for
        /// a building plate.
        /// </summary>
        protected override void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller)
        {
            IWorkStationStageManager workStationStageController = p_objInstaller.ObjectContainer.GetElement<IWorkStationStageManager>(false);
            if (workStationStageController != null && !_workStationStages.Contains(workStationStageController))
            {
                _workStationStages.Add(workStationStageController);
            }

            IWarehouseSite warehouseController = p_objInstaller.ObjectContainer.GetElement<IWarehouseSite>(false);
            if (warehouseController != null)
            {
                _largeResourcesController.AddWarehouseSite(warehouseController);
            }

            AssignFunctionalObject(p_objInstaller.ObjectContainer);
        }

        private void AssignFunctionalObject(IObjectContainer p_container)
        {
            IBuildingPlateObjectManager plateFO = p_container.GetElement<IBuildingPlateObjectManager>(false);

            // The plate allows interaction only while the construction is Built and reports this
            // manager as its building.
            if (_plateManager == null && plateFO != null)
            {
                _plateManager = plateFO;

                _plateManager.OnCanInteract += () => Construction.State == ConstructionState.Built;
                _plateManager.OnGetBuilding += () => this;
            }
        }

        /// <summary>
        /// For each scheme, the first automatic order found blocks creating another one this tick.
        /// If its limit is reached and its state is still None, it is also removed. Manually added
        /// orders never count.
        /// </summary>
        private void TimeMinutesHandler(byte p_minutes)
        {
            foreach (KeyValuePair<ProductionOrderSchemeSO, ProductionLimit> orderScheme in OrderSchemes)
            {
                bool createOrder = true;

                foreach (ProductionOrder order in OrdersController.Orders)
                {
                    if (order.Scheme == orderScheme.Key && order.IsAddedManually == false)
                    {
                        if (order.Limit.CheckLimit() && order.State == ProductionOrderState.None)
                        {
                            OrdersController.RemoveOrder(order);
                        }

                        createOrder = false;
                        break;
                    }
                }

                // NoProduction only stops new automatic orders. An existing automatic order for
                // the scheme is removed only through the limit check above.
                if (orderScheme.Value.LimitType == ProductionOrderLimitType.NoProduction)
                {
                    createOrder = false;
                }

                if (createOrder)
                {
                    // A null limit means no order is created, which is the result for any limit
                    // type not handled by CreateOrderLimit.
                    ProductionOrderLimit limit = CreateOrderLimit(orderScheme.Value.LimitType, orderScheme.Key, orderScheme.Value.LimitAmount);

                    if (limit != null)
                    {
                        OrdersController.CreateOrder(orderScheme.Key, limit, false);
                    }
                }
            }
        }

        private ProductionOrderLimit CreateOrderLimit(ProductionOrderLimitType p_limitType, ProductionOrderSchemeSO p_scheme, int p_limitAmount)
        {
            switch (p_limitType)
            {
                case ProductionOrderLimitType.Amount:
                    return new ProductionAmountOrderLimit(this, p_scheme, p_limitAmount);
                case ProductionOrderLimitType.Percentage:
                    // The percentage limit gets both a fraction and the raw value. For example, an
                    // amount of 25 becomes 0.25 alongside 25.
                    return new ProductionPercentageOrderLimit(this, p_scheme, (float)p_limitAmount / 100, p_limitAmount);
                case ProductionOrderLimitType.Infinite:
                    return new ProductionInfiniteOrderLimit();
            }
            // Any limit type not in the switch, NoProduction included, yields null.
            return null;
        }

        private void ProductionOrderFinishingHandler(ProductionOrder p_order)
        {
            // When an order finishes, the settler working it gains the scheme's
            // AttributeExperience in the profession's attribute.
            p_order.WorkplaceAiManager.Settler.Attributes.AddAttributePoint(Config.SettlersProfession.Attribiute, p_order.Scheme.AttributeExperience);
        }

        private void EfficiencyUpgradeBuiltHandler(EfficiencyUpgradeDefinitionSO p_definition)
        {
            // Each built efficiency upgrade adds its own modifier subscriber, so several upgrades
            // each contribute a modifier.
            _efficiencyController.OnGetModifiers += () => p_definition.EfficiencyModifier;
        }

        private void OrdersUpgradeBuiltHandler(ProductionOrdersUpgradeDefinitionSO p_definition)
        {
            foreach (ProductionOrderSchemeSO scheme in p_definition.Schemes)
            {
                // Schemes that are already present keep their current limit; new ones start as
                // NoProduction.
                if (!_orderSchemes.ContainsKey(scheme))
                {
                    _orderSchemes.Add(scheme, new ProductionLimit()
                    {
                        LimitType = ProductionOrderLimitType.NoProduction,
                        LimitAmount = 0
                    });
                }
            }
        }

        public void Save(ISaveRegisterController p_register)
        {
            // Runtime sub-registers are recreated on each save, starting from an emptied set.
            p_register.RemoveAllRuntimeElements();

            Guid ordersRegisterGuid = p_register.CreateRuntimeRegister(ProductionOrdersController.SAVE_REGISTER_ID);
            p_register.SubscribeRuntimeRegisterSaveCallback(ordersRegisterGuid, _ordersController.Save);

            // Slot 5 keeps Guid.Empty when the subclass provides no child register id.
            Guid childRegisterGuid = Guid.Empty;
            string childRegisterID = GetChildSaveRegisterID();
            if (!string.IsNullOrEmpty(childRegisterID))
            {
                childRegisterGuid = p_register.CreateRuntimeRegister(childRegisterID);
                p_register.SubscribeRuntimeRegisterSaveCallback(childRegisterGuid, SaveChild);
            }

            // Slots 0 to 2 enumerate the same unchanged dictionary, so index i in each array
            // describes the same scheme: its id, its limit type as an int, and its amount.
            p_register.SetValue(0, _orderSchemes.Select(x => x.Key.ElementID).ToArray());
            p_register.SetValue(1, _orderSchemes.Select(x => (int)x.Value.LimitType).ToArray());
            p_register.SetValue(2, _orderSchemes.Select(x => x.Value.LimitAmount).ToArray());

            // Settlers are stored by the guid of their object container and resolved through the
            // guid scene manager on load.
            p_register.SetValue(3, _settlersController.Settlers.Select(x => x.Container.Guid).ToArray());

            p_register.SetValue(4, ordersRegisterGuid);
            p_register.SetValue(5, childRegisterGuid);
        }

        public void Load(ILoadRegisterController p_register)
        {
            // The slot numbers must match the ones written in Save.
            UintID[] orderSchemeIDs = p_register.GetValue<UintID[]>(0);
            int[] orderSchemeTypes = p_register.GetValue<int[]>(1);
            int[] orderSchemeAmounts = p_register.GetValue<int[]>(2);

            Guid[] settlerGuids = p_register.GetValue<Guid[]>(3);

            Guid ordersLoadRegisterGuid = p_register.GetValue<Guid>(4);
            Guid childLoadRegisterGuid = p_register.GetValue<Guid>(5);

            // Order schemes

            ProductionOrdersDatabaseSO database = Container.Scene.Project.Databases.GetDatabasesOfType<ProductionOrdersDatabaseSO>(true)[0];

            // Assumes the three arrays have equal length. Each unknown id is logged and skipped,
            // and so is each scheme that is neither in the config nor in a built orders upgrade on
            // the site. The indexer overwrites the default limit from InitializeElement or adds
            // the scheme.
            for (int i = 0; i < orderSchemeIDs.Length; i++)
            {
                ProductionOrderSchemeSO orderScheme = database.GetElementByID(orderSchemeIDs[i], false);

                if (orderScheme == null)
                {
                    Debug.LogError($"There is no production order of id ({orderSchemeIDs[i].ToHex()})");
                    continue;
                }

                if (!Config.OrderSchemes.Contains(orderScheme) && !Construction.Site.GetUpgradesElements().Any(x => x.Blueprint.Upgrade is ProductionOrdersUpgradeDefinitionSO upgrade && upgrade.Schemes.Contains(orderScheme)))
                {
                    Debug.Log($"Scheme {orderScheme.ElementName} is no longer in building {Config.name}");
                    continue;
                }

                _orderSchemes[orderScheme] = new ProductionLimit
                {
                    LimitAmount = orderSchemeAmounts[i],
                    LimitType = (ProductionOrderLimitType)orderSchemeTypes[i]
                };
            }

            // Settlers

            while (_settlersController.SettlerCount > 0)
            {
                // Current settlers are cleared from the end of the list, with their workplace set
                // to null, before the saved ones are attached. UnassignSettlerHandler is not
                // called here.
                IReadOnlyList<WorkplaceAiManager> settlers = _settlersController.Settlers;
                WorkplaceAiManager settler = settlers[settlers.Count - 1];
                settler.SetWorkplace(null);
                _settlersController.RemoveSettler(settler);
            }

            IGuidSceneManager guidManager = Container.Scene.GetElement<IGuidSceneManager>(true);

            // A guid that resolves to no container, or to one without a WorkplaceAiManager, is
            // logged and skipped; the remaining settlers still load.
            foreach (Guid guid in settlerGuids)
            {
                IObjectContainer objectContainer = guidManager.ResolveGuid(guid);
                WorkplaceAiManager workplaceAiManager = objectContainer?.GetElement<WorkplaceAiManager>(false);

                if (workplaceAiManager == null)
                {
                    Debug.LogError($"Object \"{objectContainer?.GameObject.name ?? "Null"}\" does not contains workaplce ai manager!");
                    continue;
                }

                workplaceAiManager.SetWorkplace(this);
                _settlersController.AddSettler(workplaceAiManager);
            }

            // Registers

            p_register.SubscribeRuntimeRegisterLoadCallback(ordersLoadRegisterGuid, _ordersController.Load);
            // Order data and subclass data are not read here. They are loaded later through
            // callbacks keyed by the guids from slots 4 and 5.
            p_register.SubscribeRuntimeRegisterLoadCallback(childLoadRegisterGuid, LoadChild);
        }

        /// <summary>
        /// A subclass that returns a non-empty id gets its own runtime register, written by
        /// SaveChild and read by LoadChild.
        /// </summary>
        protected virtual string GetChildSaveRegisterID()
        { return null; }
        protected virtual void SaveChild(ISaveRegisterController p_register)
        { }
        protected virtual void LoadChild(ILoadRegisterController p_register)
        { }
    }
    /// <summary>
    /// A class rather than a struct, so code holding a value from OrderSchemes changes the stored
    /// limit in place.
    /// </summary>
    public class ProductionLimit
    {
        public ProductionOrderLimitType LimitType;
        public int LimitAmount;
    }
}
