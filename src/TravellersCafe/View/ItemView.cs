using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one item lying in a room (coins, tokens ...) until it is picked up; a dropped item falls in an arc
    /// from whoever dropped it.
    /// </summary>
    public class ItemView : CafeObjectView
    {
        public Item item { get; private set; }
        /// <summary>
        /// Seconds the fall from the dropper takes.
        /// </summary>
        public float dropTime = 0.5f;
        /// <summary>
        /// How high above the straight line the fall arcs, in room units.
        /// </summary>
        public float dropHeight = 1f;
        RoomView roomView;

        public void Init(RoomView roomView, Item item, Vector2 roomPos)
        {
            this.roomView = roomView;
            this.item = item;
            instanceId = item.GetInstanceId();
            SetPositionInRoomSpace(roomPos);
        }

        /// <summary>
        /// Where the falling item is after elapsedTime: along the line from from to to, lifted by an arc.
        /// </summary>
        public Vector2 GetDropPosition(Vector2 from, Vector2 to, float elapsedTime)
        {
            float t = dropTime > 0f ? Mathf.Clamp01(elapsedTime / dropTime) : 1f;
            Vector2 pos = Vector2.Lerp(from, to, t);
            pos.y += dropHeight * 4f * t * (1f - t);
            return pos;
        }

        public void SetPositionInRoomSpace(Vector2 roomPos)
        {
            transform.position = roomView.RoomToWorldPosition(roomPos);
        }

        /// <summary>
        /// The area the item's sprite covers (a point at the item without a sprite).
        /// </summary>
        public Bounds GetBounds()
        {
            SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            return spriteRenderer != null ? spriteRenderer.bounds : new Bounds(transform.position, Vector3.zero);
        }
    }
}
