using System.Collections.Generic;

namespace Miraren
{
    public static partial class ArrayUtil
    {
        /// <summary>
        /// Shuffles the array in place (Fisher-Yates) with the given generator and returns it.
        /// </summary>
        public static T[] Shuffle<T>(this T[] array, RandomUtil.Generator random)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = random.Range(0, i + 1);
                T swap = array[i];
                array[i] = array[j];
                array[j] = swap;
            }
            return array;
        }

        /// <summary>
        /// Shuffles the list in place (Fisher-Yates) with the given generator and returns it; with numToShuffle
        /// &gt;= 0 only that many leading places are drawn (from the whole list), the rest keep what is left.
        /// </summary>
        public static List<T> ShuffleList<T>(this List<T> list, RandomUtil.Generator random, int numToShuffle = -1)
        {
            for (int i = 0; i < numToShuffle && i < list.Count - 1; i++)
            {
                int j = random.Range(i, list.Count);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
            if (numToShuffle >= 0)
            {
                return list;
            }
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
            return list;
        }
    }
}
