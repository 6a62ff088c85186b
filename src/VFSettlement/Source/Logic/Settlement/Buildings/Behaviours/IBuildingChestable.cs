/*
 * Contract for buildings that own loot containers: one chest, a chest list, and an event that
 * passes both the building and the new chest.
 */
using System;
using System.Collections.Generic;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IBuildingChestable
    {
        ILootableObjectManager Chest { get; }
        List<ILootableObjectManager> Chests { get; }
        event Action<IBuildingChestable, ILootableObjectManager> OnChestInstantiated;
    }
}
