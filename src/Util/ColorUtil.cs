using UnityEngine;

namespace Miraren.Util
{
    public static partial class ColorUtil
    {
        /// <summary>
        /// Sets the renderer's alpha, keeping its colour.
        /// </summary>
        public static void SetAlpha(SpriteRenderer renderer, float alpha)
        {
            Color color = renderer.color;
            color.a = alpha;
            renderer.color = color;
        }
    }
}
