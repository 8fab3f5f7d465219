// Stand-in for Unity's CapsuleCollider, upright.
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public float radius, height;
        internal override Vector3 Extents { get { return new Vector3(radius, Math.Max(height / 2f, radius), radius); } }
    }
}
