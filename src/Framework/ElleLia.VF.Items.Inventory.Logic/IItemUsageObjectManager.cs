/*
 * Declares the two events an object raises when it starts using a usable item and when that use
 * finishes.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public interface IItemUsageObjectManager : ILogicManager<IObjectContainer>
    {
        event Action<UsableItem> OnUsingItem;
        event Action<UsableItem> OnUsedItem;
    }
}
