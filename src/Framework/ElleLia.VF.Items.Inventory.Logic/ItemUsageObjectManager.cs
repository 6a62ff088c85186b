/*
 * Relays the start and finish of item use as events. The methods that raise them are internal, so
 * only code in this assembly can trigger them, and nothing here checks that a finish follows a
 * start.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class ItemUsageObjectManager : LogicManager<IObjectContainer>, IItemUsageObjectManager
    {
        public event Action<UsableItem> OnUsingItem;
        public event Action<UsableItem> OnUsedItem;

        public ItemUsageObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }

        internal void StartUsing(UsableItem p_item) => OnUsingItem?.Invoke(p_item);

        internal void FinishUsing(UsableItem p_item) => OnUsedItem?.Invoke(p_item);
    }
}
