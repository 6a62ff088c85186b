/*
 * Holds one equipment slot: a category fixed at construction plus the stack and scene object
 * placed in it, which only code in the same assembly can set; HasItem follows the stack alone.
 */
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    public class EquipmentSlot
    {
        public ItemCategorySO Category { get; }
        public ItemStack ItemStack { get; internal set; }
        public GameObject GO { get; internal set; }
        public bool HasItem => ItemStack != null;

        public EquipmentSlot(ItemCategorySO p_category)
        {
            Category = p_category;
        }
    }
}
