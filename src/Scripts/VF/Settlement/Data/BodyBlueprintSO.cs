/*
 * Asset that pairs a body prefab with its allowed cloth set schemes, one of which can be drawn at
 * random.
 */
using ElleLia.Utility;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    [CreateAssetMenu(menuName = "Configs/Settlers/Body Blueprint")]
    public class BodyBlueprintSO : ScriptableObject {

        #region Fields

        [SerializeField]
        private GameObject _prefab;

        [SerializeField]
        private VF.Items.Inventory.Equipment.Data.ClothSetSchemeSO[] _allowedClothSets;

        #endregion

        #region Properties

        public GameObject Prefab => _prefab;
        public VF.Items.Inventory.Equipment.Data.ClothSetSchemeSO[] AllowedClothSets => _allowedClothSets;

        #endregion

        #region Public methods

        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so three sets give index 0, 1 or
        /// 2; the array must hold at least one entry.
        /// </summary>
        public VF.Items.Inventory.Equipment.Data.ClothSetSchemeSO GetRandomClothSet() {
            int rand = Random.Range(0, _allowedClothSets.Length);
            return _allowedClothSets[rand];
        }

        #endregion

    }
}
