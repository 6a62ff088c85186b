/*
 * Declares the scene-wide operation that moves a stack from one object's inventory to another's,
 * and the event that reports a completed move with source, target and stack.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public interface IInventorySceneManager : ILogicManager<ISceneContainer>
    {
        event Action<IInventoryObjectManager, IInventoryObjectManager, ItemStack> OnMoveItem;

        bool MoveItem(IInventoryObjectManager p_from, IInventoryObjectManager p_to, ItemStack p_stack);
    }
}
