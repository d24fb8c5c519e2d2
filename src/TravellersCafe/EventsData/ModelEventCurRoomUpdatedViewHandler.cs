/*
 * Plays the switch of the current room. It first checks whether the new room is listed as a side
 * room of the old one. It then unfocuses the old room view, asks the room scroller to move to the
 * new room and focuses the new room view. Finally it yields one frame at a time until the scroller
 * stops scrolling, so whoever runs this coroutine waits for the whole transition.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventCurRoomUpdatedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var curRoomUpdateData = eventData as ModelEventCurRoomUpdatedData;
            // The as-cast gives null for any other event type, so a wrong event or an empty new
            // room id ends the coroutine without touching the view.
            if (curRoomUpdateData == null || string.IsNullOrEmpty(curRoomUpdateData.newRoomId))
                yield break;

            var roomsSubView = coreGameView.GetSubView<RoomsSubView>();
            var roomScroller = roomsSubView?.roomScroller;
            if (roomScroller == null)
                yield break;
            
            // Both the sideRooms and sideRoomsToScroll lists of the old room are searched, and a
            // template id match in either one counts as a side-room move.
            var oldRoomData = RoomData.GetRoomByTemplateId(curRoomUpdateData.oldRoomId);
            bool isSideRoom = false;
            if (oldRoomData.sideRooms != null)
            {
                foreach (var data in oldRoomData.sideRooms)
                {
                    if (data.roomTemplateId == curRoomUpdateData.newRoomId)
                    {
                        isSideRoom = true;
                        break;
                    }
                }
            }

            // The second search is skipped once the first list has matched.
            if (!isSideRoom && oldRoomData.sideRoomsToScroll != null)
            {
                foreach (var data in oldRoomData.sideRoomsToScroll)
                {
                    if (data.roomTemplateId == curRoomUpdateData.newRoomId)
                    {
                        isSideRoom = true;
                        break;
                    }
                }
            }
            
            // The old room is unfocused before SetRoom and the new one focused after it. The third
            // SetRoom argument is true only when the new room is not a side room.
            var oldRoomView = roomsSubView.GetRoomViewByTemplateId(curRoomUpdateData.oldRoomId);
            oldRoomView?.OnUnfocus(coreGameView);
            
            // Change Room
            roomScroller.SetRoom(coreGameView, curRoomUpdateData.newRoomId, !isSideRoom);

            var newRoomView = roomsSubView.GetRoomViewByTemplateId(curRoomUpdateData.newRoomId);
            newRoomView?.OnFocus(coreGameView);
            
            // The scroller may still be animating after SetRoom returns, so this loop holds the
            // event until isScrolling turns false.
            while (roomScroller.isScrolling)
            {
                yield return null;
            }
        }
    }

}
