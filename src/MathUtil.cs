using System;

namespace Miraren
{
    public static partial class MathUtil
    {
        public static long FloorToLong(double value)
        {
            return (long)Math.Floor(value);
        }

        /// <summary>
        /// Rounds to the nearest whole number, halves to the even one (as Mathf.RoundToInt).
        /// </summary>
        public static int RoundToInt(this float value)
        {
            return (int)Math.Round(value);
        }

        public static bool NearlyEquals(this float a, float b, float epsilon = 0.0001f)
        {
            return Math.Abs(a - b) <= epsilon;
        }

        public static long Max(long a, long b)
        {
            return Math.Max(a, b);
        }

        public static long Clamp(long value, long min, long max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Rounds to the nearest whole number, halves away from zero.
        /// </summary>
        public static long RoundToLong(double value)
        {
            return (long)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The y of the polyline through points (sorted by x) at x; flat past the first and last point.
        /// </summary>
        public static float GetInterpolationValue(this UnityEngine.Vector2[] points, float x)
        {
            if (x <= points[0].x)
            {
                return points[0].y;
            }
            for (int i = 1; i < points.Length; i++)
            {
                if (x <= points[i].x)
                {
                    UnityEngine.Vector2 a = points[i - 1];
                    UnityEngine.Vector2 b = points[i];
                    return b.x == a.x ? b.y : a.y + (b.y - a.y) * (x - a.x) / (b.x - a.x);
                }
            }
            return points[points.Length - 1].y;
        }

        public static float GetInterpolationValue(UnityEngine.Vector2 p0, UnityEngine.Vector2 p1, UnityEngine.Vector2 p2, UnityEngine.Vector2 p3, float x)
        {
            return GetInterpolationValue(new[] { p0, p1, p2, p3 }, x);
        }
    }
}
