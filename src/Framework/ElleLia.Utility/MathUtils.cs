/*
 * Helpers that treat a Vector2 as a range, with x as the minimum and y as the maximum, for random
 * picks and inclusive bounds checks.
 */
using UnityEngine;

namespace ElleLia.Utility
{
    public static class MathUtils
    {
        public static float GetWithinRange(Vector2 p_range)
        {
            return Random.Range(p_range.x, p_range.y);
        }

        public static bool IsWithinRange(Vector2 p_range, float p_value)
        {
            return p_value >= p_range.x && p_value <= p_range.y;
        }
    }
}
