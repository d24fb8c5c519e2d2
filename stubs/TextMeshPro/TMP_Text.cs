// Stand-in for TextMesh Pro (TMPro): text components that hold their text and measure it with a fixed glyph size; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum VerticalAlignmentOptions
    {
        Top = 0x100,
        Middle = 0x200,
        Bottom = 0x400,
        Baseline = 0x800,
        Geometry = 0x1000,
        Capline = 0x2000
    }

    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;
        public float fontSize { get; set; } = 36f;
        public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;

        /// <summary>The size of the text as of the last mesh update.</summary>
        public Bounds bounds { get; private set; }

        public void SetText(string sourceText, bool isUpdateCache = true)
        {
            text = sourceText;
        }

        public void ForceMeshUpdate()
        {
            bounds = new Bounds(Vector3.zero, GetPreferredValues(text, float.PositiveInfinity, float.PositiveInfinity));
        }

        /// <summary>Glyphs are half the font size wide and lines one font size high; rich-text tags take no room, and lines wrap at width.</summary>
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            float widest = 0f;
            int lines = 0;
            foreach (string line in Regex.Replace(text ?? string.Empty, "<[^>]*>", string.Empty).Split('\n'))
            {
                float lineWidth = line.Length * fontSize * 0.5f;
                lines += lineWidth > width ? Mathf.CeilToInt(lineWidth / width) : 1;
                widest = Mathf.Max(widest, Mathf.Min(lineWidth, width));
            }
            return new Vector2(widest, lines * fontSize);
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
