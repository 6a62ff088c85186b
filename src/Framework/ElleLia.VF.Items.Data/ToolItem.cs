/*
 * Durable tool item with a tier and a float durability. TakeDurability clamps at zero, so 3 minus
 * 5 leaves 0. Durability is saved and loaded under key 4, after ItemStack's keys 0 to 3.
 */
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    public class ToolItem : Item, IDurableItem
    {
        public int Tier { get; }
        public float Durability { get; private set; }

        public ToolItem(int p_tier, float p_durability)
        {
            Tier = p_tier;
            Durability = p_durability;
        }

        public void TakeDurability(int p_amount)
        {
            Durability = Mathf.Max(0f, Durability - p_amount);
        }

        protected internal override void SaveState(ISaveRegisterController p_register)
        {
            p_register.SetValue(4u, Durability);
        }

        protected internal override void LoadState(ILoadRegisterController p_register)
        {
            Durability = p_register.GetValue<float>(4u);
        }
    }
}
