using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A camp tent's view of who camps in it.
    /// </summary>
    public class DecorViewCompCamping : DecorViewComp
    {
        /// <summary>
        /// The wait-at-tent button's tap, passed on as a tap on the tent.
        /// </summary>
        public void ViewEventDecorClicked() => OnViewEventDecorClicked();

        public UIAnchor anchorCampingZzz;
        public UIAnchor anchorWaitAtTentButton;
        public CampingTimer campingTimer;
        public SkyAssetPrefab campingTimerPrefab;
        public SkyAssetPrefab campingZzzPrefab;
        public Transform locCampingTimer;
        public CampingWaitAtTentButton waitAtTentButton;
        public SkyAssetPrefab waitAtTentButtonPrefab;
    }
}
