/*
 * Holds tuning data for settler sickness and health: a base health change with a random modifier
 * range and a mitigator value, a curve of health penalty by settler count, negative and positive
 * thresholds, the interval between health changes, and a pair of modifiers for each need (house,
 * meds, fuel, nutrition, hydration, clothing). It also holds the icon and localized text for the
 * sick-people notification and a debug-log flag. The class only stores and exposes these values.
 * What they mean comes from the code that reads them.
 */
using UnityEngine;
using DateTime = ElleLia.VF.DateTime;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Settlement/Sickness Scene Config")]
	public class SicknessSceneConfigSO : ScriptableObject
	{
		/// <summary>
		/// Starts at -5 on a newly created asset; existing assets keep their serialized value.
		/// </summary>
		[SerializeField] private float _healthChangeBase = -5;
		public float HealthChangeBase => _healthChangeBase;

		[SerializeField] private Vector2 _healthRandomModifier;
		public Vector2 HealthRandomModifier => _healthRandomModifier;

		[SerializeField] private float _healthMitigatorValue;
		public float HealthMitigatorValue => _healthMitigatorValue;

		[SerializeField] private AnimationCurve _settlersCountHealthPenalty;
		public AnimationCurve SettlersCountHealthPenalty => _settlersCountHealthPenalty;

		[SerializeField] private float _negativeHealthChangeTreshold;
		public float NegativeHealthChangeTreshold => _negativeHealthChangeTreshold;

		[SerializeField] private float _positiveHealthChangeTreshold;
		public float PositiveHealthChangeTreshold => _positiveHealthChangeTreshold;

		[SerializeField] private DateTime.Data.TimeReference _healthChangeInterval;
		public DateTime.Data.TimeReference HealthChangeInterval => _healthChangeInterval;

		/// <summary>
		/// Each need keeps its two modifier values as the x and y of one Vector2.
		/// </summary>
		[SerializeField] private Vector2 _houseNeedModifiers;
		public Vector2 HouseNeedModifiers => _houseNeedModifiers;

		[SerializeField] private Vector2 _medsNeedModifiers;
		public Vector2 MedsNeedModifiers => _medsNeedModifiers;

		[SerializeField] private Vector2 _fuelNeedModifiers;
		public Vector2 FuelNeedModifiers => _fuelNeedModifiers;

		[SerializeField] private Vector2 _nutritionNeedModifiers;
		public Vector2 NutritionNeedModifiers => _nutritionNeedModifiers;

		[SerializeField] private Vector2 _hydrationNeedModifiers;
		public Vector2 HydrationNeedModifiers => _hydrationNeedModifiers;

		[SerializeField] private Vector2 _clothingNeedModifiers;
		public Vector2 ClothingNeedModifiers => _clothingNeedModifiers;

		[SerializeField] private Sprite _sickPeopleNotificationIcon;
		public Sprite SickPeopleNotificationIcon => _sickPeopleNotificationIcon;

		[SerializeField] private LocalizedString _sickPeopleNotification;
		public LocalizedString SickPeopleNotification => _sickPeopleNotification;

		/// <summary>
		/// Inspector toggle exposed for callers that choose to log sickness details.
		/// </summary>
		[SerializeField] private bool _debugLog;
		public bool DebugLog => _debugLog;
	}
}
