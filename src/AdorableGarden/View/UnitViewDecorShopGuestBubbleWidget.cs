using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The bubble over a decor shop guest: it shows the time left until the shop's offers reset,
    /// and remembers the whole seconds it last showed.
    /// </summary>
    public class UnitViewDecorShopGuestBubbleWidget : MonoBehaviour
    {
        public UITimer resetTimer;
        public long lastSecondsShown = -1;
    }
}
