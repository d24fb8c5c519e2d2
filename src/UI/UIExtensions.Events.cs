using UnityEngine;

namespace Miraren.UI
{
    public static partial class UIExtensions
    {
        /// <summary>
        /// The canvas a view is drawn on (the nearest above it); throws if there is none.
        /// </summary>
        public static Canvas GetCanvas(Component component)
        {
            return RectTransformExt.GetCanvas(component);
        }
    }
}
