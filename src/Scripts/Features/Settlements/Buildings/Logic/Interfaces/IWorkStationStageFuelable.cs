/*
 * Describes a work station stage that uses fuel, exposing its fuel controller and an AlwaysUseFuel
 * flag.
 */
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkStationStageFuelable : IWorkStationStageManager, IInteractableObjectManager
    {
        bool AlwaysUseFuel { get; }
        WorkStationFuelController FuelController { get; }
    }
}
