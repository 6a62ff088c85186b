/*
 * Enumerates settler action availability states, each with an explicit integer value.
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum SettlerActionState
    {
        Available = 0,
        Unavailable = 1,
        Taken = 2,
    }
}
