/*
 * Small extension helpers: an in-place random list shuffle, mapping a 2D vector onto the
 * horizontal XZ plane, building a slash-separated hierarchy path for a scene object, and
 * instantiating a prefab at a pose under a parent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Utility
{
    public static class UtilityExtensions
    {
        public static void Shuffle<T>(this List<T> p_list)
        {
            for (int i = p_list.Count - 1; i > 0; i--)
            {
                // This is a Fisher–Yates shuffle. j is drawn from 0 to i inclusive because the int
                // overload of Random.Range excludes its upper bound.
                int j = Random.Range(0, i + 1);
                (p_list[i], p_list[j]) = (p_list[j], p_list[i]);
            }
        }

        public static Vector3 ToXZ(this Vector2 p_vector)
        {
            return new Vector3(p_vector.x, 0f, p_vector.y);
        }

        public static string GetPathOnScene(this GameObject p_gameObject)
        {
            string path = p_gameObject.name;
            for (Transform parent = p_gameObject.transform.parent; parent != null; parent = parent.parent)
            {
                // Parent names are prepended while walking up the hierarchy, so a leaf two levels
                // deep gives Root/Child/Leaf.
                path = $"{parent.name}/{path}";
            }

            return path;
        }

        public static GameObject EditorInstantiate(this GameObject p_prefab, Vector3 p_position, Quaternion p_rotation, Transform p_parent)
        {
            return Object.Instantiate(p_prefab, p_position, p_rotation, p_parent);
        }
    }
}
