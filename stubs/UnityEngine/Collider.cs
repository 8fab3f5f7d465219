// Stand-in for Unity's Collider.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public Vector3 center;
        internal abstract Vector3 Extents { get; }
    }
}
