/*
 * Interaction created by a building plate, adding the IPlateInteraction interface to the base
 * interaction with no extra behaviour.
 */
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
	public class BuildingPlateInteraction : Interaction.Logic.Interaction, IPlateInteraction
	{
		public BuildingPlateInteraction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable) : base(p_instigator, p_interactable)
		{
		}
	}
}
