/*
 * Enumerates settler sickness levels, from Healthy (0) to VerySick (2).
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum SicknessState
    {
        Healthy = 0,
        Sick = 1,
        VerySick = 2,
    }
}
