using System;
using System.Collections.Generic;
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
        /// What each requester (a guide, an open store) wants the HUD to show: currencies, the
        /// play button, the scene switch.
        /// </summary>
        readonly Dictionary<string, bool[]> headsUpDisplayRequests = new Dictionary<string, bool[]>();

        /// <summary>
        /// Asks the HUD to show or hide its parts; a part shows only while no requester hides it.
        /// Showing all parts withdraws the request.
        /// </summary>
        public void SetHeadsUpDisplay(string requesterId, bool displayCurrency, bool displayPlay = true, bool displaySwitch = true)
        {
            if (displayCurrency && displayPlay && displaySwitch)
            {
                headsUpDisplayRequests.Remove(requesterId);
            }
            else
            {
                headsUpDisplayRequests[requesterId] = new[] { displayCurrency, displayPlay, displaySwitch };
            }
        }

        public bool IsHeadsUpDisplayCurrency() => IsHeadsUpDisplayPartShown(0);

        public bool IsHeadsUpDisplayPlay() => IsHeadsUpDisplayPartShown(1);

        public bool IsHeadsUpDisplaySwitch() => IsHeadsUpDisplayPartShown(2);

        bool IsHeadsUpDisplayPartShown(int part)
        {
            foreach (bool[] request in headsUpDisplayRequests.Values)
            {
                if (!request[part])
                {
                    return false;
                }
            }
            return true;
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
