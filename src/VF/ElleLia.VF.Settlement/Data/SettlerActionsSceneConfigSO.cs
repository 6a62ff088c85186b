/*
 * Designer asset that names the prefabs for idle and rest settler actions and the minimum distance
 * kept between idle actions, which defaults to 2 units. All values are exposed read-only.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Actions/Settler Actions Scene Config",
        fileName = "Settler_Actions_Scene_Config")]
    public class SettlerActionsSceneConfigSO : ScriptableObject
    {
        public GameObject IdleActionPrefab => _idleActionPrefab;
        public GameObject RestActionPrefab => _restActionPrefab;
        public float MinDistanceBetweenIdleActions => _minDistanceBetweenIdleActions;
        
        [SerializeField] private GameObject _idleActionPrefab;
        [SerializeField] private GameObject _restActionPrefab;
        [SerializeField] private float _minDistanceBetweenIdleActions = 2f;
    }
}
