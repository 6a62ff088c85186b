/*
 * Moves a stack between two inventories by checking the source, adding to the target and then
 * removing from the source, and raises OnMoveItem for each successful move.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class InventorySceneManager : LogicManager<ISceneContainer>, IInventorySceneManager
    {
        public event Action<IInventoryObjectManager, IInventoryObjectManager, ItemStack> OnMoveItem;

        public InventorySceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public bool MoveItem(IInventoryObjectManager p_from, IInventoryObjectManager p_to, ItemStack p_stack)
        {
            // Works on a copy of the stack. The target adds first, so a refused add leaves the
            // source untouched, and the source is reduced only afterwards, by the copy's item and
            // amount.
            ItemStack moved = new ItemStack(p_stack);
            if (!p_from.HasItem(moved) || !p_to.Add(moved)) return false;

            p_from.Remove(moved);
            OnMoveItem?.Invoke(p_from, p_to, moved);
            return true;
        }
    }
}
