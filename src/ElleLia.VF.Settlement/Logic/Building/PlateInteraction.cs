/*
 * Plain interaction used by the extraction plate, adding nothing to the base interaction class.
 */
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
	internal class PlateInteraction : Interaction.Logic.Interaction
	{
		internal PlateInteraction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable) : base(p_instigator, p_interactable)
		{
		}
	}
}
