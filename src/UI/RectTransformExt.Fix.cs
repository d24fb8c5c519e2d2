using UnityEngine;

namespace Miraren.UI
{
    public static partial class RectTransformExt
    {
        /// <summary>
        /// Sizes the element to width x height world units, keeping its anchors: the world size is divided by the
        /// element's world scale. worldCanvCam is the camera of the world-space canvas it is drawn on; that canvas
        /// shares the world's units, so the camera does not change the conversion.
        /// </summary>
        public static void SetWorldSizeWithCurrentAnchors(this RectTransform rectTransform, float width, float height, Camera worldCanvCam = null)
        {
            Vector3 scale = rectTransform.lossyScale;
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scale.x != 0f ? width / scale.x : width);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scale.y != 0f ? height / scale.y : height);
        }
    }
}
