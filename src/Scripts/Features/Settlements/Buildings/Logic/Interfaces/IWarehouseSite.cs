/*
 * Describes a warehouse site that holds large resources on racks. Callers can add, remove and
 * check amounts of each resource type, and read the free and total space for that type. The site
 * is initialized as an element and managed through an object container. Listeners subscribe to
 * OnLargeResourcesChanged to react to stock changes.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.LargeResources.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWarehouseSite : ILogicManager<IObjectContainer>, IInitializeElement
    {
        WarehouseSiteType Type { get; }

        IReadOnlyList<ILargeResourceStorageObjectManager> Racks { get; }

        event Action OnLargeResourcesChanged;

        /// <summary>
        /// Amount parameters default to one unit, and add, remove and has each report their outcome
        /// as a bool.
        /// </summary>
        bool AddLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);
        bool RemoveLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);
        bool HasLargeResource(LargeResourceTypeSO p_largeResourceType, int p_amount = 1);
        int GetLargeResourceAmount(LargeResourceTypeSO p_largeResourceType);
        int GetLargeResourceFreeSpace(LargeResourceTypeSO p_largeResourceType);
        int GetLargeResourceSpace(LargeResourceTypeSO p_largeResourceType);
    }
}
