// Stand-in for Unity's Transform: children keep their place and turn relative to their parent.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Without any scale, a child's world position here is only the parent's position plus its
    /// rotated local offset, while Unity also applies the parents' scale.
    /// </summary>
    public class Transform : Component
    {
        Transform parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent is null ? value : parent.rotation.Inverse() * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent is null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent is null ? value : parent.rotation.Inverse() * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        /// <summary>Turns about the object's own axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }
}
