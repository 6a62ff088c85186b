/*
 * Decides when a production order has made enough output, and saves and restores that rule. The
 * base limit always reports itself reached and saves nothing. The infinite limit never reports
 * itself reached. The amount limit counts the scheme's first output item in the building chest and
 * in scene storage, adds the stored amount of the first large-resource output, and compares that
 * total with a target. It saves the scheme ID, the target and the building GUID in register slots
 * 0 to 2, and CreateAndLoad reads them back in that same order to rebuild the limit.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Settlement.Data;
using JetBrains.Annotations;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{ 
    /// <summary>
    /// Reached once the stock of this scheme's output, counted across the building chest and scene
    /// storage, meets the stored target.
    /// </summary>
    public class ProductionAmountOrderLimit : ProductionOrderLimit
    {
        [PublicAPI] 
        public override string SaveRegisterID => "00753d39-a975-4174-bdd3-4ba976ce313d";

        [PublicAPI]
        public override ProductionOrderLimitType LimitType => ProductionOrderLimitType.Amount;
        [PublicAPI]
        public override int LimitAmount => _amount;
        
        //##################################################################################################################
        
        private readonly ProductionOrderSchemeSO _scheme;
        /// <summary>
        /// Target quantity. It is fixed at construction and restored from slot 1 on load.
        /// </summary>
        private readonly int _amount;
        private IProductionBuildingManager _buildingManager;
        private IInventoryObjectManager _inventoryChestManager;
        private IStorageSceneManager _storageManager;

        //##################################################################################################################
        public ProductionAmountOrderLimit(IProductionBuildingManager p_productionBuildingManager, ProductionOrderSchemeSO p_scheme, int p_amount)
        {
            _buildingManager = p_productionBuildingManager;
            _scheme = p_scheme;
            _amount = p_amount;
            // Both managers are resolved once here, so a limit built before its building's chest
            // or scene storage exists will not pick them up later.
            _inventoryChestManager = _buildingManager.Chest.Container.GetElement<IInventoryObjectManager>(true);
            _storageManager = _buildingManager.Container.Scene.GetElement<IStorageSceneManager>(true);
        }

        [PublicAPI]
        public override bool CheckLimit()
        {
           // Example: 3 items in the chest, 5 in storage, no large resource and a target of 8 give
           // 3 + 5 + 0 = 8 ≥ 8, so the limit counts as reached.
           return GetItemAmountFromChest() + GetItemAmountFromStorage() + GetLargeAmountFromStorage() >= _amount;
        }

        private int GetLargeAmountFromStorage()
        {
            // Only the first large-resource output is counted. A scheme without one passes a null
            // type through the null-conditional.
            return _storageManager.GetLargeResource(_scheme.OutputResources.GetFirstLargeResource()?.Type);
        }

        private int GetItemAmountFromChest()
        {
            // Only the first item output is counted, and any further item outputs of the scheme
            // are ignored. A scheme with no item output adds 0.
            var itemReference = _scheme.OutputResources.GetFirstItem();
            if (itemReference == null)
                return 0;
            var itemStacks = _inventoryChestManager.GetStacks(itemReference.ItemScheme);
            if (itemStacks == null)
                return 0;
            return ItemsUtils.GetAmountFromStacks(itemStacks);
        }

        private int GetItemAmountFromStorage()
        {
            var itemReference = _scheme.OutputResources.GetFirstItem();
            if (itemReference == null)
                return 0;
            // Same count as the chest lookup, but taken from scene-wide storage instead of the
            // building chest.
            var itemStacks = _storageManager.GetStacks(itemReference.ItemScheme);
            if (itemStacks == null)
                return 0;
            return ItemsUtils.GetAmountFromStacks(itemStacks);
        }

        public override void Save(ISaveRegisterController p_register)
        {
            // The slot order must match CreateAndLoad: 0 is the scheme ID, 1 is the amount and 2
            // is the building GUID.
            p_register.SetValue(0, _scheme.ElementID);
            p_register.SetValue(1, _amount);
            p_register.SetValue(2, _buildingManager.Container.Guid);
        }

        public static ProductionOrderLimit CreateAndLoad(ILoadRegisterController p_register, ISceneContainer p_container)
        {
            var productionOrderID = p_register.GetValue<UintID>(0);
            var amount = p_register.GetValue<int>(1);
            var buildingGuid = p_register.GetValue<System.Guid>(2);
            var guidSceneManager = p_container.GetElement<IGuidSceneManager>(true);
            var buildingContainer = guidSceneManager.ResolveGuid(buildingGuid);
            // An unresolved GUID leaves the container null, which gives a null manager and the
            // error path below.
            var productionBuildingManager = buildingContainer?.GetElement<IProductionBuildingManager>(false);
            if (productionBuildingManager == null)
            {
                Debug.LogError($"Object \"{buildingContainer?.GameObject.name}\" doesnt contains production building manager");
                return null;
            }
            // Looks up the scheme by its saved ID. A missing entry logs the ID in hex and yields
            // no limit.
            var orderScheme = p_container.Project.Databases.GetDatabaseElement<ProductionOrderSchemeSO>(productionOrderID, false);
            if (orderScheme == null)
            {
                Debug.LogError($"There is no production order of id ({productionOrderID.ToHex()})");
                return null;
            }
            return new ProductionAmountOrderLimit(productionBuildingManager, orderScheme, amount);
        }
    }
    
    /// <summary>
    /// Lets an order repeat without end, because its limit never reports itself reached.
    /// </summary>
    public class ProductionInfiniteOrderLimit : ProductionOrderLimit
     {
         [PublicAPI]
         public override ProductionOrderLimitType LimitType => ProductionOrderLimitType.Infinite;
 
         [PublicAPI]
         public override bool CheckLimit()
         {
             return false;
         }
     }
    
    /// <summary>
    /// Default limit. It reports itself reached at once, has no amount and writes nothing on save.
    /// </summary>
    public class ProductionOrderLimit
    {
        [PublicAPI]
        public virtual ProductionOrderLimitType LimitType { get; }
        [PublicAPI]
        public virtual int LimitAmount { get; }
        
        [PublicAPI]
        public virtual string SaveRegisterID { get; }
        
        //------------------------------------------------------------------------------------------------------------------
        [PublicAPI]
        public virtual bool CheckLimit() {return true;}
        /// <summary>
        /// Hook with no body here. Overriding limits may react to an order finishing.
        /// </summary>
        [PublicAPI]
        public virtual void Complete() {}

        //##################################################################################################################
        
        //SAVE AND LOAD

        public virtual void Save(ISaveRegisterController p_register)
        {
            
        }
        //##################################################################################################################
    }
}
