/*
 * Enumerates five settler action kinds, numbered zero through four.
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum SettlerActionType
    {
        Idle = 0,
        Conversation = 1,
        Workplace = 2,
        Chest = 3,
        Rest = 4,
    }
}
