// Stand-in for UnityEngine.Random (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        /// <summary>
        /// Never returns 1, because NextDouble stays below 1, whereas Unity's Random.value can also
        /// return 1.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _random.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(_random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static void InitState(int p_seed) => _random = new System.Random(p_seed);

        public static int Range(int p_minInclusive, int p_maxExclusive) => p_maxExclusive > p_minInclusive ? _random.Next(p_minInclusive, p_maxExclusive) : p_minInclusive;

        public static float Range(float p_minInclusive, float p_maxInclusive) => p_minInclusive + (p_maxInclusive - p_minInclusive) * value;
    }
}
