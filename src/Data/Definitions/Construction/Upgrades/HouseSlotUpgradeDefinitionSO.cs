/*
 * Upgrade asset that holds a number of extra house slots as a plain integer, with no range check.
 */
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/House Slot Upgrade")]
    public class HouseSlotUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private int _bonusSlots;

        public int BonusSlots => _bonusSlots;
    }
}
