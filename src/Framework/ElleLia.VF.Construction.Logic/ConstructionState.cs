/*
 * Build state of a construction; it starts as Placed, the default value, and Build moves it to
 * Built.
 */
namespace ElleLia.VF.Construction.Logic
{
    public enum ConstructionState
    {
        Placed,
        Built
    }
}
