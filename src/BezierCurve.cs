using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// A quadratic Bézier curve from start through the pull of mid to end; length is measured
    /// along the curve.
    /// </summary>
    public class BezierCurve
    {
        /// <summary>
        /// Segments the length is measured over.
        /// </summary>
        const int LENGTH_RESOLUTION = 20;

        public readonly Vector3 start;
        public readonly Vector3 mid;
        public readonly Vector3 end;

        public BezierCurve(Vector3 start, Vector3 mid, Vector3 end)
        {
            this.start = start;
            this.mid = mid;
            this.end = end;
            length = Util.BezierCurveUtil.GetLength(this, 0f, 1f, LENGTH_RESOLUTION);
        }

        public float length { get; }

        /// <summary>
        /// The point at t, 0 at start and 1 at end.
        /// </summary>
        public Vector3 GetPoint(float t) => GetQuadraticCurvePoint(start, mid, end, t);

        /// <summary>
        /// The point at t of the quadratic curve from start through the pull of mid to end.
        /// </summary>
        public static Vector3 GetQuadraticCurvePoint(Vector3 start, Vector3 mid, Vector3 end, float t)
        {
            float u = 1f - t;
            return u * u * start + 2f * u * t * mid + t * t * end;
        }
    }
}
