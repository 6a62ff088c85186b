/*
 * Contract for gathering buildings that joins the base building with workplace, settlers,
 * efficiency, tools, save, large resources and goods storage roles. It adds an orders controller
 * and an extraction kind, and Config is typed as GatheringObjectConfigSO.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IGatheringBuildingManager : IBuildingObjectManager<GatheringObjectConfigSO>,
        IWorkplaceBuilingManager, IWorkplaceSettlersControllable, IWorkplaceEfficiencyControllable, 
        IWorkplaceToolsControllable, ISavableObjectManager, IBuildingLargeResourcesControllable, IBuildingGoodsStorageControllable
    {
        GatheringOrdersController OrdersController { get; }
        ExtractionBuildingType ExtractionType { get; }
    }
}
