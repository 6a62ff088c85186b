/*
 * Database asset of storage types. The field-targeted SerializeField stores the backing array of
 * the Elements override in the asset.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Databases/Settlement/Storage Types Database", fileName = "Storage_Types_Database")]
    public class StorageTypesDatabaseSO : DatabaseSO<StorageTypeSO>
    {
        [field: SerializeField] public override StorageTypeSO[] Elements {get; set;}
    }
}
