using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's icon when a crafted item can be claimed.
    /// </summary>
    public class DecorViewCompSanctuaryMakerCanClaim : DecorViewCompUIIcon
    {
        public UIAnchor anchorAlert;
        public GameObject iconInstance;
        public bool isAlertDisplayed;
        public int updateFrameCount;
    }
}
