using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The staff promoter's icon button, with an alert while an ads auto promote is worth watching and the
    /// ad cost.
    /// </summary>
    public class StaffPromoterButton : MonoBehaviour
    {
        public UIAnchor anchorAlert;
        public UIResource uiWatchAdsCost;
    }
}
