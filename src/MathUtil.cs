using System;

namespace Miraren
{
    public static class MathUtil
    {
        public static long FloorToLong(double value)
        {
            return (long)Math.Floor(value);
        }

        /// <summary>
        /// Rounds to the nearest whole number, halves to the even one (as Mathf.RoundToInt).
        /// </summary>
        public static int RoundToInt(float value)
        {
            return (int)Math.Round(value);
        }

        public static bool NearlyEquals(float a, float b, float epsilon = 0.0001f)
        {
            return Math.Abs(a - b) <= epsilon;
        }

        public static long Max(long a, long b)
        {
            return Math.Max(a, b);
        }
    }
}
