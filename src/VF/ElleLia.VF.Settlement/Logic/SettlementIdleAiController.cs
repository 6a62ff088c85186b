/*
 * Picks random idle destinations. It chooses a waypoint uniformly, then a point on a circle of
 * that waypoint's AreaDistance around its cached world position, keeping the waypoint's height.
 */
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlementIdleAiController
    {
        private readonly IdleWaypointData[] _waypointsDatas;

        public SettlementIdleAiController(IdleWaypointData[] p_waypointsDatas)
        {
            _waypointsDatas = p_waypointsDatas;
        }

        /// <summary>
        /// The integer Random.Range excludes its upper bound, so the index stays within 0 to
        /// Length-1. An AreaDistance of 2 at 90 degrees moves the point about 2 units along +z.
        /// </summary>
        public Vector3 GetRandomWaypointPositionWithArea()
        {
            var index = Random.Range(0, _waypointsDatas.Length);
            var idleData = _waypointsDatas[index];

            float angle = Random.Range(0, 360) * Mathf.Deg2Rad;

            Vector3 position = idleData.Waypoint.CacheWorldPosition;
            
            position.x += idleData.AreaDistance * Mathf.Cos(angle);
            position.z += idleData.AreaDistance * Mathf.Sin(angle);
            
            return position;
        }
    }
}
