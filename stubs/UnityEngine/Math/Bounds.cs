// Stand-in for the Unity engine (UnityEngine): Bounds, an axis-aligned box by centre and size.

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        /// <summary>
        /// Private in this stub, while Unity's Bounds exposes extents as a public property.
        /// </summary>
        Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void Encapsulate(Bounds bounds)
        {
            Vector3 lo = Vector3.Min(min, bounds.min), hi = Vector3.Max(max, bounds.max);
            extents = (hi - lo) * 0.5f;
            center = lo + extents;
        }

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }

        public bool Intersects(Bounds other)
        {
            Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
            return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
        }

        public override string ToString() => $"Center: {center}, Extents: {extents}";
    }
}
