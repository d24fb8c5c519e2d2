using System;
using Miraren.AdorableGarden.EventsData;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class BaseGameView
    {
        public Action<ViewEventSkyStoreUpdateRequestedData> ViewEventSkyStoreUpdateRequested;
        public Action<ViewEventSkyStorePurchaseRequestedData> ViewEventSkyStorePurchaseRequested;
        public Action<ViewEventItemBoxClaimData> ViewEventItemBoxClaim;
        public Action<ViewEventItemPressedData> ViewEventItemPressed;

        Transform roomUi;
        Transform lootGainUi;

        /// <summary>
        /// Where the UI that follows the rooms (item boxes, floor buttons) is put; the view's UI
        /// parent when the scene sets none.
        /// </summary>
        public Transform roomUiParent
        {
            get { return roomUi != null ? roomUi : uiParent; }
            set { roomUi = value; }
        }

        /// <summary>
        /// Where loot gain icons fly; the view's UI parent when the scene sets none.
        /// </summary>
        public Transform lootGainUiParent
        {
            get { return lootGainUi != null ? lootGainUi : uiParent; }
            set { lootGainUi = value; }
        }

        /// <summary>
        /// What the HUD shows now (currencies, the play button, the scene switch), as the last
        /// view or guide to ask set it, and who that was.
        /// </summary>
        public bool isHeadsUpDisplayCurrency = true;
        public bool isHeadsUpDisplayPlay = true;
        public bool isHeadsUpDisplaySwitch = true;
        public string headsUpDisplayRequesterId;

        /// <summary>
        /// Shows or hides the HUD's parts; each call sets all three.
        /// </summary>
        public void SetHeadsUpDisplay(string requesterId, bool displayCurrency = false, bool displayPlay = true, bool displaySwitch = true)
        {
            headsUpDisplayRequesterId = requesterId;
            isHeadsUpDisplayCurrency = displayCurrency;
            isHeadsUpDisplayPlay = displayPlay;
            isHeadsUpDisplaySwitch = displaySwitch;
        }

        /// <summary>
        /// The screen position of a world position, through the game's camera.
        /// </summary>
        public Vector2 GetPositionInScreenSpace(Vector3 worldPos)
        {
            Camera camera = GetSubView<CameraSubView>()?.targetCamera;
            return camera != null ? (Vector2)camera.WorldToScreenPoint(worldPos) : (Vector2)worldPos;
        }
    }
}
