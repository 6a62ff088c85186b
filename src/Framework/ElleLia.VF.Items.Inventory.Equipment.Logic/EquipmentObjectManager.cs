/*
 * Equipment slots with one slot per configured category. Equip replaces any occupant of the
 * matching slot, stores the stack and, for cloth with a prefab, spawns that prefab under the
 * container's GameObject. UnEquip finds a slot by item identity and clears it, optionally
 * destroying the object and raising OnUnequipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    public class EquipmentObjectManager : LogicManager<IObjectContainer>, IEquipmentObjectManager
    {
        private readonly List<EquipmentSlot> _slots;

        public IReadOnlyList<EquipmentSlot> Slots => _slots;

        public event Action<EquipmentSlot> OnEquipped;
        public event Action<EquipmentSlot, Item> OnUnequipped;

        public EquipmentObjectManager(IObjectContainer p_container, ItemCategorySO[] p_slotCategories) : base(p_container)
        {
            _slots = p_slotCategories.Select(x => new EquipmentSlot(x)).ToList();
        }

        public EquipmentSlot GetSlotForItem(Item p_item)
        {
            // If categories repeat, the first matching slot wins, so Equip never picks a later
            // duplicate slot.
            return p_item == null ? null : _slots.FirstOrDefault(x => x.Category == p_item.ItemCategory);
        }

        public bool Equip(ItemStack p_stack)
        {
            EquipmentSlot slot = GetSlotForItem(p_stack?.Item);
            if (slot == null) return false;
            // The previous occupant is unequipped silently and its object destroyed, so a
            // replacement raises only OnEquipped.
            if (slot.HasItem) UnEquip(slot.ItemStack, false, true);

            slot.ItemStack = p_stack;
            if (p_stack.Item is ClothItem cloth && cloth.EquippableData.Prefab != null)
            {
                slot.GO = UnityEngine.Object.Instantiate(cloth.EquippableData.Prefab, Container.GameObject.transform);
            }
            OnEquipped?.Invoke(slot);
            return true;
        }

        public bool UnEquip(ItemStack p_stack, bool p_silent, bool p_destroyObject)
        {
            // Matches on the Item reference rather than the stack, so another ItemStack sharing
            // that Item also unequips it.
            EquipmentSlot slot = _slots.FirstOrDefault(x => x.HasItem && x.ItemStack.Item == p_stack?.Item);
            if (slot == null) return false;

            Item item = slot.ItemStack.Item;
            slot.ItemStack = null;
            if (p_destroyObject && slot.GO != null) UnityEngine.Object.Destroy(slot.GO);
            // GO is cleared even when the object is kept, so the slot stops tracking it.
            slot.GO = null;
            if (!p_silent) OnUnequipped?.Invoke(slot, item);
            return true;
        }
    }
}
