/*
 * Enumerates the settler action execution types, Time and Cycles, valued 0 and 1.
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum SettlerActionExecutionType
    {
        Time = 0,
        Cycles = 1,
    }
}
