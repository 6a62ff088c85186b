/*
 * Interface whose sole method, FinishInteraction, is called to end an interaction.
 */
namespace ElleLia.VF.Settlement.Logic
{
	public interface IPlateInteraction
	{
		void FinishInteraction();
	}
}
