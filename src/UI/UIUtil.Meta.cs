using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIUtil
    {
        /// <summary>
        /// Places and sizes the UI rect so it covers the world box from min to max as the camera
        /// sees it.
        /// </summary>
        public static void MatchRectTransformToBounds(RectTransform rectTrans, Vector3 max, Vector3 min, Camera camera)
        {
            if (rectTrans == null || camera == null)
            {
                return;
            }
            Vector2 screenMax = camera.WorldToScreenPoint(max);
            Vector2 screenMin = camera.WorldToScreenPoint(min);
            rectTrans.position = (screenMax + screenMin) * 0.5f;
            rectTrans.sizeDelta = new Vector2(Mathf.Abs(screenMax.x - screenMin.x), Mathf.Abs(screenMax.y - screenMin.y));
        }
    }
}
