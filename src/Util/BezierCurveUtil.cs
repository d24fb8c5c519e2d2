using UnityEngine;

namespace Miraren.Util
{
    public static class BezierCurveUtil
    {
        /// <summary>
        /// The length of the curve between t0 and t1, over resolution straight segments.
        /// </summary>
        public static float GetLength(BezierCurve curve, float t0, float t1, int resolution)
        {
            float length = 0f;
            Vector3 prev = curve.GetPoint(t0);
            for (int i = 1; i <= resolution; i++)
            {
                Vector3 next = curve.GetPoint(Mathf.Lerp(t0, t1, (float)i / resolution));
                length += Vector3.Distance(prev, next);
                prev = next;
            }
            return length;
        }

        /// <summary>
        /// The point stepDist further along the curve than the point curDist from its start,
        /// walking resolution straight segments of the curve; the end past its length.
        /// </summary>
        public static Vector3 GetPointAtDistance(BezierCurve curve, float curDist, float stepDist, int resolution)
        {
            float target = curDist + stepDist;
            float walked = 0f;
            Vector3 prev = curve.start;
            for (int i = 1; i <= resolution; i++)
            {
                Vector3 next = curve.GetPoint((float)i / resolution);
                float segment = Vector3.Distance(prev, next);
                if (walked + segment >= target && segment > 0f)
                {
                    return Vector3.Lerp(prev, next, (target - walked) / segment);
                }
                walked += segment;
                prev = next;
            }
            return curve.end;
        }
    }
}
