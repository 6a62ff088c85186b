/*
 * Moves resource items out of chests by handing the shared resource-moving routine the chest
 * inventory's stack lookup and removal functions.
 */
using System.Collections.Generic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public partial class ProductionOrdersController
    {
        private void MoveResourcesItemsFromChest(IInventoryObjectManager p_inventoryManager, List<ItemReference> p_itemsReferences)
        {
            MoveResourcesItems(p_inventoryManager, p_itemsReferences, ChestInventoryManager.GetStack, ChestInventoryManager.Remove);
        }
    }
}
