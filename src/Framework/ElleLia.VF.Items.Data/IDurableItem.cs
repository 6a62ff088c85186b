/*
 * Contract for items whose durability can be read and reduced by a whole amount.
 */
namespace ElleLia.VF.Items.Data
{
    public interface IDurableItem
    {
        float Durability { get; }

        void TakeDurability(int p_amount);
    }
}
