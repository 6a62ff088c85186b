/*
 * Static helpers that look for items a character can reach. Each search checks the character's own
 * inventory first, then its workplace chest, then the scene's storages, and stops at the first
 * source with a match. Lookups are either by item category, returning stacks or the first stack's
 * item, or by item type. UseCategoryItemFromInventoryOrStorages builds on the category lookup and
 * consumes the item it finds.
 */
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public static class ItemsUtility
    {
        /// <summary>
        /// Takes p_durability from a durable item or uses a usable item, checked in that order, so
        /// an item that is both only loses durability. Other items are returned unchanged, and null
        /// comes back when nothing was found.
        /// </summary>
        public static Item UseCategoryItemFromInventoryOrStorages(IObjectContainer p_objectContainer, ItemCategorySO p_itemCategory, int p_durability = 1)
        {
            var a_item = GetCategoryItemFromInventoryOrStorages(p_objectContainer, p_itemCategory);
            if (a_item == null) return null;

            if (a_item is IDurableItem a_durableItem) a_durableItem.TakeDurability(p_durability);
            else if (a_item is UsableItem a_usableItem) a_usableItem.Use(p_objectContainer, false);

            return a_item;
        }

        public static Item GetCategoryItemFromInventoryOrStorages(IObjectContainer p_objectContainer, ItemCategorySO p_itemCategory)
        {
            var a_stacks = GetCategoryItemsFromInventoryOrStorages(p_objectContainer, p_itemCategory);
            if (a_stacks == null || a_stacks.Length == 0) return null;
            // Only the first stack's item is returned, taken from whichever source answered first.
            return a_stacks[0].Item;
        }

        /// <summary>
        /// Returns null, never an empty array, when no source holds the category.
        /// </summary>
        public static ItemStack[] GetCategoryItemsFromInventoryOrStorages(IObjectContainer p_objectContainer, ItemCategorySO p_itemCategory)
        {
            var a_inventoryManager = p_objectContainer.GetElement<IInventoryObjectManager>(true);
            var a_workplaceManager = p_objectContainer.GetElement<IWorkplaceAiManager>(true);
            var a_storagesManager = p_objectContainer.Scene.GetElement<IStorageSceneManager>(true);

            var a_stacks = a_inventoryManager.GetStacks(p_itemCategory);

            if (a_stacks == null || a_stacks.Length == 0)
                a_stacks = GetWorkplaceItemsOfCategory(a_workplaceManager.Workplace, p_itemCategory);

            if (a_stacks == null || a_stacks.Length == 0)
                a_stacks = a_storagesManager.GetStacks(p_itemCategory);

            if (a_stacks == null || a_stacks.Length == 0) return null;

            return a_stacks;
        }

        /// <summary>
        /// Returns the item of the first matching stack, or null when none of the three sources
        /// holds a TItem.
        /// </summary>
        public static Item GetItemOfTypeFromInventoryOrStorages<TItem>(IObjectContainer p_objectContainer) where TItem : Item
        {
            var a_inventoryManager = p_objectContainer.GetElement<IInventoryObjectManager>(true);
            var a_workplaceManager = p_objectContainer.GetElement<IWorkplaceAiManager>(true);
            var a_storagesManager = p_objectContainer.Scene.GetElement<IStorageSceneManager>(true);

            var a_stack = GetItemOfTypeFromInventory<TItem>(a_inventoryManager);
            if (a_stack == null) a_stack = GetItemOfTypeFromWorkplace<TItem>(a_workplaceManager.Workplace);
            if (a_stack == null) a_stack = GetItemOfTypeFromStorages<TItem>(a_storagesManager);

            return a_stack?.Item;
        }

        public static ItemStack GetItemOfTypeFromInventory<TItem>(IInventoryObjectManager p_inventoryManager) where TItem : Item
        {
            // Flattens the nested stack lookup and returns the first stack whose item is a TItem.
            // When several stacks match, dictionary enumeration order decides which one is
            // returned.
            return p_inventoryManager.ItemStacksLookup.Values.SelectMany(p_element => p_element.Values)
                .FirstOrDefault(p_stack => p_stack.Item is TItem);
        }

        public static ItemStack GetItemOfTypeFromWorkplace<TItem>(IWorkplaceBuilingManager p_workplaceManager) where TItem : Item
        {
            if (p_workplaceManager is not IBuildingChestable { Chest: not null } a_chestable) return null;
            return GetItemOfTypeFromInventory<TItem>(a_chestable.Chest.Inventory);
        }

        /// <summary>
        /// Storages with a null inventory are skipped, and the first storage holding a TItem wins.
        /// </summary>
        public static ItemStack GetItemOfTypeFromStorages<TItem>(IStorageSceneManager p_storagesManager) where TItem : Item
        {
            foreach (var KVP in p_storagesManager.StorageItemsLookup)
            {
                var capacity = KVP.Value;
                if (capacity.Inventory == null) continue;

                var a_stack = GetItemOfTypeFromInventory<TItem>(capacity.Inventory);
                if (a_stack != null) return a_stack;
            }

            return null;
        }

        /// <summary>
        /// A missing chest capability or a null chest gives null.
        /// </summary>
        private static ItemStack[] GetWorkplaceItemsOfCategory(IWorkplaceBuilingManager p_workplaceManager, ItemCategorySO p_itemCategory)
        {
            if (p_workplaceManager is not IBuildingChestable { Chest: not null } a_chestable) return null;
            return a_chestable.Chest.Inventory.GetStacks(p_itemCategory);
        }

    }
}
