/*
 * SkyNum helpers for percents, powers and min/max. The int Percent casts to SkyNum before
 * dividing, because 24 / 100 in int arithmetic is 0.
 */
using System;
using Miraren.Numeric;

namespace Miraren
{
    public static class SkyNumUtil
    {
        /// <summary>
        /// Percent(24) is 0.24.
        /// </summary>
        public static SkyNum Percent(SkyNum percent) => percent / 100;

        /// <summary>
        /// 24.Percent() is 0.24.
        /// </summary>
        public static SkyNum Percent(this int percent) => (SkyNum)percent / 100;

        public static SkyNum Pow(SkyNum x, SkyNum y) => Math.Pow((double)x, (double)y);

        /// <summary>
        /// On a tie, Min returns b, and Max below does the same.
        /// </summary>
        public static SkyNum Min(SkyNum a, SkyNum b) => a < b ? a : b;

        public static SkyNum Max(SkyNum a, SkyNum b) => a > b ? a : b;
    }
}
