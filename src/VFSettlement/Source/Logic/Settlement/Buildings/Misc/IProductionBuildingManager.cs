/*
 * Contract for production buildings that joins the base building with workplace, settlers,
 * efficiency, tools, save, large resources and goods storage roles. It adds production orders and
 * per-scheme limits.
 */
using System.Collections.Generic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IProductionBuildingManager : IBuildingObjectManager<ProductionObjectConfigSO>,
        IWorkplaceBuilingManager, IWorkplaceSettlersControllable, IWorkplaceEfficiencyControllable, 
        IWorkplaceToolsControllable, ISavableObjectManager, IBuildingLargeResourcesControllable, IBuildingGoodsStorageControllable
    {
        public ProductionOrdersController OrdersController { get; }

        /// <summary>
        /// Keyed by order scheme asset; because the view is read-only, callers cannot add or remove
        /// entries through this interface.
        /// </summary>
        IReadOnlyDictionary<ProductionOrderSchemeSO, ProductionLimit> OrderSchemes { get; }

        int GetAvailableItemAmount(ItemReference p_item);
    }
}
