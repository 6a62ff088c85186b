/*
 * Mutable per-settler happiness state: current level data, a numeric value and a critical-days
 * counter.
 */
namespace ElleLia.VF.Settlement.Data {
	[System.Serializable]
	public class SettlerHappiness {
		#region Properties

		public HappinessLevelData HappinessLevel { get; set; }

		public int Value { get; set; }

		public int CriticalHappinessDaysPenalty { get; set; }

		#endregion
	}
}
