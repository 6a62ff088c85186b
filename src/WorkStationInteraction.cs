/*
 * Interaction subtype for work stations; it adds no behavior and passes instigator and
 * interactable straight to the base Interaction.
 */
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationInteraction : Interaction.Logic.Interaction
    {
        public WorkStationInteraction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable) : base(p_instigator, p_interactable)
        {
        }
    }
}
