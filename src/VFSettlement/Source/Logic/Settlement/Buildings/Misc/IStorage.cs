/*
 * Contract for storage buildings that hold large resources beside their warehouse sites. Resources
 * are added, removed and checked per type, and a change event lets listeners react. Total space,
 * free space and current amount are each queried on their own, and a separate method reports
 * additional maximum weight.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.InteractionControls.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IStorage : IBuildingObjectManager<StorageObjectConfigSO>
    {
        System.Collections.Generic.IReadOnlyList<IWarehouseSite> WarehouseSites { get; }

        event Action OnLargeResourcesChanged;

        /// <summary>
        /// p_amount defaults to 1 here and in the matching remove and check methods, so a call
        /// without it handles one unit; the bool carries the outcome.
        /// </summary>
        bool AddLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);

        bool RemoveLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);

        bool HasLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);

        int GetLargeResourceFreeSpace(LargeResourceTypeSO p_largeResourceType);
        
        int GetLargeResourceSpace(LargeResourceTypeSO p_largeResourceType);

        int GetLargeResourceAmount(LargeResourceTypeSO p_largeResourceType);

        float GetStorageAdditionalMaxWeight();
    }
}
