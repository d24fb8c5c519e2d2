using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// A flight path through its points (child transforms): between two points it bends as a cubic Bezier
    /// whose handles leave each point along its right axis, a third of the way to the next point, longer by the
    /// point's scale.
    /// </summary>
    public class FlightCurve : MonoBehaviour
    {
        const int SAMPLES_PER_SEGMENT = 16;

        public Transform[] points = new Transform[0];

        public Transform this[int index] => points[index];

        public int pointCount => points.Length;

        /// <summary>
        /// The path's length, measured along sampled points.
        /// </summary>
        public float length
        {
            get
            {
                float total = 0f;
                int samples = Mathf.Max(1, (pointCount - 1) * SAMPLES_PER_SEGMENT);
                Vector3 prev = GetPointAt(0f);
                for (int i = 1; i <= samples; i++)
                {
                    Vector3 next = GetPointAt(i / (float)samples);
                    total += Vector3.Distance(prev, next);
                    prev = next;
                }
                return total;
            }
        }

        /// <summary>
        /// The point at percent (0..1) of the way along the path, the segments taking equal shares.
        /// </summary>
        public Vector3 GetPointAt(float percent)
        {
            if (pointCount == 0)
            {
                return transform.position;
            }
            if (pointCount == 1)
            {
                return points[0].position;
            }
            float scaled = Mathf.Clamp01(percent) * (pointCount - 1);
            int segment = Mathf.Min(Mathf.FloorToInt(scaled), pointCount - 2);
            float t = scaled - segment;

            Transform from = points[segment];
            Transform to = points[segment + 1];
            float handle = Vector3.Distance(from.position, to.position) / 3f;
            Vector3 p0 = from.position;
            Vector3 p1 = p0 + from.right * handle * from.localScale.x;
            Vector3 p3 = to.position;
            Vector3 p2 = p3 - to.right * handle * to.localScale.x;

            float u = 1f - t;
            return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
        }
    }

    /// <summary>
    /// Puts its object at percent of the way along a FlightCurve, facing the way the path goes.
    /// </summary>
    public class FlightCurveFollow : MonoBehaviour
    {
        public FlightCurve curve;
        public float percent;

        void LateUpdate() => UpdateTransform();

        public void UpdateTransform()
        {
            if (curve == null)
            {
                return;
            }
            Vector3 position = curve.GetPointAt(percent);
            Vector3 ahead = curve.GetPointAt(Mathf.Min(1f, percent + 0.01f));
            transform.position = position;
            if ((ahead - position).sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.FromToRotation(Vector3.right, ahead - position);
            }
        }
    }
}
