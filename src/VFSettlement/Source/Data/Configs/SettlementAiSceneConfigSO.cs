/*
 * Holds the scene-level AI settings for a settlement as a ScriptableObject asset. It keeps two
 * serialized arrays of waypoint entries, one for conversation spots and one for idle spots. Each
 * entry pairs a waypoint definition with an area distance, and both arrays are exposed through
 * getter-only properties.
 */
using ElleLia.VF.Terrain.Waypoints.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [System.Serializable]
    public class ConversationWaypointData
    {
        public WaypointDefinitionSO Waypoint;

        public float AreaDistance;
    }

    [System.Serializable]
    public class IdleWaypointData
    {
        public WaypointDefinitionSO Waypoint;

        public float AreaDistance;
    }


    [CreateAssetMenu(menuName = "Configs/Settlement/Settlement Ai Scene Config", fileName = "Settlement_Ai_Scene_Config")]
    public class SettlementAiSceneConfigSO : ScriptableObject
    {
        [SerializeField]
        private ConversationWaypointData[] _conversationWaypoints;

        [SerializeField]
        private IdleWaypointData[] _idleWaypoints;

        public ConversationWaypointData[] ConversationWaypoints => _conversationWaypoints;

        public IdleWaypointData[] IdleWaypoints => _idleWaypoints;
        
    }
}
