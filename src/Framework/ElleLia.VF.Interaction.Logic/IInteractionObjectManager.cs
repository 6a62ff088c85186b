/*
 * Minimal contract for any party that can start an interaction, exposing its object container.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractionObjectManager
    {
        IObjectContainer Container { get; }
    }
}
