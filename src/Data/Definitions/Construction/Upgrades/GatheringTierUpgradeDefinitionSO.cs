/*
 * Upgrade asset naming the gathering tier it unlocks. The field defaults to 1 for newly created
 * assets.
 */
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/Gathering Tier Upgrade")]
    public class GatheringTierUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private int _unlockTier = 1;
        public int UnlockTier => _unlockTier;
    }
}
