/*
 * Database asset of production order schemes. It stores its Elements override through a
 * field-targeted SerializeField.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Databases/Production/Production Orders Database")]
    public class ProductionOrdersDatabaseSO : DatabaseSO<ProductionOrderSchemeSO>
    {
        [field: SerializeField] public override ProductionOrderSchemeSO[] Elements {get; set;}
    }
}
