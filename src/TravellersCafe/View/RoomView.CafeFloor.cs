using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class RoomView
    {
        /// <summary>
        /// The room's own point and UI layer (icons and buttons over its objects).
        /// </summary>
        public Transform origin;
        public Transform uiParent;
        /// <summary>
        /// Where the room's background is placed; a live event may show another one for a while.
        /// </summary>
        public UIAnchor anchorRoomBg;

        public GameObject CurRoomBg { get; set; }
        public GameObject HidingRoomBg { get; set; }
        public SkyAssetPrefab OverrideRoomBgPrefab { get; set; }
        public Coroutine RoomBgTransitionCoroutine { get; set; }
    }
}
