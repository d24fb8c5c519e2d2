/*
 * Places a room's named point in the world from its placement data and gives its position in room
 * space or world space.
 */
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A named point of a room view (door, seat, queue spot ...).
    /// </summary>
    public partial class PlacementPoint : Placement
    {
        public PlacementType placementType;
        public RoomView roomView;
        Vector2 roomPos;

        public void Init(RoomView roomView, PlacementData data)
        {
            this.roomView = roomView;
            placementId = data.placementId;
            placementType = data.placementType;
            roomPos = data.pos;
            // The transform is placed once here, while GetPositionInWorldSpace converts again on
            // each call and so follows roomView's current mapping even if the transform is not
            // moved.
            transform.position = roomView.RoomToWorldPosition(roomPos);
        }

        public Vector2 GetPositionInRoomSpace()
        {
            return roomPos;
        }

        public Vector2 GetPositionInWorldSpace()
        {
            return roomView.RoomToWorldPosition(roomPos);
        }
    }
}
