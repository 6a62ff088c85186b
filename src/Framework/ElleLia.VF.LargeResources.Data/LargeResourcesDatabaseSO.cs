/*
 * Database asset of large resource types. The field: target serializes the overridden Elements
 * property's backing field, so the array is editable in the inspector.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.LargeResources.Data
{
    [CreateAssetMenu(menuName = "Databases/Large Resources/Large Resources Database")]
    public class LargeResourcesDatabaseSO : DatabaseSO<LargeResourceTypeSO>
    {
        [field: SerializeField] public override LargeResourceTypeSO[] Elements { get; set; }
    }
}
