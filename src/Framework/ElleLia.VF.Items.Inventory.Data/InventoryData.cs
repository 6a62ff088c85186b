/*
 * Inventory limits made of a fixed maximum weight and an optional category whitelist.
 */
using System;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Data
{
    public class InventoryData
    {
        private bool _isRestricted;
        private ItemCategorySO[] _allowedCategories = Array.Empty<ItemCategorySO>();

        public float MaxWeight { get; }

        public InventoryData(float p_maxWeight)
        {
            MaxWeight = p_maxWeight;
        }

        public void SetRestrictedCategories(bool p_isRestricted, ItemCategorySO[] p_allowedCategories)
        {
            _isRestricted = p_isRestricted;
            _allowedCategories = p_allowedCategories ?? Array.Empty<ItemCategorySO>();
        }

        public bool IsAllowed(ItemCategorySO p_category)
        {
            // Unrestricted inventories allow every category, while restricted ones allow only
            // listed categories. A null list was stored as empty, so a restricted inventory with
            // no list allows nothing.
            return !_isRestricted || Array.IndexOf(_allowedCategories, p_category) >= 0;
        }
    }
}
