// Stand-in for Unity's BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size;
        internal override Vector3 Extents { get { return size / 2f; } }
    }
}
