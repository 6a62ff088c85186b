/*
 * Holds the inspector-edited settings of the settlers consumption mechanic as a database asset. It
 * keeps the item and large-resource categories that count as fuel, meds and water, the meds usage,
 * the consumption interval, the building flag and the after-supply bonus lengths. Its fixed uint
 * IDs are the keys the consumption scene manager saves and loads its waterskin counter and need
 * toggles under. Its stat getters look up settler stats in the game's settler database each time
 * they are read.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Effects.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.LargeResources.Data;
using ElleLia.VF.LargeResources.Data.Storage;
using ElleLia.VF.Settlement.Factory.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
	/// <summary>
	/// Stores the settings of the settlers consumption mechanic
	/// </summary>
	public partial class SettlersConsumptionConfigSO : DatabaseElementSO
	{
		// Save key
		public readonly uint WaterskinAmountID = 0;
		/// <summary>
		/// Save and Load pair each persisted value with one of these numbers, so every key must
		/// stay distinct or two values would share one register slot.
		/// </summary>
		public readonly uint EnableNutritionNeedID = 1;
		public readonly uint EnableMedsNeedID = 2;
		public readonly uint EnableHydrationNeedID = 3;
		public readonly uint EnableFuelNeedID = 4;
		public readonly uint EnableClothingNeedID = 5;
		public readonly uint EnableHousingNeedID = 6;

		/// <summary>
		/// Required uses InfoMessageType.Warning here and on every field below, so an empty field
		/// is only flagged in the Odin inspector and does not block saving the asset.
		/// </summary>
		[Title("Config")]

		[Space]

		[Required(InfoMessageType = InfoMessageType.Warning)]
		[Tooltip("Multiplies Fuel, Meds and Hydration based on the time of the day: Morning > Noon > Evening > Night")]
		public AnimationCurve DayPassModifier;

		#region Items

		/// <summary>
		/// These category references default to null and must be assigned on the asset for its
		/// fuel, meds and water settings to refer to anything.
		/// </summary>
		[Title("Items Properties")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ItemCategory FuelItemCategory = null;

		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ItemCategory MedsItemCategory = null;

		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ItemCategory WaterType = null;

		#endregion

		#region LargeResources

		[Title("Large Items Properties")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public LargeResourcePartCategory FuelLargeResourcePartCategory = null;

		#endregion

		#region Consumption

		/// <summary>
		/// MedsUsage is a ushort, so the inspector accepts only whole values from 0 to 65535.
		/// </summary>
		[Title("Consumption Params")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ushort MedsUsage = 50;

		/// <summary>
		/// IntervalTime is an unsigned minute count; the tooltip attached to it describes the
		/// critical-need penalty rather than the interval value itself.
		/// </summary>
		[Title("Consumption Settings")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		[PropertyTooltip("A critical need grows. While a critical need exists the settler does get moral penalties, which can result in an outbreak. The longer the critical need exists, the more severe the penalties get. As soon as the critical need is fixed again, the penalties go away.")]
		public ulong IntervalTime = 1440;
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public bool WillDestroyBuildings = false;

		#endregion

		#region After Supply
		/// <summary>
		/// The tooltips build their text with nameof, so renaming a threshold or duration field
		/// keeps the text in step. Every duration defaults to 0.
		/// </summary>
		[Title("After Critical Supply")]
		[Tooltip($"After consumer gets enough resources to eliminate {nameof(CriticalFuelThreshold)}, he will get these bonuses for a {nameof(CriticalFuelDaysAfterBonusDuration)} days")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ushort CriticalFuelDaysAfterBonusDuration = 0;

		[Tooltip($"After consumer gets enough resources to eliminate {nameof(CriticalMedsThreshold)}, he will get these bonuses for a {nameof(CriticalMedsDaysAfterBonusDuration)} days")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ushort CriticalMedsDaysAfterBonusDuration = 0;

		[Tooltip($"After consumer gets enough resources to eliminate {nameof(CriticalNutritionThreshold)}, he will get these bonuses for a {nameof(CriticalNutritionDaysAfterBonusDuration)} days")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ushort CriticalNutritionDaysAfterBonusDuration = 0;

		[Tooltip($"After consumer gets enough resources to eliminate {nameof(CriticalHydrationThreshold)}, he will get these bonuses for a {nameof(CriticalHydrationDaysAfterBonusDuration)} days")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ushort CriticalHydrationDaysAfterBonusDuration = 0;

		[Tooltip($"After consumer gets enough resources to eliminate {nameof(CriticalClothesThreshold)}, he will get these bonuses for a {nameof(CriticalClothesDaysAfterBonusDuration)} days")]
		[Required(InfoMessageType = InfoMessageType.Warning)]
		public ushort CriticalClothesDaysAfterBonusDuration = 0;
		#endregion

		#region Getters

		/// <summary>
		/// Each getter goes through Game.Instance on every access, so it needs the game and its
		/// settler database to exist and returns whatever currently sits at that fixed index of
		/// SettlerStatsByST.
		/// </summary>
		public SettlerStat FuelStat => Game.Instance.SettlerDatabase.SettlerStatsByST[2];
		public SettlerStat MedsStat => Game.Instance.SettlerDatabase.SettlerStatsByST[3];
		public SettlerStat NutritionStat => Game.Instance.SettlerDatabase.SettlerStatsByST[0];
		public SettlerStat HydrationStat => Game.Instance.SettlerDatabase.SettlerStatsByST[1];
		public SettlerStat ClothesDurabilityStat => Game.Instance.SettlerDatabase.SettlerStatsByST[4];

		#endregion

		/// <summary>
		/// Returns null rather than an empty list when no problem is found, so callers must treat
		/// null as a passing result.
		/// </summary>
		public override List<ValidationResult> PerformValidation()
		{
			var results = new List<ValidationResult>();

			if (caption.IsEmpty)
				results.Add(new ValidationResult("The caption is empty"));

			return results.Count > 0 ? results : null;
		}
	}
}
