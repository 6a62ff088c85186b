/*
 * Holds one item stack, its optional usable form, a debug text, and point totals for fuel, meds,
 * nutrition, hydration and clothing.
 */
using ElleLia.VF.Items.Data;
using JetBrains.Annotations;

namespace ElleLia.VF.Settlement.Logic
{
public class Consumption
{
    public ItemStack Stack;
    [CanBeNull] public UsableItem Usable;
    public string DebugText;

    public int FuelPoints;
    public int MedPoints;
    public int NutritionPoints;
    public int HydrationPoints;
    public int ClothingPoints;

}
}
