/*
 * Describes an interactable tax chest that reports how many coins can be taken.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ITaxChestObjectManager : IInteractableObjectManager
    {
        int CoinsToTake { get; }
    }
}
