/*
 * Installs an EquipmentObjectManager on this container with one slot per category listed in the
 * inspector, in list order.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    public class EquipmentObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private ItemCategorySO[] _slots = new ItemCategorySO[0];

        public override void Install()
        {
            new EquipmentObjectManager(Container, _slots);
        }
    }
}
