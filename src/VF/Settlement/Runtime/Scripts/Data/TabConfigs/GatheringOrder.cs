/*
 * Serializable gathering order: the loot items and large resources it yields, its work-point cost,
 * its tier, and an optional tool requirement with durability wear. The display getters prefer an
 * explicitly set icon or name. Otherwise they fall back to the first loot entry whose scheme is
 * set, then to the first large resource. Weight and value use the same loot-then-resource order,
 * while description comes from loot alone.
 */
using System;
using ElleLia.VF.Items.Data;
using ElleLia.VF.LargeResources.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
    [Serializable]
    public class GatheringOrder
    {
        /// <summary>
        /// Hidden from the inspector but still serialized. Nothing in this class assigns it.
        /// </summary>
        [SerializeField, HideInInspector] private string _guid;
        [SerializeField] private Sprite _icon;
        [SerializeField] private LocalizedString _name;
        [SerializeField] private ItemReference[] _loot;
        [SerializeField] private LargeResourceReference[] _largeResources;
        /// <summary>
        /// The inspector keeps work points at 1 or more, and the Range attribute below limits tier
        /// to 1 through 3 in the same way.
        /// </summary>
        [SerializeField, Min(1)] private int _workPoints = 1;
        [SerializeField, Range(1, 3)] private int _tier = 1;
        [SerializeField] private ItemCategorySO _requiredToolCategory;
        [SerializeField] private int _toolDurabilityReduction = 1;

        public string Guid => _guid;

        public ItemReference[] Loot => _loot;

        public LargeResourceReference[] LargeResources => _largeResources;
        public int WorkPoints => _workPoints;
        public int Tier => _tier;
        public ItemCategorySO RequiredToolCategory => _requiredToolCategory;
        public int ToolDurabilityReduction => _toolDurabilityReduction;
        /// <summary>
        /// True only when a tool category is assigned.
        /// </summary>
        public bool HasRequiredToolCategory => _requiredToolCategory != null;

        public event Action OnValuesChanged;

        public Sprite GetIcon()
        {
            if (_icon != null) return _icon;

            // Loot slot 0 is used only when its ItemScheme is set. Otherwise a non-empty
            // large-resource list wins, even if later loot entries have schemes.
            if (_loot.Length > 0 && _loot[0].ItemScheme != null) 
                return _loot[0].ItemScheme.Data.Icon;

            if (_largeResources.Length > 0) 
                return _largeResources[0].Type.Icon;

            return null;
        }

        public string GetName()
        {
            if (!_name.IsEmpty) return _name.GetLocalizedString();

            if (_loot.Length > 0 && _loot[0].ItemScheme != null) 
                return _loot[0].ItemScheme.Data.Name;

            if (_largeResources.Length > 0) 
                return _largeResources[0].Type.Name;

            return string.Empty;
        }

        public string GetDescription()
        {
            if (_loot.Length > 0 && _loot[0].ItemScheme != null) 
                return _loot[0].ItemScheme.Data.Description;

            return string.Empty;
        }

        public float GetWeight()
        {
            if (_loot.Length > 0 && _loot[0].ItemScheme != null) 
                return _loot[0].ItemScheme.Data.Weight;

            if (_largeResources.Length > 0) 
                return _largeResources[0].Type.Weight;

            // An order with no usable first loot entry and no large resources weighs 0.
            return 0;
        }

        public float GetValue()
        {
            if (_loot.Length > 0 && _loot[0].ItemScheme != null) 
                return _loot[0].ItemScheme.GetValue();

            if (_largeResources.Length > 0) 
                return _largeResources[0].Type.ConvencionalValue;

            return 0;
        }

        private void ValuesChangedHandler()
        {
            OnValuesChanged?.Invoke();
        }

        protected void Editor_ResetTools()
        {
        }
    }
}
