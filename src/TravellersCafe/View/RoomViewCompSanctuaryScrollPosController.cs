/*
 * Keeps a room view's horizontal position tied to the room scroller. On initialize it stores on
 * the component the placement point named by the room template's originPlacementId and the
 * scroller itself, then positions the room once. Each update repeats that positioning. While the
 * scroller is scrolling, the room follows the room camera's x. When the current room changes, it
 * snaps to the scroller's own x and tells the scroller to set the room if the new room is the
 * sanctuary room; otherwise it follows the camera.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class RoomViewCompSanctuaryScrollPosController : RoomViewCompController
    {
        public override void OnInitialize(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
            base.OnInitialize(game, gameView, roomView, comp);
            var scrollComp = comp as RoomViewCompSanctuaryScrollPos;
            
            var roomsSubView = gameView.GetSubView<RoomsSubView>();
            var room = RoomData.GetRoomByTemplateId(roomView.Room.templateId);
            // Both references must be set before UpdateRoomPosition runs, because the follow and
            // snap helpers write through them.
            scrollComp.RoomPlacementPoint = roomsSubView.GetPlacementPointById(room.originPlacementId);
            scrollComp.RoomScroller = roomsSubView.roomScroller;

            UpdateRoomPosition(game, gameView, roomView, comp);
        }

        public override void OnUpdate(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp, float deltaTime)
        {
            base.OnUpdate(game, gameView, roomView, comp, deltaTime);
            
            UpdateRoomPosition(game, gameView, roomView, comp);
        }
        
        private void UpdateRoomPosition(CoreGame game, CoreGameView gameView, RoomView roomView, RoomViewComp comp)
        {
            var scrollComp = comp as RoomViewCompSanctuaryScrollPos;
            // Nothing moves if the component is not a RoomViewCompSanctuaryScrollPos or has no
            // scroller assigned.
            var roomScroller = scrollComp?.RoomScroller;
            if (roomScroller == null)
                return;

            if (roomScroller.isScrolling)
            {
                FollowRoomCameraPos(scrollComp);
                return;
            }

            // CurRoomId on the component records the last room handled, so the snap or follow runs
            // once per room change instead of every frame; e.g. after a switch to the sanctuary
            // room it snaps once, and later frames skip until the room changes again or a scroll
            // starts.
            if (game.CurRoomId != scrollComp.CurRoomId)
            {
                if (game.CurRoomId == CoreGameSettings.GetSettings().sanctuaryRoomId)
                {
                    SnapToOriginalPos(scrollComp);
                    roomScroller.SetRoom(gameView, game.CurRoomId, true);
                }
                else
                {
                    FollowRoomCameraPos(scrollComp);
                }
                
                scrollComp.CurRoomId = game.CurRoomId;
            }
        }

        private void FollowRoomCameraPos(RoomViewCompSanctuaryScrollPos scrollComp)
        {
            // Only x comes from the camera, while y and z stay those of the room view; the room
            // view then copies the placement point's position so the two stay aligned.
            scrollComp.RoomPlacementPoint.transform.position =  new Vector3(scrollComp.RoomScroller.roomCamera.transform.position.x, scrollComp.RoomView.transform.position.y, scrollComp.RoomView.transform.position.z);
            scrollComp.RoomView.transform.position = scrollComp.RoomPlacementPoint.transform.position;
        }

        private void SnapToOriginalPos(RoomViewCompSanctuaryScrollPos scrollComp)
        {
            // Same as FollowRoomCameraPos except that x comes from the scroller's own transform
            // rather than from its camera.
            scrollComp.RoomPlacementPoint.transform.position =  new Vector3(scrollComp.RoomScroller.transform.position.x, scrollComp.RoomView.transform.position.y, scrollComp.RoomView.transform.position.z);
            scrollComp.RoomView.transform.position = scrollComp.RoomPlacementPoint.transform.position;
        }
    }
}
