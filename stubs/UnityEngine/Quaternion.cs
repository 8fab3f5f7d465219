// Stand-in for Unity's Quaternion, with System.Numerics doing the arithmetic; angles in degrees,
// Euler turning about z, then x, then y, as Unity does.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Quaternion
    {
        const float degree = (float)(Math.PI / 180.0);
        Numerics.Quaternion value;

        Quaternion(Numerics.Quaternion value)
        {
            this.value = value;
        }

        public static Quaternion identity { get { return new Quaternion(Numerics.Quaternion.Identity); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * degree, x * degree, z * degree));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            forward = forward.normalized;
            return Euler((float)-Math.Asin(forward.y) / degree, (float)Math.Atan2(forward.x, forward.z) / degree, 0f);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(Numerics.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0f, 1f)));
        }

        /// <summary>Angles about x, y and z in degrees, each from 0 to 360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * Vector3.forward, up = this * new Vector3(0f, 1f, 0f), right = this * new Vector3(1f, 0f, 0f);
                return new Vector3(Degrees(Math.Asin(Math.Clamp(-forward.y, -1f, 1f))), Degrees(Math.Atan2(forward.x, forward.z)), Degrees(Math.Atan2(right.y, up.y)));
            }
        }

        static float Degrees(double radians)
        {
            return (float)((radians / degree + 360.0) % 360.0);
        }

        internal Quaternion Inverse()
        {
            return new Quaternion(Numerics.Quaternion.Inverse(value));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.value * b.value); }
        public static Vector3 operator *(Quaternion rotation, Vector3 point) { return Numerics.Vector3.Transform(point, rotation.value); }
    }
}
