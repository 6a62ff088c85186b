/*
 * Asset describing one piece a construction can instantiate: its name, its prefab, and the upgrade
 * definition sent to upgrade listeners when it is built as an upgrade.
 */
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Stage Element Blueprint")]
    public class StageElementBlueprintSO : ScriptableObject
    {
        [SerializeField] private string _name;
        /// <summary>
        /// A null prefab makes the construction site skip the element without instantiating
        /// anything.
        /// </summary>
        [SerializeField] private GameObject _prefab;
        [SerializeField] private UpgradeDefinitionSO _upgrade;

        public string Name => _name;
        public GameObject Prefab => _prefab;
        public UpgradeDefinitionSO Upgrade => _upgrade;
    }
}
