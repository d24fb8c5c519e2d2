using UnityEngine;

namespace Miraren.UI
{
    public static partial class RectTransformExt
    {
        /// <summary>
        /// The canvas a view is drawn on (the nearest above it); with none, throws if
        /// raiseCanvasExcp, else null.
        /// </summary>
        public static Canvas GetCanvas(this Component component, bool raiseCanvasExcp = true)
        {
            if (component is RectTransform rectTransform)
            {
                return rectTransform.GetCanvas(raiseCanvasExcp);
            }
            Canvas canvas = component.GetComponentInParent<Canvas>();
            if (canvas == null && raiseCanvasExcp)
            {
                throw new UnityException("[RectTransformExt].GetCanvas no canvas above " + component.name);
            }
            return canvas;
        }
    }
}
