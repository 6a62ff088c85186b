/*
 * Holds a settler's consumption record next to a separate homelessness day counter.
 */
using Sirenix.OdinInspector;

namespace ElleLia.VF.Settlement.Data {
	public class SettlerNeeds {
		#region Fields

		public SettlerConsumption Consumption;

		#endregion
		#region Properties

		public int HomelessnessDaysPenalty { get; set; }

		#endregion
	}
}
