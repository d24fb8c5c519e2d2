// Stand-in for the HSBColor Unity community script (a colour as hue, saturation, brightness and alpha).
namespace UnityEngine
{
    /// <summary>
    /// A colour as hue, saturation and brightness (each 0..1) and alpha; converts to and from
    /// Color for real.
    /// </summary>
    public struct HSBColor
    {
        public float h;
        public float s;
        public float b;
        public float a;

        public HSBColor(float h, float s, float b, float a = 1f)
        {
            this.h = h;
            this.s = s;
            this.b = b;
            this.a = a;
        }

        public HSBColor(Color color)
        {
            this = FromColor(color);
        }

        public static HSBColor FromColor(Color color)
        {
            float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
            float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
            float delta = max - min;
            float hue = 0f;
            if (delta > 0f)
            {
                if (max == color.r)
                {
                    hue = (color.g - color.b) / delta;
                }
                else if (max == color.g)
                {
                    hue = 2f + (color.b - color.r) / delta;
                }
                else
                {
                    hue = 4f + (color.r - color.g) / delta;
                }
                hue /= 6f;
                if (hue < 0f)
                {
                    hue += 1f;
                }
            }
            float saturation = max > 0f ? delta / max : 0f;
            return new HSBColor(hue, saturation, max, color.a);
        }

        /// <summary>
        /// Saturation and brightness are clamped to 0..1 first, so scaled values stay colours.
        /// </summary>
        public Color ToColor()
        {
            float sat = Mathf.Clamp01(s);
            float bri = Mathf.Clamp01(b);
            if (sat <= 0f)
            {
                return new Color(bri, bri, bri, a);
            }
            float hue = (h - System.MathF.Floor(h)) * 6f;
            int sector = (int)System.MathF.Floor(hue) % 6;
            float f = hue - System.MathF.Floor(hue);
            float p = bri * (1f - sat);
            float q = bri * (1f - sat * f);
            float t = bri * (1f - sat * (1f - f));
            switch (sector)
            {
                case 0: return new Color(bri, t, p, a);
                case 1: return new Color(q, bri, p, a);
                case 2: return new Color(p, bri, t, a);
                case 3: return new Color(p, q, bri, a);
                case 4: return new Color(t, p, bri, a);
                default: return new Color(bri, p, q, a);
            }
        }

        public static Color ToColor(HSBColor hsbColor) => hsbColor.ToColor();
    }
}
