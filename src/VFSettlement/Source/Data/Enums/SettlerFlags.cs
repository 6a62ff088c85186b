/*
 * Bit flags set per settler; each value is a power of two, so flags combine with OR, e.g.
 * IGNORE_NEEDS | IGNORE_SICKNESS gives 20.
 */
namespace ElleLia.VF.Settlement.Data
{
    [System.Flags]
    public enum SettlerFlags
    {
        IGNORE_WORKPLACE_AUTOSELECT = 1,
        IGNORE_HAPPINESS = 2,
        IGNORE_NEEDS = 4,
        IGNORE_HOUSING = 8,
        IGNORE_SICKNESS = 16,
        IGNORE_EMPLOYMENT = 32,
        EXLUDE_FROM_SETTLEMENT = 64,
    }
}
