/*
 * Per-settler counters for critical supply days, plus one consumption factor per supply.
 */
namespace ElleLia.VF.Settlement.Data {
	[System.Serializable]
	public class SettlerConsumption {
		#region Properties

		public int CriticalFuelDaysPenalty;
		public int CriticalNutritionDaysPenalty;
		public int CriticalHydrationDaysPenalty;
		public int CriticalMedsDaysPenalty;
		public int CriticalClothingDaysPenalty;
		
		public float FuelConsumed = 1;
		public float NutritionConsumed = 1;
		public float HydrationConsumed = 1;
		public float MedsConsumed = 1;
		public float ClothingConsumed = 1;

		/// <summary>
		/// Product of the five factors: all at the default 1 give 1, fuel 0.5 with nutrition 0.8
		/// gives 0.4, and any factor at 0 makes it 0.
		/// </summary>
		public float TotalConsumption =>
				FuelConsumed * NutritionConsumed * HydrationConsumed * MedsConsumed * ClothingConsumed;

		#endregion
	}
}
