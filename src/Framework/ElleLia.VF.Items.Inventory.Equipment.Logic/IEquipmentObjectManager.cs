/*
 * Declares an object's equipment contract: a read-only list of slots, finding the slot an item
 * belongs to, equipping and unequipping stacks, and events for both, where the unequip event also
 * carries the removed item.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    public interface IEquipmentObjectManager : ILogicManager<IObjectContainer>
    {
        IReadOnlyList<EquipmentSlot> Slots { get; }

        event Action<EquipmentSlot> OnEquipped;
        event Action<EquipmentSlot, Item> OnUnequipped;

        EquipmentSlot GetSlotForItem(Item p_item);
        bool Equip(ItemStack p_stack);
        bool UnEquip(ItemStack p_stack, bool p_silent, bool p_destroyObject);
    }
}
