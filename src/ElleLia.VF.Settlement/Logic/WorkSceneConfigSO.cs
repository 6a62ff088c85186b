/*
 * Holds tuning values for settlement work in an asset created from the Configs/Settlement menu. It
 * covers efficiency curves and base efficiency, localized tool notifications, and experience
 * values for husbandry, agriculture and warriors. The values are exposed as read-only properties.
 * The two modifier arrays are not exposed directly and are reached only through the lookup
 * methods, which return a per-construction or per-seed multiplier that falls back to 1.
 */
using System.Linq;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Logic
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Work Scene Config")]
    public class WorkSceneConfigSO : ScriptableObject
    {
        public AnimationCurve HappinessToEfficiency => _happinessToEfficiency;
        public AnimationCurve AttributeToEfficiency => _attributeToEfficiency;
        public float BaseWorkEfficiency => _baseWorkEfficiency;
        /// <summary>
        /// The localized text is resolved on every read of this property, not cached.
        /// </summary>
        public string LackOfToolsNotification => _lackOfToolsNotification.GetLocalizedString();
        /// <summary>
        /// The default of 60 comes from the serialized field, and its unit is not set by this
        /// class.
        /// </summary>
        public int NotificationDelay => _notificationDelay;
        public string MissingToolsText => _missingToolsText.GetLocalizedString();
        public float GatheringAttributeExpMultiplier => _gatheringAttributeExpMultiplier;
        public TimeReference HusbandryExpInterval => _husbandryExpInterval;
        public float HusbandryExpPerInterval => _husbandryExpPerInterval;
        public float AgricultureFertilizingExperience => _agricultureFertilizingExperience;
        public float AgriculturePloughingExperience => _agriculturePloughingExperience;
        public float AgricultureSowingExperience => _agricultureSowingExperience;
        public float AgricultureCollectingExperience => _agricultureCollectingExperience;
        public float AgricultureClearingExperience => _agricultureClearingExperience;
        public TimeReference WarriorsExperiencePeriod => _warriorsExperiencePeriod;
        public float WarriorsPowerAttributeExperience => _warriorsPowerAttributeExperience;
        public SettlerAttributeDefinitionSO WarriorsPowerAttribute => _warriorsPowerAttribute;
        public float WarriorsDefenceAttributeExperience => _warriorsDefenceAttributeExperience;
        public SettlerAttributeDefinitionSO WarriorsDefenceAttribute => _warriorsDefenceAttribute;
        public float WarriorsLoseDefenceAttributeExperience => _warriorsLoseDefenceAttributeExperience;
        public float WarriorsLosePowerAttributeExperience => _warriorsLosePowerAttributeExperience;
        public float WarriorsWinDefenceAttributeExperience => _warriorsWinDefenceAttributeExperience;
        public float WarriorsWinPowerAttributeExperience => _warriorsWinPowerAttributeExperience;

        [SerializeField] private AnimationCurve _happinessToEfficiency;
        [SerializeField] private AnimationCurve _attributeToEfficiency;
        [SerializeField] private float _baseWorkEfficiency;
        [SerializeField] private LocalizedString _lackOfToolsNotification;
        [SerializeField] private int _notificationDelay = 60;
        [SerializeField] private LocalizedString _missingToolsText;
        [SerializeField] private float _gatheringAttributeExpMultiplier;

        /// <summary>
        /// Space and Header only group the fields in the inspector and have no effect at runtime.
        /// </summary>
        [Space, Header("Husbandry"), Space]

        [SerializeField] private TimeReference _husbandryExpInterval;
        [SerializeField] private float _husbandryExpPerInterval;
        /// <summary>
        /// This array has no property of its own and is read only by GetExpMultiplierForHusbandry.
        /// </summary>
        [SerializeField] private HusbandryExpModifierData[] _husbandryExperienceModifiers;

        [Space, Header("Agriculture"), Space]

        [SerializeField] private float _agricultureFertilizingExperience;
        [SerializeField] private float _agriculturePloughingExperience;
        [SerializeField] private float _agricultureSowingExperience;
        [SerializeField] private float _agricultureCollectingExperience;
        [SerializeField] private float _agricultureClearingExperience;
        /// <summary>
        /// This array is read only by GetExpMultiplierForAgricultureSeed.
        /// </summary>
        [SerializeField] private AgricultureSeedExpModifierData[] _agricultureSeedExpModifiers;

        [Space, Header("Warriors"), Space]

        [SerializeField] private TimeReference _warriorsExperiencePeriod;
        [SerializeField] private float _warriorsPowerAttributeExperience;
        [SerializeField] private SettlerAttributeDefinitionSO _warriorsPowerAttribute;
        [SerializeField] private float _warriorsDefenceAttributeExperience;
        [SerializeField] private SettlerAttributeDefinitionSO _warriorsDefenceAttribute;
        [SerializeField] private float _warriorsLoseDefenceAttributeExperience;
        [SerializeField] private float _warriorsLosePowerAttributeExperience;
        [SerializeField] private float _warriorsWinDefenceAttributeExperience;
        [SerializeField] private float _warriorsWinPowerAttributeExperience;

        /// <summary>
        /// The construction's Blueprint is matched against the entries, and the first match wins,
        /// so later duplicates are ignored. With no match, the null from FirstOrDefault becomes 1.
        /// For example, with entries [A→1.5, A→2], blueprint A gives 1.5 and blueprint B gives 1.
        /// </summary>
        public float GetExpMultiplierForHusbandry(IConstruction p_construction)
        {
            return _husbandryExperienceModifiers
                .FirstOrDefault(data => data.Construction == p_construction.Blueprint)
                ?.ExpMultiplier ?? 1;
        }

        /// <summary>
        /// This works like the husbandry lookup but keys on the seed scheme. The first matching
        /// entry's multiplier is used, and an unlisted seed gives 1, which leaves experience
        /// unchanged.
        /// </summary>
        public float GetExpMultiplierForAgricultureSeed(ItemSchemeSO p_seedScheme)
        {
            return _agricultureSeedExpModifiers
                .FirstOrDefault(data => data.SeedScheme == p_seedScheme)
                ?.ExperienceMultiplier ?? 1;
        }

        /// <summary>
        /// This type is private and serializable so that its entries can be edited inside the
        /// asset's array without being visible outside the config.
        /// </summary>
        [System.Serializable]
        private class HusbandryExpModifierData
        {
            public ConstructionBlueprintSO Construction;
            public float ExpMultiplier;
        }

        [System.Serializable]
        private class AgricultureSeedExpModifierData
        {
            public ItemSchemeSO SeedScheme;
            public float ExperienceMultiplier;
        }
    }
}
