using FixMath.NET;

namespace Miraren
{
    public static class Fix64Util
    {
        /// <summary>
        /// Percent(40) is 0.4.
        /// </summary>
        public static Fix64 Percent(long percent)
        {
            return (Fix64)percent / (Fix64)100L;
        }

        /// <summary>
        /// A value from min up to max, drawn from the generator.
        /// </summary>
        public static Fix64 Range(global::RandomUtil.Generator random, Fix64 min, Fix64 max)
        {
            return min + (max - min) * (Fix64)random.NextDouble();
        }

        public static int RoundToInt(Fix64 value)
        {
            return (int)(long)Fix64.Round(value);
        }

        public static int CeilToInt(Fix64 value)
        {
            return (int)(long)Fix64.Ceiling(value);
        }
    }
}
