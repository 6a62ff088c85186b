/*
 * Serialized half of a partial settlers consumption config. It holds building types, out-of-supply
 * notification texts and icons, and the time of day for consumption. For each supply it then holds
 * a usage amount, a 0 to 100 critical threshold and the items or effects that cover it. Fuel can
 * come from both large resources and regular items, medicine usage depends on sickness state, and
 * clothing has a durability usage. Every field is exposed through a read-only property. The three
 * small serializable types below pair items, large resources or sickness states with amounts.
 */
using System;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Save.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;
using Time = ElleLia.VF.DateTime.Data.Time;

namespace ElleLia.VF.Settlement.Data {
	[CreateAssetMenu(menuName = "Configs/Settlement/Settlers Consumption Scene Config")]
	public partial class SettlersConsumptionConfigSO {
		#region Fields

		[SerializeField]
		private ConstructionTypeSO _houseType;
		[SerializeField]
		private ConstructionTypeSO _storageType;
		[SerializeField]
		private LocalizedString _runOutOfFuel;
		[SerializeField]
		private Sprite _runOutOfFuelIcon;
		[SerializeField]
		private LocalizedString _runOutOfMeds;
		[SerializeField]
		private Sprite _runOutOfMedsIcon;
		[SerializeField]
		private LocalizedString _runOutOfFood;
		[SerializeField]
		private Sprite _runOutOfFoodIcon;
		[SerializeField]
		private LocalizedString _runOutOfWater;
		[SerializeField]
		private Sprite _runOutOfWaterIcon;
		[SerializeField]
		private LocalizedString _missingClothes;
		[SerializeField]
		private Sprite _missingClothesIcon;
		/// <summary>
		/// Time is the game's DateTime Time type through the alias in the usings, not
		/// UnityEngine.Time.
		/// </summary>
		[SerializeField]
		private Time _hourOfConsumption;
		
		[Space]
		[SerializeField]
		private LargeConsumptionItem[] _fuelLargeItems;
		[SerializeField]
		private ConsumptionItem[] _fuelItems;
		[SerializeField, Min(0)]
		private int _fuelUsage = 30;
		/// <summary>
		/// Each supply's critical threshold shares the same 0 to 100 inspector scale.
		/// </summary>
		[SerializeField, Range(0, 100)]
		private int _criticalFuelThreshold = 30;

		[SerializeField]
		private ItemTypeSO _foodType;
		[SerializeField]
		private EffectDefinitionSO _addNutritionEffectDefinition;
		[SerializeField]
		private EffectDefinitionSO _addHydrationEffectDefinition;
		[SerializeField]
		private ItemSchemeSO _waterskin;
		[SerializeField, Min(0)]
		private float _nutritionModifier;
		[SerializeField, Min(0)]
		private float _hydrationModifier;
		
		[SerializeField, Min(0)]
		private int _nutritionUsage = 20;
		[SerializeField, Range(0, 100)]
		private int _criticalNutritionThreshold = 30;
		[SerializeField, Min(0)]
		private int _hydrationUsage = 20;
		[SerializeField, Range(0, 100)]
		private int _criticalHydrationThreshold = 30;

		/// <summary>
		/// Starts as an empty array rather than null, so a new asset has no sickness entries until
		/// some are added.
		/// </summary>
		[SerializeField]
		private MedicamentsUsage[] _medicamentsUsage = Array.Empty<MedicamentsUsage>();
		[SerializeField]
		private ConsumptionItem[] _medItems;
		[SerializeField, Range(0, 100)]
		private int _criticalMedsThreshold = 30;

		[SerializeField]
		private ItemTypeSO _clothType;
		[SerializeField, Min(0)]
		private int _clothesDurabilityUsage = 20;
		[SerializeField, Range(0, 100)]
		private int _criticalClothesThreshold = 30;

		[SerializeField]
		private SaveContainerElementRefSO _saveRef;

		#endregion
		#region Properties
		#region Data

		public ConstructionTypeSO HouseType => _houseType;
		public ConstructionTypeSO StorageType => _storageType;
		public LocalizedString RunOutOfFuelNotification => _runOutOfFuel;
		public LocalizedString RunOutOfMedsNotification => _runOutOfMeds;
		public LocalizedString RunOutOfFoodNotification => _runOutOfFood;
		public LocalizedString RunOutOfWaterNotification => _runOutOfWater;
		public LocalizedString MissingClothesNotification => _missingClothes;
		public Sprite RunOutOfFuelIcon => _runOutOfFuelIcon;
		public Sprite RunOutOfMedsIcon => _runOutOfMedsIcon;
		public Sprite RunOutOfFoodIcon => _runOutOfFoodIcon;
		public Sprite RunOutOfWaterIcon => _runOutOfWaterIcon;
		public Sprite MissingClothesIcon => _missingClothesIcon;
		public Time HourOfConsumption => _hourOfConsumption;

		#endregion
		#region Consumption

		#region Fuel

		public int FuelUsage => _fuelUsage;
		public int CriticalFuelThreshold => _criticalFuelThreshold;

		public LargeConsumptionItem[] FuelLargeItems => _fuelLargeItems;
		public ConsumptionItem[] FuelItems => _fuelItems;

		#endregion
		#region Food

		public int NutritionUsage => _nutritionUsage;
		public int CriticalNutritionThreshold => _criticalNutritionThreshold;
		public int HydrationUsage => _hydrationUsage;
		public int CriticalHydrationThreshold => _criticalHydrationThreshold;

		public ItemTypeSO FoodType => _foodType;
		public EffectDefinitionSO AddNutritionEffectDefinition => _addNutritionEffectDefinition;
		public EffectDefinitionSO AddHydrationEffectDefinition => _addHydrationEffectDefinition;

		public ItemSchemeSO Waterskin => _waterskin;
		public float NutritionModifier => _nutritionModifier;
		public float HydrationModifier => _hydrationModifier;

		#endregion
		#region Medications

		public MedicamentsUsage[] MedicamentsUsage => _medicamentsUsage;
		public int CriticalMedsThreshold => _criticalMedsThreshold;
		public ConsumptionItem[] MedItems => _medItems;

		#endregion
		#region Equipment

		public int ClothesDurabilityUsage => _clothesDurabilityUsage;
		public int CriticalClothesThreshold => _criticalClothesThreshold;
		public ItemTypeSO ClothType => _clothType;

		#endregion

		#endregion

		public SaveContainerElementRefSO SaveRef => _saveRef;

		#endregion
	}

	/// <summary>
	/// Pairs a sickness state with a non-negative medicine usage amount.
	/// </summary>
	[Serializable]
	public class MedicamentsUsage {
		public SicknessState Sickness;
		[Min(0)]
		public int Usage;
	}

	/// <summary>
	/// Pairs a regular item scheme with its non-negative consumption points.
	/// </summary>
	[System.Serializable]
	public class ConsumptionItem {
		public ItemSchemeSO Item;
		[Min(0)]
		public int ConsumptionPoints;
	}

	/// <summary>
	/// Same pairing as ConsumptionItem, but keyed by a large resource type instead of an item
	/// scheme.
	/// </summary>
	[System.Serializable]
	public class LargeConsumptionItem {
		public LargeResourceTypeSO LargeItem;
		[Min(0)]
		public int ConsumptionPoints;
	}
}
