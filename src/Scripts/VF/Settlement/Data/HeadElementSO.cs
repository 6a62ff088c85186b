/*
 * Asset wrapping a single head part prefab that head blueprints offer as eyebrows, hair or beard.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    [CreateAssetMenu(menuName = "Configs/Settlers/Head Element Config", order = 3)]
    public class HeadElementSO : ScriptableObject {
        [SerializeField]
        private GameObject _elementPrefab;

        public GameObject ElementPrefab => _elementPrefab;
    }
}
