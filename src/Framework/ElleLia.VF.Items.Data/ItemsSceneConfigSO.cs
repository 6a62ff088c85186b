/*
 * Scene config asset holding the prefab reference exposed as PouchPrefab.
 */
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Configs/Items/Items Scene Config")]
    public class ItemsSceneConfigSO : ScriptableObject
    {
        [SerializeField] private GameObject _pouchPrefab;

        public GameObject PouchPrefab => _pouchPrefab;
    }
}
