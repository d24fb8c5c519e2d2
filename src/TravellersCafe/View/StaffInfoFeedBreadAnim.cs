using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A bread flying to a staff when fed.
    /// </summary>
    public partial class StaffInfoFeedBreadAnim : MonoBehaviour
    {
        public UIAnchor anchorBread;
        public Transform endPointTrans;
        public Transform startPointTrans;
    }
}
