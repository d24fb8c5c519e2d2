using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// How much a layout made for a reference screen size is scaled on this screen.
    /// </summary>
    public static class AspectRatioScale
    {
        public enum ScaleMode
        {
            None,
            /// <summary>
            /// The whole reference area fits on the screen: a screen narrower than the reference
            /// shrinks it by the ratio of the aspects; a wider one leaves it at 1.
            /// </summary>
            AspectRatioFit,
        }

        public static float GetScale(ScaleMode scaleMode, Vector2 refScreenSize)
        {
            if (scaleMode != ScaleMode.AspectRatioFit || refScreenSize.x <= 0f || refScreenSize.y <= 0f || Screen.height <= 0)
            {
                return 1f;
            }
            float screenAspect = (float)Screen.width / Screen.height;
            float refAspect = refScreenSize.x / refScreenSize.y;
            return Mathf.Min(1f, screenAspect / refAspect);
        }
    }

    /// <summary>
    /// Marks a part of the scene laid out for refScreenSize; its children scale by scaleMode.
    /// </summary>
    public class AspectRatioScaler : MonoBehaviour
    {
        public AspectRatioScale.ScaleMode scaleMode = AspectRatioScale.ScaleMode.AspectRatioFit;
        public Vector2 refScreenSize = new Vector2(1536.75f, 2732f);

        public float GetScale() => AspectRatioScale.GetScale(scaleMode, refScreenSize);
    }
}
