/*
 * Mutable holder for a single SicknessState value, read and set directly.
 */
namespace ElleLia.VF.Settlement.Data
{
	public class SettlerSickness
	{
		public SicknessState State;
	}
}
