/*
 * Outcome of a deconstruction check; some implementations carry extra detail.
 */
namespace ElleLia.VF.Construction.Logic
{
    public interface IDeconstructAvailabilityResult
    {
        bool IsAvailable { get; }
    }
}
