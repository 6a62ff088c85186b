/*
 * Result that allows deconstruction, also used when there is no implementer.
 */
namespace ElleLia.VF.Construction.Logic
{
    public class AvailableDeconstruction : IDeconstructAvailabilityResult
    {
        public bool IsAvailable => true;
    }
}
