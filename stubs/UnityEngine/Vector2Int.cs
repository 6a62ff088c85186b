// Stand-in for UnityEngine.Vector2Int (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int p_x, int p_y)
        {
            x = p_x;
            y = p_y;
        }

    }
}
