/*
 * Sets a SpriteRenderer's whole tint, alpha included, through an extension call.
 */
using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIExtensions
    {
        public static void SetColor(this SpriteRenderer spriteRenderer, Color color)
        {
            spriteRenderer.color = color;
        }
    }
}
