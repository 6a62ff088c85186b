/*
 * Production order asset: input and output resources, base duration, an optional tool requirement
 * with durability wear, and the attribute experience it grants. Name and icon fall back to the
 * first output item, then to the first output large resource, when they are not set directly.
 * Description comes from output items only.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;
using UnityEngine.Localization;
using Random = UnityEngine.Random;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Schemes/Settlement/Production/Order Scheme", fileName = "Production_Order_Scheme")]
    public class ProductionOrderSchemeSO : DatabaseElementSO
    {
        [SerializeField] private TimeReference _baseTime;
        [SerializeField] private LocalizedString _name;
        [SerializeField] private Sprite _icon;
        [SerializeField] private ProductionResources _inputResources;
        [SerializeField] private ProductionResources _outputResources;
        [SerializeField] private ItemCategorySO _requiredToolCategory;
        [SerializeField] private int _toolDurabilityReduction = 1;
        [SerializeField] private float _attributeExperience;
        
        /// <summary>
        /// Element name is the raw asset name, without the cleanup that storage types apply.
        /// </summary>
        public override string ElementName => name;
        /// <summary>
        /// Read as total minutes on each access and widened to float.
        /// </summary>
        public float Time => _baseTime.TotalMinutes;
        public ProductionResources InputResources => _inputResources;
        public ProductionResources OutputResources => _outputResources;
        public ItemCategorySO RequiredToolCategory => _requiredToolCategory;
        public int ToolDurabilityReduction => _toolDurabilityReduction;
        public bool HasRequiredToolCategory => _requiredToolCategory != null;
        public float AttributeExperience => _attributeExperience;
        
        public string GetName()
        {
            if (!_name.IsEmpty) return _name.GetLocalizedString();
            
            // Length is checked first, so GetFirstItem's null return for an empty list is not
            // reached here.
            if (_outputResources.ItemsReferences.Length > 0)
                return _outputResources.GetFirstItem().ItemScheme.Data.Name;
            
            if (_outputResources.LargeResourcesReferences.Length > 0)
                return _outputResources.GetFirstLargeResource().Type.Name;

            return string.Empty;
        }

        public string GetDescription()
        {
            // Large resources never supply a description, so an order with only large-resource
            // outputs returns an empty string.
            if (_outputResources.ItemsReferences.Length > 0)
                return _outputResources.GetFirstItem().ItemScheme.Data.Description;
            
            return string.Empty;
        }

        public Sprite GetIcon()
        {
            if (_icon != null) return _icon;
            
            if (_outputResources.ItemsReferences.Length > 0)
                return _outputResources.GetFirstItem().ItemScheme.Data.Icon;
            
            if (_outputResources.LargeResourcesReferences.Length > 0)
                return _outputResources.GetFirstLargeResource().Type.Icon;
            
            return null;
        }

        protected void Editor_ResetTools()
        {
        }
    }
}
