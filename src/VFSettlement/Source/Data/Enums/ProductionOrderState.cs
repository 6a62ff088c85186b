/*
 * Enumerates production order states, each with an explicit integer value.
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum ProductionOrderState
    {
        RefillResources = 0,
        Started = 1,
        None = 2,
    }
}
