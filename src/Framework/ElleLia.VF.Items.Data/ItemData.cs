/*
 * Serializable block of static item properties edited on an ItemSchemeSO and read by Item through
 * Scheme.Data.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [Serializable]
    public class ItemData
    {
        [SerializeField] private string _name;
        [SerializeField] private string _description;
        [SerializeField] private Sprite _icon;
        [SerializeField] private float _weight;
        [SerializeField] private int _value;
        [SerializeField] private ItemCategorySO _category;
        /// <summary>
        /// Defaults to true. ItemSchemeSO generates a guid only for non-stackable items, so
        /// per-instance identity applies only when this flag is false.
        /// </summary>
        [SerializeField] private bool _stackable = true;
        [SerializeField] private bool _isWater;

        public string Name => _name;
        public string Description => _description;
        public Sprite Icon => _icon;
        public float Weight => _weight;
        public int Value => _value;
        public ItemCategorySO Category => _category;
        public bool Stackable => _stackable;
        public bool IsWater => _isWater;
    }
}
