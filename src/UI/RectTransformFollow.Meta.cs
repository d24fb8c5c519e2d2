using UnityEngine;

namespace Miraren.UI
{
    public static partial class RectTransformExt
    {
        /// <summary>
        /// The canvas the component is drawn on; with none, throws if raiseCanvasExcp, else null.
        /// </summary>
        public static Canvas GetCanvas(this Component component, bool raiseCanvasExcp = true)
        {
            Canvas canvas = component.GetComponentInParent<Canvas>();
            if (canvas == null && raiseCanvasExcp)
            {
                throw new UnityException("[RectTransformExt].GetCanvas no canvas above " + component.name);
            }
            return canvas;
        }
    }
}
