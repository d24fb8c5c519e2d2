using System.Collections.Generic;

namespace Miraren
{
    public static partial class ArrayUtil
    {
        /// <summary>
        /// Shuffles the whole list in place (ShuffleList).
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list, RandomUtil.Generator random) => list.ShuffleList(random);
    }
}
