/*
 * Upgrade asset listing production order schemes. Schemes returns the serialized array itself, so
 * changing its entries changes the asset's data.
 */
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/Production Orders Upgrade")] 
    public class ProductionOrdersUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private ProductionOrderSchemeSO[] _orders;
        public ProductionOrderSchemeSO[] Schemes => _orders;
    }
}
