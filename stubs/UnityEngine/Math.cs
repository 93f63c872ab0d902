// Stand-in for the Unity engine, not the engine itself: vectors, rotations and the small math the
// game's scripts call, handed on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        internal N.Vector2 n => new N.Vector2(x, y);
        public float magnitude => n.Length();

        public static implicit operator Vector2(N.Vector2 v) => new Vector2 { x = v.X, y = v.Y };
        public static Vector2 operator -(Vector2 a, Vector2 b) => a.n - b.n;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal N.Vector3 n => new N.Vector3(x, y, z);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => a.n + b.n;
        public static Vector3 operator -(Vector3 a, Vector3 b) => a.n - b.n;

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal N.Quaternion n;

        private Quaternion(N.Quaternion n) => this.n = n;

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>
        /// Degrees about z, then x, then y: System.Numerics' yaw, pitch and roll.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.n, b.n, Mathf.Clamp(t, 0, 1)));

        internal static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * Mathf.Deg2Rad));

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.n));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v.n, q.n);
    }

    public static class Mathf
    {
        internal const float Deg2Rad = (float)System.Math.PI / 180;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Repeat(float t, float length) => Clamp(t - (float)System.Math.Floor(t / length) * length, 0, length);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1, a = 1 };

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Random
    {
        private static readonly System.Random _source = new System.Random();

        /// <summary>
        /// This never returns max, because NextDouble stays below 1; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_source.NextDouble() * (max - min);
    }
}
