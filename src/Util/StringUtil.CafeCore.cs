/*
 * Wraps a value in a rich-text colour tag whose hex code is built from the colour's red, green,
 * blue and alpha channels.
 */
using UnityEngine;

namespace Miraren.Util
{
    public static partial class StringUtil
    {
        /// <summary>
        /// The value as rich text in the colour ("&lt;color=#RRGGBBAA&gt;value&lt;/color&gt;").
        /// </summary>
        public static string ToRichTextColor(this object value, Color color)
        {
            return "<color=#" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b) + ToHex(color.a) + ">" + value + "</color>";
        }

        static string ToHex(float channel)
        {
            // A channel outside 0 to 1 is clamped, so 1.2 gives 306, then 255, shown as "FF".
            return Mathf.Clamp(Mathf.RoundToInt(channel * 255f), 0, 255).ToString("X2");
        }
    }
}
