using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class CafeObjectView
    {
        /// <summary>
        /// Where the object is drawn: with the room's objects, or above them (e.g. an item while it drops).
        /// </summary>
        public enum SortLayer
        {
            Normal,
            Above
        }

        public SortLayer CurSortLayer { get; private set; } = SortLayer.Normal;

        public void SetSortLayer(SortLayer sortLayer)
        {
            CurSortLayer = sortLayer;
            foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.sortingLayerName = sortLayer.ToString();
            }
        }

        /// <summary>
        /// Where items this object drops start from: its own position, in its room's space.
        /// </summary>
        public Vector2 GetItemDropFromPositionInRoomSpace()
        {
            RoomView roomView = ParentRoomView;
            return roomView != null ? roomView.WorldToRoomPosition(transform.position) : (Vector2)transform.localPosition;
        }

        public void SetPositionInRoomSpace(Vector2 roomPos)
        {
            RoomView roomView = ParentRoomView;
            transform.position = roomView != null ? roomView.RoomToWorldPosition(roomPos) : roomPos;
        }
    }
}
