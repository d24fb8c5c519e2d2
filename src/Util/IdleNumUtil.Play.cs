/*
 * Log10 and a power with an IdleNum exponent, both computed by System.Math on the value fields.
 */
using System;
using Miraren.Numeric;

namespace Miraren.Util
{
    public static partial class IdleNumUtil
    {
        public static IdleNum Log10(IdleNum x)
        {
            // Math.Log10 gives negative infinity for 0 and NaN for negatives.
            return new IdleNum(Math.Log10(x.value));
        }

        public static IdleNum Pow(IdleNum x, IdleNum power)
        {
            return new IdleNum(Math.Pow(x.value, power.value));
        }
    }
}
