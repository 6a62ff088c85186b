/*
 * Declares creation of a pouch object, empty or pre-filled with stacks, at the player's position
 * or the scene origin, returning the pouch's inventory.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Items.Inventory.Pouches.Logic
{
    public interface IPouchesSceneManager : ILogicManager<ISceneContainer>
    {
        IInventoryObjectManager CreatePouch(bool p_atPlayerPosition);
        IInventoryObjectManager CreatePouch(ItemStack[] p_stacks, bool p_atPlayerPosition);
    }
}
