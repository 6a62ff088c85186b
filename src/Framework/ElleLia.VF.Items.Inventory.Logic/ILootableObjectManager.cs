/*
 * Declares a lootable object, whose only exposed state is the inventory holding its loot.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public interface ILootableObjectManager : ILogicManager<IObjectContainer>
    {
        IInventoryObjectManager Inventory { get; }
    }
}
