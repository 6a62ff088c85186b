/*
 * Database element that groups item categories under one type. The array defaults to empty.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Schemes/Items/Item Type")]
    public class ItemTypeSO : DatabaseElementSO
    {
        [SerializeField] private ItemCategorySO[] _categories = new ItemCategorySO[0];

        public ItemCategorySO[] Categories => _categories;
    }
}
