namespace Miraren
{
    public static class TooltipConstants
    {
        /// <summary>
        /// Colours of tooltip values: levels and their gains, secondary text, warnings.
        /// </summary>
        public enum ColorType
        {
            Level,
            Gray,
            Red,
        }

        public static string GetColorHex(ColorType colorType)
        {
            switch (colorType)
            {
                case ColorType.Gray:
                    return "#8C8C8C";
                case ColorType.Red:
                    return "#E0453A";
                default:
                    return "#3FA34D";
            }
        }

        /// <summary>
        /// Wraps the text in a rich-text colour tag; empty text stays empty.
        /// </summary>
        public static string ToColorString(this string text, ColorType colorType)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return "<color=" + GetColorHex(colorType) + ">" + text + "</color>";
        }
    }
}
