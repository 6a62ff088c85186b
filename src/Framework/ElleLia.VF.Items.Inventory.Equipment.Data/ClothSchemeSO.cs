/*
 * Item scheme for clothing. Every ClothItem it creates references this asset's single
 * EquippableData instance and starts at durability 100 unless that value is edited.
 */
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Cloth Scheme")]
    public class ClothSchemeSO : ItemSchemeSO
    {
        [SerializeField] private EquippableData _equippableData = new EquippableData();
        [SerializeField] private ushort _durability = 100;

        protected override Item CreateItem() => new ClothItem(_equippableData, _durability);
    }
}
