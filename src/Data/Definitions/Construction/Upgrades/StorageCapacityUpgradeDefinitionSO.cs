/*
 * Upgrade asset that carries a storage capacity bonus as an integer, read back unchanged through
 * CapacityBonus.
 */
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/Storage Capacity Upgrade")]
    public class StorageCapacityUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private int _capacityBonus;

        public int CapacityBonus => _capacityBonus;
    }
}
