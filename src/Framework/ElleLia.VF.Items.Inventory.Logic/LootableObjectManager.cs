/*
 * Gives a lootable object access to the inventory supplied at construction, and adds no behaviour
 * beyond exposing it.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class LootableObjectManager : LogicManager<IObjectContainer>, ILootableObjectManager
    {
        public IInventoryObjectManager Inventory { get; }

        public LootableObjectManager(IObjectContainer p_container, IInventoryObjectManager p_inventory) : base(p_container)
        {
            Inventory = p_inventory;
        }
    }
}
