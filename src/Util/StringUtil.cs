using System.Globalization;
using UnityEngine;

namespace Miraren.Util
{
    /// <summary>
    /// Numbers and colours as the texts show them.
    /// </summary>
    public static partial class StringUtil
    {
        static readonly string[] compactSuffixes = { "", "K", "M", "B", "T" };

        /// <summary>
        /// The number with digit grouping (or in the given format). Compact: from 10^compactFromDigits on
        /// (default 4 digits) it is shown in thousands, millions... with one decimal ("12.5K").
        /// </summary>
        public static string ToString(long value, string format = null, bool isCompact = false, float compactFromDigits = 4f)
        {
            if (isCompact && Mathf.Abs(value) >= Mathf.Pow(10f, compactFromDigits))
            {
                double scaled = value;
                int suffix = 0;
                while (System.Math.Abs(scaled) >= 1000d && suffix < compactSuffixes.Length - 1)
                {
                    scaled /= 1000d;
                    suffix++;
                }
                return scaled.ToString("0.#", CultureInfo.InvariantCulture) + compactSuffixes[suffix];
            }
            return value.ToString(format ?? "N0", CultureInfo.InvariantCulture);
        }
    }
}
