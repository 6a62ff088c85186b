/*
 * Settler scheme database that also serializes arrays of body blueprints and head elements
 * alongside the schemes.
 */
using ElleLia.Core.Architecture.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    [CreateAssetMenu(menuName = "Databases/Settlement/Settlers Schemes Database")]
    public class SettlerSchemesDatabaseSO : DatabaseSO<SettlerSchemeSO> {
        /// <summary>
        /// The field: target puts SerializeField on the auto-property's backing field, so Unity
        /// saves the array.
        /// </summary>
        [field: SerializeField]
        public override SettlerSchemeSO[] Elements { get; set; }
        
        [field: SerializeField]
        public BodyBlueprintSO[] BodyBlueprints { get; private set; }

        [field: SerializeField]
        public HeadElementSO[] HeadElements { get; private set; }
    }
}
