/*
 * Bit flags for workstation stages; DisableTick | IgnoreUserLogic gives 3.
 */
namespace ElleLia.VF.Settlement.Data
{
    [System.Flags]
    public enum WorkStationStageFlags
    {
        DisableTick = 1,
        IgnoreUserLogic = 2,
    }
}
