/*
 * Installs an InventoryObjectManager on this installer's container, passing it the max weight set
 * in the inspector.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class InventoryObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private float _maxWeight;

        public override void Install()
        {
            new InventoryObjectManager(Container, _maxWeight);
        }
    }
}
