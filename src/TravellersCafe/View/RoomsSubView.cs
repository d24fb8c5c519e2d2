using System.Collections.Generic;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Holds a view per room (its children).
    /// </summary>
    public partial class RoomsSubView : MonoBehaviour
    {
        public RoomCameraScroller roomScroller;

        public RoomView[] GetAllRoomViews()
        {
            return GetComponentsInChildren<RoomView>();
        }

        public RoomView GetRoomViewByTemplateId(string roomTemplateId)
        {
            foreach (RoomView roomView in GetAllRoomViews())
            {
                if (roomView.Room.templateId == roomTemplateId)
                {
                    return roomView;
                }
            }
            return null;
        }

        public RoomView GetRoomViewByUnit(Unit unit)
        {
            return unit == null ? null : GetRoomViewByTemplateId(unit.roomTemplateId);
        }

        /// <summary>
        /// The room whose world area holds the point, or null.
        /// </summary>
        public RoomView GetRoomViewByWorldPos(Vector2 worldPos)
        {
            foreach (RoomView roomView in GetAllRoomViews())
            {
                if (roomView.IsWorldPosInRoom(worldPos))
                {
                    return roomView;
                }
            }
            return null;
        }

        /// <summary>
        /// Where the camera looks to show the room: the middle of its world area.
        /// </summary>
        public Vector2 GetRoomPositionInWorldSpace(string roomTemplateId)
        {
            RoomData roomData = RoomData.GetRoomByTemplateId(roomTemplateId);
            return roomData.worldOrigin + roomData.size * 0.5f;
        }
    }
}
