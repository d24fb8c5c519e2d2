/*
 * Changes one HSV component of a colour. Each public method converts RGB to hue, saturation and
 * value with ToHSV, replaces one component, and rebuilds the colour with FromHSV, keeping alpha.
 * Hue is held as a fraction from 0 to 1 rather than in degrees.
 */
using UnityEngine;

namespace Miraren.Util
{
    public static partial class ColorUtil
    {
        /// <summary>
        /// The colour with its HSV saturation set to saturation (0..1), hue, brightness and alpha kept.
        /// </summary>
        public static Color WithSaturation(Color color, float saturation)
        {
            // A grey has hue 0, so raising its saturation tints it red: grey 0.5 with saturation 1
            // becomes (0.5, 0, 0).
            ToHSV(color, out float h, out _, out float v);
            return FromHSV(h, saturation, v, color.a);
        }

        /// <summary>
        /// The colour with its HSV brightness (value) set to brightness (0..1), hue, saturation and alpha kept.
        /// </summary>
        public static Color WithBrightness(Color color, float brightness)
        {
            ToHSV(color, out float h, out float s, out _);
            return FromHSV(h, s, brightness, color.a);
        }

        static void ToHSV(Color color, out float h, out float s, out float v)
        {
            float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
            float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
            // delta is the spread between the largest and smallest channel. It is zero for greys,
            // which have no hue.
            float delta = max - min;
            v = max;
            // Black has max 0, so saturation is set to 0 instead of dividing by zero.
            s = max > 0f ? delta / max : 0f;
            if (delta <= 0f)
            {
                h = 0f;
            }
            else if (max == color.r)
            {
                // This can go negative: magenta (1, 0, 1) gives -1/6, which the wrap below turns
                // into 5/6.
                h = ((color.g - color.b) / delta) / 6f;
            }
            else if (max == color.g)
            {
                // Offsets 2 and 4 place colours led by green and by blue at one third and two
                // thirds of the hue circle.
                h = (2f + (color.b - color.r) / delta) / 6f;
            }
            else
            {
                h = (4f + (color.r - color.g) / delta) / 6f;
            }
            if (h < 0f)
            {
                h += 1f;
            }
        }

        static Color FromHSV(float h, float s, float v, float a)
        {
            float sector = h * 6f;
            // The % 6 makes a hue of exactly 1 fall into sector 0, the same red as hue 0.
            int i = Mathf.FloorToInt(sector) % 6;
            float f = sector - Mathf.FloorToInt(sector);
            // p, q and t are the lowest, falling and rising channels of the sector. For pure red
            // at full saturation and value, hue 0 gives f 0, so t and p are 0 and case 0 returns
            // (1, 0, 0).
            float p = v * (1f - s);
            float q = v * (1f - s * f);
            float t = v * (1f - s * (1f - f));
            switch (i)
            {
                case 0: return new Color(v, t, p, a);
                case 1: return new Color(q, v, p, a);
                case 2: return new Color(p, v, t, a);
                case 3: return new Color(p, q, v, a);
                case 4: return new Color(t, p, v, a);
                default: return new Color(v, p, q, a);
            }
        }
    }
}
