// Stand-in for Unity's Vector3: left-handed, +y up, +z forward.
using System;
using Numerics = System.Numerics;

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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public float magnitude { get { return ((Numerics.Vector3)this).Length(); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>The angle in degrees between two directions.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float dot = Numerics.Vector3.Dot(from.normalized, to.normalized);
            return (float)(Math.Acos(Math.Clamp(dot, -1f, 1f)) * 180.0 / Math.PI);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return (Numerics.Vector3)a + (Numerics.Vector3)b; }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return (Numerics.Vector3)a - (Numerics.Vector3)b; }
        public static Vector3 operator *(Vector3 a, float d) { return (Numerics.Vector3)a * d; }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return (Numerics.Vector3)a / d; }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public static implicit operator Numerics.Vector3(Vector3 v) { return new Numerics.Vector3(v.x, v.y, v.z); }
        public static implicit operator Vector3(Numerics.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }
}
