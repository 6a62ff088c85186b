// Stand-in for UnityEngine.Quaternion (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_x, float p_y, float p_z, float p_w)
        {
            x = p_x;
            y = p_y;
            z = p_z;
            w = p_w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Math.Clamp(2f * (w * x - y * z), -1f, 1f);
                if (MathF.Abs(sinX) > 0.99999f)
                {
                    return Degrees(MathF.CopySign(MathF.PI / 2f, sinX), MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z)), 0f);
                }

                return Degrees(MathF.Asin(sinX), MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)),
                    MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)));
            }
        }

        public static Quaternion Euler(Vector3 p_euler) => Euler(p_euler.x, p_euler.y, p_euler.z);

        public static Quaternion Euler(float p_x, float p_y, float p_z)
        {
            Vector3 half = new Vector3(p_x, p_y, p_z) * (Mathf.Deg2Rad * 0.5f);
            return new Quaternion(0f, MathF.Sin(half.y), 0f, MathF.Cos(half.y)) * new Quaternion(MathF.Sin(half.x), 0f, 0f, MathF.Cos(half.x))
                   * new Quaternion(0f, 0f, MathF.Sin(half.z), MathF.Cos(half.z));
        }

        public static Quaternion Inverse(Quaternion p_rotation) => new Quaternion(-p_rotation.x, -p_rotation.y, -p_rotation.z, p_rotation.w);

        public static Quaternion operator *(Quaternion p_a, Quaternion p_b) => new Quaternion(
            p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
            p_a.w * p_b.y + p_a.y * p_b.w + p_a.z * p_b.x - p_a.x * p_b.z,
            p_a.w * p_b.z + p_a.z * p_b.w + p_a.x * p_b.y - p_a.y * p_b.x,
            p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);

        public static Vector3 operator *(Quaternion p_rotation, Vector3 p_point)
        {
            Vector3 axis = new Vector3(p_rotation.x, p_rotation.y, p_rotation.z);
            Vector3 t = 2f * Cross(axis, p_point);
            return p_point + p_rotation.w * t + Cross(axis, t);
        }

        private static Vector3 Cross(Vector3 p_a, Vector3 p_b) =>
            new Vector3(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x);

        private static Vector3 Degrees(float p_x, float p_y, float p_z) => new Vector3(Wrap(p_x), Wrap(p_y), Wrap(p_z));

        private static float Wrap(float p_radians)
        {
            float degrees = p_radians / Mathf.Deg2Rad % 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }
    }
}
