// Stand-in for UnityEngine.AI.NavMesh (Unity engine, not available outside Unity).
using System;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        private static readonly string[] _areaNames = { "Walkable", "Not Walkable", "Jump" };

        public static bool SamplePosition(Vector3 p_sourcePosition, out NavMeshHit p_hit, float p_maxDistance, int p_areaMask)
        {
            // Always succeeds at the source point; Unity can fail.
            p_hit = new NavMeshHit { position = p_sourcePosition };
            return true;
        }

        public static int GetAreaFromName(string p_areaName) => Array.IndexOf(_areaNames, p_areaName);
    }
}
