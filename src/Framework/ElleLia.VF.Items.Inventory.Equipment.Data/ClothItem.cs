/*
 * Equippable clothing item carrying the scheme's equip data and a ushort durability. Durability is
 * widened to int for saving under key 4 and cast back to ushort on load.
 */
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    public class ClothItem : Item
    {
        public EquippableData EquippableData { get; }
        public ushort Durability { get; set; }

        public ClothItem(EquippableData p_equippableData, ushort p_durability)
        {
            EquippableData = p_equippableData;
            Durability = p_durability;
        }

        protected internal override void SaveState(ISaveRegisterController p_register)
        {
            p_register.SetValue(4u, (int)Durability);
        }

        protected internal override void LoadState(ILoadRegisterController p_register)
        {
            Durability = (ushort)p_register.GetValue<int>(4u);
        }
    }
}
