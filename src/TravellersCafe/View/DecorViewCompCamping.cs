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

        /// <summary>
        /// A blank prefab has no parts: the anchors and the timer's locator are made here, children of the tent, and the
        /// timer, sleep and wait-at-tent prefabs are blank ones.
        /// </summary>
        void Awake()
        {
            anchorCampingZzz = anchorCampingZzz ?? AddPart("AnchorCampingZzz").gameObject.AddComponent<UIAnchor>();
            anchorWaitAtTentButton = anchorWaitAtTentButton ?? AddPart("AnchorWaitAtTentButton").gameObject.AddComponent<UIAnchor>();
            locCampingTimer = locCampingTimer ?? AddPart("LocCampingTimer");
            campingTimerPrefab = campingTimerPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "camp/camping/prefabs", "CampingTimer");
            campingZzzPrefab = campingZzzPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "camp/camping/prefabs", "CampingZzz");
            waitAtTentButtonPrefab = waitAtTentButtonPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "camp/camping/prefabs", "CampingWaitAtTentButton") { component = typeof(CampingWaitAtTentButton) };
        }

        Transform AddPart(string name)
        {
            Transform part = new GameObject(name).transform;
            part.SetParent(transform, false);
            return part;
        }
    }
}
