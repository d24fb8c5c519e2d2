using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// Small helpers on UI components.
    /// </summary>
    public static partial class UIExtensions
    {
        public static void SetColor(this Graphic graphic, Color color)
        {
            graphic.color = color;
        }

        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            return component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// The camera that draws the component: its canvas's camera, or null for a screen-space or
        /// world object.
        /// </summary>
        public static Camera GetCamera(this Component component)
        {
            Canvas canvas = component.GetComponentInParent<Canvas>();
            return canvas != null ? canvas.worldCamera : null;
        }
    }
}
