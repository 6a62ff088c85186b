/*
 * Item with a usage counter that starts at, and refills to, the maximum given at construction.
 * Each Use subtracts one, bracketed by the user's ItemUsageObjectManager start and finish calls
 * when one exists. At zero the counter refills, and one unit can be removed from the inventory.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Items.Data
{
    public class UsableItem : Item
    {
        private readonly float _maxUsageValue;

        public float UsageValue { get; set; }

        public UsableItem(float p_usageValue)
        {
            _maxUsageValue = p_usageValue;
            UsageValue = p_usageValue;
        }

        public void Use(IObjectContainer p_user, bool p_removeFromInventory)
        {
            ItemUsageObjectManager usageManager = p_user.GetElement<ItemUsageObjectManager>();
            usageManager?.StartUsing(this);

            UsageValue -= 1f;
            if (UsageValue <= 0f)
            {
                // Refilling happens before removal, so a usage value of 3 gives three uses per
                // unit: 3 goes to 2, then 1, then 0. At 0 it refills to 3 and one unit is removed.
                UsageValue = _maxUsageValue;
                if (p_removeFromInventory)
                {
                    p_user.GetElement<IInventoryObjectManager>()?.Remove(this, 1);
                }
            }

            usageManager?.FinishUsing(this);
        }

        protected internal override void SaveState(ISaveRegisterController p_register)
        {
            p_register.SetValue(4u, UsageValue);
        }

        protected internal override void LoadState(ILoadRegisterController p_register)
        {
            UsageValue = p_register.GetValue<float>(4u);
        }
    }
}
