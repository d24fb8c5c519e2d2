using System.Collections.Generic;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Holds a view per room (its children).
    /// </summary>
    public class RoomsSubView : MonoBehaviour
    {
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
    }
}
