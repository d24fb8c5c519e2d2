using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// Small helpers on UI components.
    /// </summary>
    public static class UIExtensions
    {
        public static void SetColor(this Graphic graphic, Color color)
        {
            graphic.color = color;
        }
    }
}
