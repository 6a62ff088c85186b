/*
 * Result that refuses deconstruction and carries a settable array of large resource strings.
 */
namespace ElleLia.VF.Construction.Logic
{
    public class UnavailableDeconstructionWithLargeResources : IDeconstructAvailabilityResult
    {
        public string[] LargeResources { get; set; }

        public bool IsAvailable => false;
    }
}
