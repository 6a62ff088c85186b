/*
 * Enumerates the production order limit kinds; explicit values fix each kind's stored integer.
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum ProductionOrderLimitType
    {
        Amount = 0,
        Percentage = 1,
        Infinite = 2,
        NoProduction = 3,
    }
}
