// Stand-in for Unity's Physics: colliders are boxes along the axes.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>The nearest collider on the segment, leaving out those the start lies in.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            float[] from = { start.x, start.y, start.z }, way = { end.x - start.x, end.y - start.y, end.z - start.z };
            foreach (Collider collider in Engine.components.OfType<Collider>().Where(c => c.gameObject.activeSelf))
            {
                Vector3 centre = collider.transform.position + collider.center, extents = collider.Extents;
                float[] low = { centre.x - extents.x, centre.y - extents.y, centre.z - extents.z };
                float[] high = { centre.x + extents.x, centre.y + extents.y, centre.z + extents.z };
                if (Enumerable.Range(0, 3).All(i => from[i] >= low[i] && from[i] <= high[i]))
                    continue;
                float enter = 0f, exit = 1f;
                for (int i = 0; i < 3; i++)
                {
                    if (way[i] == 0f)
                    {
                        if (from[i] < low[i] || from[i] > high[i])
                            exit = -1f;
                        continue;
                    }
                    float a = (low[i] - from[i]) / way[i], b = (high[i] - from[i]) / way[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    // Only the collider is filled in; point, normal and distance keep their
                    // defaults, unlike Unity, which sets them for a hit.
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider is not null;
        }
    }
}
