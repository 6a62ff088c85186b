/*
 * The two time states that can be switched between: Normal and Halt.
 */
namespace ElleLia.Core.Time.Data
{
    public enum TimeMode
    {
        Normal,
        Halt
    }
}
