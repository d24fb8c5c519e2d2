// Stand-in for the Unity engine (UnityEngine): 2D colliders and the physics queries over them, computed from each collider's shape and its transform (distances between their bounding boxes).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>The shape's outline in local space, offset included.</summary>
        internal abstract Vector2[] Outline();

        /// <summary>Whether a local-space point, offset removed, lies in the shape.</summary>
        internal abstract bool Contains(Vector2 local);

        public Bounds bounds
        {
            get { return Renderer.Enclose(Outline().Select(p => transform.TransformPoint(p)).ToArray()); }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Contains((Vector2)local - offset);
        }

        /// <summary>Measured between the two colliders' world bounding boxes.</summary>
        public ColliderDistance2D Distance(Collider2D collider)
        {
            Bounds a = bounds, b = collider.bounds;
            float overlapX = Axis(a.min.x, a.max.x, b.min.x, b.max.x, out float ax, out float bx);
            float overlapY = Axis(a.min.y, a.max.y, b.min.y, b.max.y, out float ay, out float by);
            ColliderDistance2D result = new ColliderDistance2D
            {
                pointA = new Vector2(ax, ay),
                pointB = new Vector2(bx, by),
                isValid = isActiveAndEnabled && collider.isActiveAndEnabled
            };
            result.distance = overlapX >= 0f && overlapY >= 0f ? -Mathf.Min(overlapX, overlapY) : (result.pointB - result.pointA).magnitude;
            return result;
        }

        /// <summary>Closest coordinates of two intervals on one axis; returns how much they overlap (negative when apart).</summary>
        static float Axis(float aMin, float aMax, float bMin, float bMax, out float a, out float b)
        {
            float overlap = Mathf.Min(aMax, bMax) - Mathf.Max(aMin, bMin);
            if (overlap >= 0f)
            {
                a = b = (Mathf.Max(aMin, bMin) + Mathf.Min(aMax, bMax)) * 0.5f;
            }
            else if (aMax < bMin)
            {
                a = aMax;
                b = bMin;
            }
            else
            {
                a = aMin;
                b = bMax;
            }
            return overlap;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2[] Outline()
        {
            Vector2 half = size * 0.5f;
            return new[] { offset - half, offset + new Vector2(half.x, -half.y), offset + half, offset + new Vector2(-half.x, half.y) };
        }

        internal override bool Contains(Vector2 local)
        {
            return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2[] Outline()
        {
            return new[] { offset - Vector2.one * radius, offset + Vector2.one * radius, offset + new Vector2(radius, -radius), offset + new Vector2(-radius, radius) };
        }

        internal override bool Contains(Vector2 local)
        {
            return local.sqrMagnitude <= radius * radius;
        }
    }

    /// <summary>
    /// Holds a single path, unlike Unity's PolygonCollider2D, which can hold several through
    /// pathCount and SetPath.
    /// </summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] m_points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points
        {
            get { return (Vector2[])m_points.Clone(); }
            set { m_points = (Vector2[])value.Clone(); }
        }

        internal override Vector2[] Outline()
        {
            return m_points.Select(p => p + offset).ToArray();
        }

        internal override bool Contains(Vector2 local)
        {
            bool inside = false;
            for (int i = 0, j = m_points.Length - 1; i < m_points.Length; j = i++)
            {
                Vector2 a = m_points[i], b = m_points[j];
                if ((a.y > local.y) != (b.y > local.y) && local.x < (b.x - a.x) * (local.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    /// <summary>
    /// Unity's ColliderDistance2D also gives a normal, which this stub lacks.
    /// </summary>
    public struct ColliderDistance2D
    {
        public Vector2 pointA { get; set; }
        public Vector2 pointB { get; set; }
        public float distance { get; set; }
        public bool isValid { get; set; }
        public bool isOverlapped { get { return distance < 0f; } }
    }

    /// <summary>
    /// Only the layer mask is applied. Unity's ContactFilter2D can also filter by triggers, depth
    /// and normal angle, which have no fields here.
    /// </summary>
    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;

        internal bool Passes(Collider2D collider)
        {
            return !useLayerMask || (layerMask.value & (1 << collider.gameObject.layer)) != 0;
        }
    }

    /// <summary>
    /// Only collider is set. Unity's RaycastHit2D also reports point, normal, distance and
    /// fraction, which have no members here.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders()
        {
            return GameObject.s_all.Where(go => go.activeInHierarchy).SelectMany(go => go.m_components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        /// <summary>Colliders read their transforms when queried, so there is nothing to push.</summary>
        public static void SyncTransforms()
        {
        }

        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Colliders().Where(c => contactFilter.Passes(c) && c.OverlapPoint(point)));
            return results.Count;
        }

        /// <summary>Hits, nearest first, the colliders whose plane (their z) the ray crosses within distance at a point inside them.</summary>
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results, float distance, int layerMask)
        {
            ContactFilter2D filter = new ContactFilter2D { useLayerMask = true, layerMask = layerMask };
            var hits = new List<(float along, Collider2D collider)>();
            foreach (Collider2D collider in Colliders().Where(filter.Passes))
            {
                if (Mathf.Abs(ray.direction.z) < 1e-6f)
                {
                    continue;
                }
                float along = (collider.transform.position.z - ray.origin.z) / ray.direction.z;
                if (along >= 0f && along <= distance && collider.OverlapPoint(ray.origin + ray.direction * along))
                {
                    hits.Add((along, collider));
                }
            }
            int count = 0;
            foreach (var hit in hits.OrderBy(h => h.along).Take(results.Length))
            {
                results[count++] = new RaycastHit2D { collider = hit.collider };
            }
            return count;
        }
    }
}
