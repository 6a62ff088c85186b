/*
 * Declares storage holding one resource type at a time, with queries for free space, single-unit
 * add and remove, and an update event.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.LargeResources.Data;

namespace ElleLia.VF.LargeResources.Logic
{
    public interface ILargeResourceStorageObjectManager : ILogicManager<IObjectContainer>
    {
        LargeResourceTypeSO CurrentType { get; }
        int CurrentAmount { get; }
        bool IsEmpty { get; }

        event Action OnInteractableUpdate;

        bool HasFreeSpace();
        int GetFreeSpace(LargeResourceTypeSO p_type);
        bool AddResource(LargeResourceTypeSO p_type);
        bool RemoveResource(LargeResourceTypeSO p_type);
    }
}
