/*
 * Storage type asset that lists the item types a storage accepts and derives from them a flat
 * category list and a display name.
 */
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Settlement/Storage Type")]
    public class StorageTypeSO : DatabaseElementSO
    {
        [SerializeField] private ItemTypeSO[] _allowedTypes;
        public ItemTypeSO[] AllowedTypes => _allowedTypes;
        /// <summary>
        /// Built anew on each read by concatenating every allowed type's Categories in order.
        /// Duplicates are kept, so two types that share a category list it twice.
        /// </summary>
        public ItemCategorySO[] AllowedCategories => _allowedTypes.SelectMany(type => type.Categories).ToArray();
        
        /// <summary>
        /// Display name is the asset name with underscores turned to spaces and every "SO" removed,
        /// so Cold_StorageSO reads as Cold Storage.
        /// </summary>
        public override string ElementName => name.Replace("_", " ").Replace("SO", "");
    }
}
