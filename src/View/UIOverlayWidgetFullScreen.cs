using UnityEngine;

namespace Miraren.View
{
    /// <summary>
    /// Marks an overlay that covers the whole screen (the banner ad stays hidden while one is open).
    /// </summary>
    public class UIOverlayWidgetFullScreen : MonoBehaviour
    {
    }
}
