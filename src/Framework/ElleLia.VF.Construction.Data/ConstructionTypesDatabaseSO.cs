/*
 * Database asset listing construction types. The auto-property's backing field is serialized so
 * the array can be edited in the inspector.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    [CreateAssetMenu(menuName = "Databases/Construction/Construction Types Database", fileName = "Construction_Types_Database")]
    public class ConstructionTypesDatabaseSO : DatabaseSO<ConstructionTypeSO>
    {
        [field: SerializeField] public override ConstructionTypeSO[] Elements { get; set; }
    }
}
