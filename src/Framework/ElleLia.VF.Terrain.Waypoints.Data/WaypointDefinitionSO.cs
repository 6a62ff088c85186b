/*
 * Waypoint asset that stores a world position set in the editor and exposes it read-only at
 * runtime.
 */
using UnityEngine;

namespace ElleLia.VF.Terrain.Waypoints.Data
{
    [CreateAssetMenu(menuName = "Terrain/Waypoint Definition")]
    public class WaypointDefinitionSO : ScriptableObject
    {
        [SerializeField] private Vector3 _cacheWorldPosition;

        public Vector3 CacheWorldPosition => _cacheWorldPosition;
    }
}
