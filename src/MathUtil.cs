using System;

namespace Miraren
{
    public static class MathUtil
    {
        public static long FloorToLong(double value)
        {
            return (long)Math.Floor(value);
        }
    }
}
