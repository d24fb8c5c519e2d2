using UnityEngine;

namespace Miraren.UI
{
    public static partial class RectTransformExt
    {
        /// <summary>
        /// The transform as a UI rect; null if it is not one.
        /// </summary>
        public static RectTransform AsRectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        /// <summary>
        /// The UI rect's area in its own space; a plain transform has none (an empty rect).
        /// </summary>
        public static Rect GetRect(this Transform transform)
        {
            return transform is RectTransform rectTransform ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Where the element's pivot is on screen, as its canvas's camera sees it (an overlay
        /// canvas, with no camera, draws world points at their screen place).
        /// </summary>
        public static Vector2 GetScreenPos(this RectTransform rectTransform)
        {
            Camera camera = rectTransform.GetCanvas().worldCamera;
            return camera != null ? (Vector2)camera.WorldToScreenPoint(rectTransform.position) : (Vector2)rectTransform.position;
        }

        /// <summary>
        /// A screen point in the transform's local space, through its canvas's camera.
        /// </summary>
        public static Vector2 ScreenToLocalPoint(this Transform transform, Vector2 screenPos)
        {
            Camera camera = transform.GetCanvas().worldCamera;
            Vector3 worldPos = camera != null ? camera.ScreenToWorldPoint(screenPos) : (Vector3)screenPos;
            return transform.InverseTransformPoint(worldPos);
        }
    }
}
