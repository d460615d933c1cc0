// A stand-in for the Unity engine: vectors, rotations, colours and random numbers, on System.Numerics.
using System;
using Vec = System.Numerics.Vector3;
using Quat = System.Numerics.Quaternion;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public void Set(float newX, float newY, float newZ) => this = new Vector3(newX, newY, newZ);

        public static Vector3 operator +(Vector3 a, Vector3 b) => (Vec)a + (Vec)b;
        public static Vector3 operator *(Vector3 a, float d) => (Vec)a * d;
        public static implicit operator Vec(Vector3 v) => new Vec(v.x, v.y, v.z);
        public static implicit operator Vector3(Vec v) => new Vector3(v.X, v.Y, v.Z);

        public static float Distance(Vector3 a, Vector3 b) => Vec.Distance(a, b);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vec.Lerp(a, b, Mathf.Clamp(t, 0, 1));

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal Quat q;
        public static Quaternion identity => new Quaternion { q = Quat.Identity };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        readonly Color color;
        public Color32(byte r, byte g, byte b, byte a) => color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        public static implicit operator Color(Color32 c) => c.color;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vec.Normalize(direction);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Mathf
    {
        internal const float Deg2Rad = MathF.PI / 180;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Values run from min up to but never reaching max, since NextDouble stays below 1,
        /// whereas Unity's float Range can return max as well.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vec(Range(-1, 1), Range(-1, 1), Range(-1, 1));
                    if (v.Length() > 1e-3f && v.Length() <= 1)
                        return Vec.Normalize(v);
                }
            }
        }
    }
}
