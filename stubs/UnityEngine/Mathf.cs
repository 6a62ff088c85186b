// Stand-in for UnityEngine.Mathf (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;

        public static float Min(float p_a, float p_b) => p_a < p_b ? p_a : p_b;

        public static int Min(int p_a, int p_b) => p_a < p_b ? p_a : p_b;

        public static float Max(float p_a, float p_b) => p_a > p_b ? p_a : p_b;

        public static int Max(int p_a, int p_b) => p_a > p_b ? p_a : p_b;

        public static float Clamp(float p_value, float p_min, float p_max) => p_value < p_min ? p_min : p_value > p_max ? p_max : p_value;

        public static int Clamp(int p_value, int p_min, int p_max) => p_value < p_min ? p_min : p_value > p_max ? p_max : p_value;

        public static float Clamp01(float p_value) => Clamp(p_value, 0f, 1f);

        public static float Lerp(float p_a, float p_b, float p_t) => p_a + (p_b - p_a) * Clamp01(p_t);

        public static float Round(float p_value) => MathF.Round(p_value);

        public static int RoundToInt(float p_value) => (int)MathF.Round(p_value);

        public static float Floor(float p_value) => MathF.Floor(p_value);

        public static int FloorToInt(float p_value) => (int)MathF.Floor(p_value);

        public static int CeilToInt(float p_value) => (int)MathF.Ceiling(p_value);

        public static bool Approximately(float p_a, float p_b) =>
            MathF.Abs(p_b - p_a) < MathF.Max(1E-06f * MathF.Max(MathF.Abs(p_a), MathF.Abs(p_b)), float.Epsilon * 8f);

        public static float Sqrt(float p_value) => MathF.Sqrt(p_value);

        public static float Cos(float p_radians) => MathF.Cos(p_radians);

        public static float Sin(float p_radians) => MathF.Sin(p_radians);
    }
}
