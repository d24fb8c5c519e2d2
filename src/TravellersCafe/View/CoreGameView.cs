using System;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe's view root; its sub-views (rooms ...) are components on its children.
    /// </summary>
    public partial class CoreGameView : MonoBehaviour
    {
        /// <summary>
        /// Where the game's UI (HUD, tutorial layer ...) sits.
        /// </summary>
        public Transform uiParent;

        public Action<ViewEventStaffPromoterAutoPromoteClickedData> ViewEventStaffPromoterAutoPromoteClicked;
        public Action<ViewEventLiveEventNotificationClickedData> ViewEventLiveEventNotificaitonClicked;

        public T GetSubView<T>()
        {
            return GetComponentInChildren<T>();
        }

        public RoomView GetRoomViewByRoomId(string roomTemplateId)
        {
            return GetSubView<RoomsSubView>()?.GetRoomViewByTemplateId(roomTemplateId);
        }

        public RoomView GetRoomViewByPlacementId(string placementId)
        {
            foreach (RoomView roomView in GetSubView<RoomsSubView>().GetAllRoomViews())
            {
                if (roomView.GetPlacementPoint(placementId) != null)
                {
                    return roomView;
                }
            }
            return null;
        }

        public PlacementPoint GetPlacementPointById(string placementId)
        {
            return GetRoomViewByPlacementId(placementId)?.GetPlacementPoint(placementId);
        }

        public UnitView GetUnitView(string unitInstanceId)
        {
            return GetCafeObjectViewByInstanceId<UnitView>(unitInstanceId);
        }

        public DecorView GetDecorSlotView(string decorSlotId)
        {
            return GetCafeObjectViewByInstanceId<DecorView>(decorSlotId);
        }

        /// <summary>
        /// The view of that model object (unit or decor slot) in whichever room shows it, or null.
        /// </summary>
        public T GetCafeObjectViewByInstanceId<T>(string instanceId) where T : CafeObjectView
        {
            foreach (RoomView roomView in GetSubView<RoomsSubView>().GetAllRoomViews())
            {
                if (roomView.GetCafeObjectView(instanceId) is T view)
                {
                    return view;
                }
            }
            return null;
        }
    }
}
