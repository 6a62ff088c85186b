/*
 * Result that always refuses deconstruction and carries no further detail.
 */
namespace ElleLia.VF.Construction.Logic
{
    public class UnavailableDeconstructionByGameProgress : IDeconstructAvailabilityResult
    {
        public bool IsAvailable => false;
    }
}
