// Stand-in for the A* Pathfinding Project (Pathfinding.Util): PathInterpolator, a position moved by distance along a polyline.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding.Util
{
    public class PathInterpolator
    {
        readonly List<Vector3> m_points = new List<Vector3>();
        float m_length;
        float m_distance;
        int m_version;

        public bool valid => m_points.Count >= 2;

        public float distance
        {
            get { return m_distance; }
            set { m_distance = Mathf.Clamp(value, 0f, m_length); }
        }

        public float remainingDistance => m_length - m_distance;

        public Vector3 position => PositionAt(m_distance);

        /// <summary>A cursor at the path's start; cursors made before the next SetPath turn invalid then.</summary>
        public Cursor start => new Cursor { m_interpolator = this, m_version = m_version };

        /// <summary>Follows the given points from the start; null (or fewer than two points) leaves the interpolator invalid.</summary>
        public void SetPath(List<Vector3> path)
        {
            m_version++;
            m_points.Clear();
            m_length = m_distance = 0f;
            // A path of fewer than two points just leaves this stub invalid. The A* Pathfinding
            // Project's SetPath throws an ArgumentException for such a path.
            if (path == null || path.Count < 2)
            {
                return;
            }
            m_points.AddRange(path);
            for (int i = 1; i < m_points.Count; i++)
            {
                m_length += (m_points[i] - m_points[i - 1]).magnitude;
            }
        }

        Vector3 PositionAt(float d)
        {
            if (!valid)
            {
                return Vector3.zero;
            }
            for (int i = 1; i < m_points.Count; i++)
            {
                float segment = (m_points[i] - m_points[i - 1]).magnitude;
                if (d <= segment || i == m_points.Count - 1)
                {
                    return segment > 0f ? Vector3.Lerp(m_points[i - 1], m_points[i], d / segment) : m_points[i];
                }
                d -= segment;
            }
            return m_points[m_points.Count - 1];
        }

        public struct Cursor
        {
            internal PathInterpolator m_interpolator;
            internal int m_version;
            float m_distance;

            public bool valid => m_interpolator != null && m_interpolator.m_version == m_version && m_interpolator.valid;

            public float distance
            {
                get { return m_distance; }
                set { m_distance = valid ? Mathf.Clamp(value, 0f, m_interpolator.m_length) : 0f; }
            }

            public float remainingDistance => valid ? m_interpolator.m_length - m_distance : 0f;

            public Vector3 position => valid ? m_interpolator.PositionAt(m_distance) : Vector3.zero;
        }
    }
}
