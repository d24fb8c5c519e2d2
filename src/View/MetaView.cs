using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// The root of the scene's views: holds the sub-views (overlays, HUD, audio ...) as components of its children.
    /// </summary>
    public class MetaView : MonoBehaviour
    {
        public T GetSubView<T>()
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
