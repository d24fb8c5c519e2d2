using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A part of an overlay that follows the game (e.g. its resource counters).
    /// </summary>
    public class UIOverlaySubView : MonoBehaviour
    {
    }
}
