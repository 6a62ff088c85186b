/*
 * Picks a tool for a workplace from one item category, pooling stacks from the workplace's own
 * chest with stacks held by the scene's storages. The constructor resolves both sources once from
 * the workplace container. GetBestTool gathers the combined list through GetCategoryItems, filters
 * it by durability and sorts it so the highest tier comes first.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkplaceToolsController
    {
        private readonly IStorageSceneManager _storagesManager;
        /// <summary>
        /// Null when the workplace's construction implementer does not also implement
        /// IBuildingChestable; the workplace chest is then skipped as a source.
        /// </summary>
        private readonly IBuildingChestable _buildingChestable;

        public WorkplaceToolsController(IObjectContainer p_workplaceContainer)
        {
            _storagesManager = p_workplaceContainer.Scene.GetElement<IStorageSceneManager>();
            _buildingChestable = p_workplaceContainer.GetElement<Construction.Logic.IConstructionImplementer>() as IBuildingChestable;
        }

        /// <summary>
        /// Stacks below p_minDurability are dropped, the highest Tier wins among the rest, and ties
        /// go to the lowest durability. Example: two tier 2 tools at durability 5 and 30 with a
        /// minimum of 1 return the durability-5 one. Returns null when no stacks are found or none
        /// pass the filter.
        /// </summary>
        public ToolItem GetBestTool(ItemCategorySO p_itemCategory, float p_minDurability = 1.0f)
        {
            List<ItemStack> categoryItems = GetCategoryItems(p_itemCategory);
            if (categoryItems == null || categoryItems.Count <= 0)
            {
                return null;
            }

            categoryItems = categoryItems
                .Where(x => (x.Item as IDurableItem).Durability >= p_minDurability)
                .OrderByDescending(x => (x.Item as ToolItem).Tier)
                .ThenBy(x => (x.Item as IDurableItem).Durability)
                .ToList();

            if (categoryItems.Count <= 0)
            {
                return null;
            }

            return categoryItems[0].Item as ToolItem;
        }

        private List<ItemStack> GetCategoryItems(ItemCategorySO p_itemCategory)
        {
            var workplaceItems = GetCategoryItemsFromWorkplace(p_itemCategory);
            var storagesItems = GetCategoryItemsFromStorages(p_itemCategory);
            // Workplace stacks come before storage stacks, and a source that returns null is left
            // out, so this list is never null.
            List<ItemStack> items = new List<ItemStack>();

            if (workplaceItems != null)
            {
                items.AddRange(workplaceItems);
            }

            if (storagesItems != null)
            {
                items.AddRange(storagesItems);
            }

            return items;
        }

        private ItemStack[] GetCategoryItemsFromWorkplace(ItemCategorySO p_itemCategory)
        {
            if (_buildingChestable == null || _buildingChestable.Chest == null)
            {
                return null;
            }

            return _buildingChestable.Chest.Inventory.GetStacks(p_itemCategory);
        }

        private ItemStack[] GetCategoryItemsFromStorages(ItemCategorySO p_itemCategory)
        {
            return _storagesManager.GetStacks(p_itemCategory);
        }
    }
}
