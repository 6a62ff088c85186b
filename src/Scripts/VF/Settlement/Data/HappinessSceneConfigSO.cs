/*
 * Inspector-tuned happiness settings for the settlement: default settler happiness, level data, a
 * day limit, warning icons and texts, housing and profession amounts, modifier ranges for each
 * supplied need, and sickness data. Most values are only exposed through read-only properties.
 * Protection and faith are the exceptions: each has a curve from settler count to a required
 * amount. GetProtectionModifier or GetFaithModifier turns the surplus or shortfall against that
 * requirement into a clamped integer modifier, and the debug fields feed those same methods with
 * fixed inputs.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Construction.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data {
	[CreateAssetMenu(menuName = "Configs/Settlement/Happiness Scene Config")]
	public class HappinessSceneConfigSO : ScriptableObject {
		#region Fields

		[SerializeField]
		private IntSO _settlementHappiness;
		[SerializeField, Range(0, 100)]
		private int _defaultSettlerHappiness = 50;
		[SerializeField]
		private HappinessLevelData[] _happinessLevels = Array.Empty<HappinessLevelData>();
		[SerializeField]
		private AnimationCurve _settlersAmountToHappinessPenalty;
		[SerializeField, Min(1)]
		private int _criticalHappinessDaysToLeave = 3;
		[SerializeField]
		private Sprite _settlersAreHomelessIcon;
		[SerializeField]
		private Sprite _settlersAreCriticallyUnhappyIcon;
		[SerializeField]
		private LocalizedString _settlersAreHomelessText;
		[SerializeField]
		private LocalizedString _settlersAreCriticallyUnhappy;

		[SerializeField]
		private ConstructionBlueprintSO _smallHouse;
		[SerializeField]
		private ConstructionBlueprintSO _mediumHouse;
		[SerializeField, Range(0f, -100f)]
		private sbyte _housingUnmet = -10;
		/// <summary>
		/// Stored as sbyte, which holds -128 to 127; the Range attribute keeps the inspector value
		/// within 0 to 100.
		/// </summary>
		[SerializeField, Range(0, 100)]
		private sbyte _smallHouseMet = 5;
		[SerializeField, Range(0, 100)]
		private sbyte _mediumHouseMet = 8;

		[SerializeField]
		private Vector2 _nutritionHappinessModifierRange = new Vector2(-20, 5);

		[SerializeField]
		private Vector2 _hydrationHappinessModifierRange = new Vector2(-20, 5);

		[SerializeField]
		private Vector2 _fuelHappinessModifierRange = new Vector2(-10, 5);

		[SerializeField]
		private Vector2 _medsHappinessModifierRange = new Vector2(-20, 5);

		[SerializeField]
		private Vector2 _clothesHappinessModifierRange = new Vector2(-20, 5);

		[SerializeField]
		private SicknessStateHappinessData[] _sicknessHappinessDatas = Array.Empty<SicknessStateHappinessData>();

		[SerializeField, Range(0, -100)]
		private sbyte _professionUnmet = -5;

		[SerializeField, Range(0, 100)]
		private sbyte _professionMet = 10;

		[SerializeField]
		[TooltipAttribute("Evaluation from Settlers Amount Range In Power Points and Defence Points Required to achive 0 modifier")]
		private AnimationCurve _settlersAmountToProtectionRequired;
		[SerializeField, Min(0)]
		private int _debugSettlersAmountProtection;
		[SerializeField, Range(0, 1000)]
		private int _debugProtectionTotal;
		/// <summary>
		/// Multiplies the protection surplus or shortfall before clamping; Min(0) keeps a shortfall
		/// from turning into a bonus.
		/// </summary>
		[SerializeField, Min(0)]
		private float _protectionHappinessModifier = 2f;
		/// <summary>
		/// GetProtectionModifier uses x as the lower and y as the upper clamp bound.
		/// </summary>
		[SerializeField]
		private Vector2 _protectionHappinessModifierRange = new Vector2(-20, 5);
	
		[SerializeField]
		[TooltipAttribute("Evaluation from Settlers Amount Range In Faith Required to achive 0 modifier")]
		private AnimationCurve _settlersAmountToFaithRequired;
		[SerializeField, Min(0)]
		private int _debugSettlersAmountFaith;
		[SerializeField, Range(0, 100)]
		private int _debugFaithTotal;
		[SerializeField, Min(0)]
		private float _faithHappinessModifier = 2f;
		/// <summary>
		/// GetFaithModifier uses x as the lower and y as the upper clamp bound.
		/// </summary>
		[SerializeField]
		private Vector2 _faithHappinessModifierRange = new Vector2(-20, 5);

		#endregion
		#region Properties

		public IntSO SettlementHappiness => _settlementHappiness;
		public int DefaultSettlerHappiness => _defaultSettlerHappiness;
		public HappinessLevelData[] HappinessLevels => _happinessLevels;
		public AnimationCurve SettlersAmountToHappinessPenalty => _settlersAmountToHappinessPenalty;
		public int CriticalHappinessDaysToLeave => _criticalHappinessDaysToLeave;
		public Sprite SettlersAreHomelessIcon => _settlersAreHomelessIcon;
		public Sprite SettlersAreCriticallyUnhappyIcon => _settlersAreCriticallyUnhappyIcon;
		public LocalizedString SettlersAreHomelessText => _settlersAreHomelessText;
		public LocalizedString SettlersAreCriticallyUnhappy => _settlersAreCriticallyUnhappy;
		public ConstructionBlueprintSO SmallHouse => _smallHouse;
		public ConstructionBlueprintSO MediumHouse => _mediumHouse;
		public sbyte HousingUnmet => _housingUnmet;
		public sbyte SmallHouseMet => _smallHouseMet;
		public sbyte MediumHouseMet => _mediumHouseMet;
			
		public Vector2 NutritionHappinessModifierRange => _nutritionHappinessModifierRange;
		public Vector2 HydrationHappinessModifierRange => _hydrationHappinessModifierRange;
		public Vector2 FuelHappinessModifierRange => _fuelHappinessModifierRange;
		public Vector2 MedsHappinessModifierRange => _medsHappinessModifierRange;
		public Vector2 ClothesHappinessModifierRange => _clothesHappinessModifierRange;
		public SicknessStateHappinessData[] SicknessHappinessDatas => _sicknessHappinessDatas;
		public sbyte ProfessionUnmet => _professionUnmet;
		public sbyte ProfessionMet => _professionMet;
		
		/// <summary>
		/// Recomputed on each read from the two protection debug fields.
		/// </summary>
		private int _debugOutputProtectionHappiness => GetProtectionModifier(_debugSettlersAmountProtection, _debugProtectionTotal);
	
		/// <summary>
		/// Reads the required protection from the curve at the given settler count, subtracts it
		/// from the points, scales by the multiplier, clamps to the range and rounds. Example with
		/// required 10, multiplier 2 and range (-20, 5): 12 points give (12 - 10) * 2 = 4; 20
		/// points give 20, clamped to 5; 0 points give -20, which stays at -20.
		/// </summary>
		public int GetProtectionModifier(int p_settlersAmount, int p_protectionPoints) {
			var _psRequired = _settlersAmountToProtectionRequired.Evaluate(p_settlersAmount);
			// Below the first key's time the requirement is 0 rather than whatever the curve
			// evaluates to there, so every point counts as surplus; the curve needs at least one
			// key for keys[0] to exist.
			if (p_settlersAmount < _settlersAmountToProtectionRequired.keys[0].time) _psRequired = 0;
			// Mathf.RoundToInt sends exact halves to the even integer, so 2.5 becomes 2 and 3.5
			// becomes 4.
			return Mathf.RoundToInt(Mathf.Clamp((p_protectionPoints - _psRequired) * _protectionHappinessModifier, _protectionHappinessModifierRange.x, _protectionHappinessModifierRange.y));
		}
		
		private int _debugOutputFaithHappiness => GetFaithModifier(_debugSettlersAmountFaith, _debugFaithTotal);

		/// <summary>
		/// Same steps as GetProtectionModifier with the faith curve, multiplier and range: required
		/// 10, multiplier 2 and 8 faith give (8 - 10) * 2 = -4 before clamping to (-20, 5).
		/// </summary>
		public int GetFaithModifier(int p_settlersAmount, int p_totalFaith) {
			var _psRequired = _settlersAmountToFaithRequired.Evaluate(p_settlersAmount);
			if (p_settlersAmount < _settlersAmountToFaithRequired.keys[0].time) _psRequired = 0;
			return Mathf.RoundToInt(Mathf.Clamp((p_totalFaith - _psRequired) * _faithHappinessModifier, _faithHappinessModifierRange.x, _faithHappinessModifierRange.y));
		}

		#endregion
	}
}
