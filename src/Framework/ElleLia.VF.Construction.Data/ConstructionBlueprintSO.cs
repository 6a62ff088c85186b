/*
 * Designer asset describing one construction: its display name, its type, the stage elements
 * instantiated when it is built, and the upgrades offered for it.
 */
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Construction Blueprint")]
    public class ConstructionBlueprintSO : ScriptableObject
    {
        [SerializeField] private string _name;
        [SerializeField] private ConstructionTypeSO _constructionType;
        /// <summary>
        /// Build instantiates every functional element, while each upgrade becomes a stage element
        /// that is built on its own. Both arrays start empty, so a new asset iterates as empty
        /// rather than null.
        /// </summary>
        [SerializeField] private StageElementBlueprintSO[] _functionalElements = new StageElementBlueprintSO[0];
        [SerializeField] private StageElementBlueprintSO[] _upgrades = new StageElementBlueprintSO[0];

        public string Name => _name;
        public ConstructionTypeSO ConstructionType => _constructionType;
        public StageElementBlueprintSO[] FunctionalElements => _functionalElements;
        public StageElementBlueprintSO[] Upgrades => _upgrades;
    }
}
