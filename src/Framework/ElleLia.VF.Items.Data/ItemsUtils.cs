/*
 * Extension helpers. One sums the amounts of a stack array, counting a null array as 0. The other
 * checks an item's water flag and returns false for a null item.
 */
namespace ElleLia.VF.Items.Data
{
    public static class ItemsUtils
    {
        public static int GetAmountFromStacks(this ItemStack[] p_stacks)
        {
            int amount = 0;
            if (p_stacks == null) return amount;
            foreach (ItemStack stack in p_stacks)
            {
                amount += stack.Amount;
            }
            return amount;
        }

        public static bool IsWater(this Item p_item) => p_item != null && p_item.Scheme.Data.IsWater;
    }
}
