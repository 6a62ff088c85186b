/*
 * Asset database of item types, with its Elements array serialized through the property's backing
 * field.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Databases/Items/Item Types Database")]
    public class ItemTypeDatabaseSO : DatabaseSO<ItemTypeSO>
    {
        [field: SerializeField] public override ItemTypeSO[] Elements { get; set; }
    }
}
