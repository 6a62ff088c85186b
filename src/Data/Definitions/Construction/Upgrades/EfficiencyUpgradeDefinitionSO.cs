/*
 * Upgrade asset that stores an efficiency change as an integer percent and exposes it as a
 * fraction, so 25 reads as 0.25.
 */
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/Efficiency Upgrade")]
    public class EfficiencyUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private int _efficiencyModifier;

        public float EfficiencyModifier => _efficiencyModifier / 100f;
    }
}
