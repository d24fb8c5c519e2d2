/*
 * Power, minimum and rounding helpers for IdleNum, computed on its value field or passed on to
 * IdleNum itself.
 */
using System;
using Miraren.Numeric;

namespace Miraren.Util
{
    public static partial class IdleNumUtil
    {
        public static IdleNum Pow(IdleNum x, int power)
        {
            return new IdleNum(Math.Pow(x.value, power));
        }

        public static IdleNum Min(IdleNum a, IdleNum b)
        {
            // When the two are equal, b is returned.
            return a < b ? a : b;
        }

        public static int RoundToInt(IdleNum x)
        {
            // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3.
            return (int)Math.Round(x.value, MidpointRounding.AwayFromZero);
        }

        public static IdleNum RoundBelow1K(IdleNum x)
        {
            return x.RoundBelow1K();
        }
    }
}
