/*
 * Gives an IdleNum's absolute value by applying Math.Abs to its value field.
 */
using System;
using Miraren.Numeric;

namespace Miraren.Util
{
    public static partial class IdleNumUtil
    {
        public static IdleNum Abs(IdleNum x)
        {
            return new IdleNum(Math.Abs(x.value));
        }
    }
}
