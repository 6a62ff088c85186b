/*
 * Contract for the logic attached to a construction that decides whether deconstruction is allowed
 * and is told just before teardown.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Construction.Logic
{
    public interface IConstructionImplementer : ILogicManager<IObjectContainer>
    {
        IConstruction Construction { get; }

        IDeconstructAvailabilityResult GetDeconstructAvailability();

        void OnConstructionDeconstruct();
    }
}
