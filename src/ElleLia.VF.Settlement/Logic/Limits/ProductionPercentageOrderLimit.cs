/*
 * Decides whether a production order has reached its stock limit. It sums the order's first output
 * item held in the building's chest and in scene storage, plus the order's first large resource in
 * storage. It compares that sum with the share of living settlers given by the percentage. The
 * chest, storage and settler managers are looked up once in the constructor and reused by every
 * check. Save writes the scheme id, percentage, amount and building Guid, and CreateAndLoad reads
 * them back with the same keys to rebuild the limit.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class ProductionPercentageOrderLimit : ProductionOrderLimit
    {
        /// <summary>
        /// Fraction of the alive settler count that the combined stock must reach.
        /// </summary>
        private readonly float _percentage;
        private readonly int _amount;
        private readonly ProductionOrderSchemeSO _scheme;

        private IProductionBuildingManager _buildingManager;
        private IInventoryObjectManager _inventoryChestManager;
        private IStorageSceneManager _storageManager;
        private ISettlersSceneManager _settlersManager;

        public override string SaveRegisterID => "4e2adbf6-5911-45f0-937c-2049a1b06657";
        public override ProductionOrderLimitType LimitType => ProductionOrderLimitType.Percentage;
        public override int LimitAmount => _amount;

        public ProductionPercentageOrderLimit(IProductionBuildingManager p_productionBuildingManager,
                                              ProductionOrderSchemeSO p_scheme,
                                              float p_percentage,
                                              int p_amount)
        {
            _percentage = p_percentage;
            _scheme = p_scheme;
            _buildingManager = p_productionBuildingManager;
            _amount = p_amount;
            // The managers are fetched here once and cached, so the building's chest and scene
            // must already provide them when the limit is created.
            _inventoryChestManager = _buildingManager.Chest.Container.GetElement<IInventoryObjectManager>(true);
            _storageManager = _buildingManager.Container.Scene.GetElement<IStorageSceneManager>(true);
            _settlersManager = _buildingManager.Container.Scene.GetElement<ISettlersSceneManager>(true);
        }

        /// <summary>
        /// Passes when the total stock is at least the rounded-up settler share. For example, 7
        /// settlers at 0.5 require 4, so a stock of 3 fails and 4 passes.
        /// </summary>
        public override bool CheckLimit()
        {
            int ammount = GetAmountFromChest() + GetAmountFromStorage() + GetLargeAmountFromStorage();
            // CeilToInt rounds any fractional share up, so 3.5 needed settlers becomes a
            // requirement of 4.
            int requiredAmount = Mathf.CeilToInt(_settlersManager.AliveSettlers.Count * _percentage);
            return ammount >= requiredAmount;
        }

        private int GetLargeAmountFromStorage()
        {
            // When the outputs have no large resource, ?. passes a null type, and the storage
            // manager decides the count for that case.
            return _storageManager.GetLargeResource(_scheme.OutputResources.GetFirstLargeResource()?.Type);
        }

        private int GetAmountFromChest()
        {
            ItemReference firstItem = _scheme.OutputResources.GetFirstItem();
            // An order with no output item, or an item without a scheme, counts as zero chest
            // stock instead of throwing.
            if (firstItem == null || firstItem.ItemScheme == null)
                return 0;
            ItemStack[] chestStacks = _inventoryChestManager.GetStacks(firstItem.ItemScheme);
            if (chestStacks == null)
                return 0;
            return chestStacks.GetAmountFromStacks();
        }

        private int GetAmountFromStorage()
        {
            ItemReference firstItem = _scheme.OutputResources.GetFirstItem();
            if (firstItem == null || firstItem.ItemScheme == null)
                return 0;
            ItemStack[] storageStacks = _storageManager.GetStacks(firstItem.ItemScheme);
            if (storageStacks == null)
                return 0;
            return storageStacks.GetAmountFromStacks();
        }

        public override void Save(ISaveRegisterController p_register)
        {
            // Keys 0 to 3 must match the GetValue keys in CreateAndLoad. The building is stored by
            // its container Guid so that it can be resolved again on load.
            p_register.SetValue(0u, _scheme.ElementID, true);
            p_register.SetValue(1u, _percentage, true);
            p_register.SetValue(2u, _amount, true);
            p_register.SetValue(3u, _buildingManager.Container.Guid, true);
        }

        /// <summary>
        /// Returns null and logs an error when the Guid no longer leads to a production building or
        /// the id is not in the project databases.
        /// </summary>
        public static ProductionOrderLimit CreateAndLoad(ILoadRegisterController p_register,
                                                         ISceneContainer p_container)
        {
            UintID id = p_register.GetValue<UintID>(0, true);
            float percent = p_register.GetValue<float>(1, true);
            int ammount = p_register.GetValue<int>(2, true);
            Guid gameObjGuid = p_register.GetValue<Guid>(3, true);

            IObjectContainer container = p_container.GetElement<IGuidSceneManager>(true).ResolveGuid(gameObjGuid);
            // The container is null when the Guid does not resolve, and ?. turns that case into
            // the null check below.
            IProductionBuildingManager productionBuildingManager = container?.GetElement<IProductionBuildingManager>();
            if (productionBuildingManager == null)
            {
                Debug.LogError($"Object \"{container?.GameObject.name}\" doesnt contains production building manager");
                return null;
            }

            ProductionOrderSchemeSO order =
                p_container.Project.Databases.GetDatabaseElement<ProductionOrderSchemeSO>(id);
            if (order == null)
            {
                Debug.LogError($"There is no production order of id ({id.ToHex()})");
                return null;
            }

            return new ProductionPercentageOrderLimit(productionBuildingManager, order, percent, ammount);
        }
    }
}
