/*
 * Installs a LootableObjectManager on the container together with a new InventoryObjectManager,
 * built with the inspector max weight, which the lootable exposes as its Inventory.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class LootableObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private float _maxWeight;

        public override void Install()
        {
            new LootableObjectManager(Container, new InventoryObjectManager(Container, _maxWeight));
        }
    }
}
