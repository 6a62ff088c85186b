/*
 * Adds items to the chest of the gathering building found on the given construction container,
 * capping amounts at the chest's free space. The chest inventory is looked up lazily and cached
 * once found. While no gathering manager, chest or inventory is available, space reads as zero and
 * additions are dropped.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class GatheringItemsController
    {
        private readonly IObjectContainer _constructionContainer;
        private readonly ISceneContainer _sceneContainer;
        private IInventoryObjectManager _chestManager;

        internal IInventoryObjectManager ChestManager
        {
            get
            {
                // ??= only stores a non-null result, so a missing chest is looked up again on
                // every access instead of being cached as null.
                _chestManager ??= _constructionContainer.GetElement<IGatheringBuildingManager>(false)?.Chest?.Inventory;
                return _chestManager;
            }
        }

        public GatheringItemsController(IObjectContainer p_constructionContainer)
        {
            _constructionContainer = p_constructionContainer;
            _sceneContainer = _constructionContainer.Scene;
        }

        /// <summary>
        /// Returns the amount that did not fit, which is zero when everything was added.
        /// </summary>
        public int TryAddItem(ItemSchemeSO p_itemScheme, int p_amount)
        {
            int space = GetSpace(p_itemScheme);
            if (space >= p_amount)
            {
                AddItem(p_itemScheme, p_amount);
                return 0;
            }
            // Example: with space 3 and amount 5, three items are added and 2 is returned. With
            // space 7 and amount 5, the branch above adds all 5 and returns 0.
            AddItem(p_itemScheme, space);
            return p_amount - space;
        }

        public void AddItem(ItemSchemeSO p_itemScheme, int p_amount)
        {
            ItemStack itemStack = CreateItemStack(p_itemScheme, p_amount);
            // The bool from AddItemToChest is discarded, so a refused add is not reported to the
            // caller.
            AddItemToChest(itemStack);
        }

        private bool AddItemToChest(ItemStack p_itemStack)
        {
            if (ChestManager == null)
            {
                return false;
            }
            return ChestManager.Add(p_itemStack);
        }

        public int GetSpace(ItemSchemeSO p_itemScheme)
        {
            return ChestManager?.GetSpaceFor(p_itemScheme) ?? 0;
        }

        private ItemStack CreateItemStack(ItemSchemeSO p_itemScheme, int p_amount)
        {
            Item item = p_itemScheme.CreateEntityInstance(_sceneContainer, 0u, "", true);
            return new ItemStack(_sceneContainer, item, p_amount);
        }
    }
}
