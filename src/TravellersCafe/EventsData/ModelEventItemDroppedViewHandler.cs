/*
 * Shows a dropped item appearing in its room. When the event names an originator, the item view
 * starts at that object's drop-from point and is moved each frame along the path from its
 * GetDropPosition until dropTime seconds pass. It then snaps to the item's final position. Without
 * an originator the view is just created in place. GetItemId reports the dropped item's instance
 * id.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventItemDroppedViewHandler : ModelEventItemViewHandler
    {
        public override long GetItemId(EventData eventData)
        {
            // The direct cast throws InvalidCastException if the event is not an item-dropped
            // event.
            var itemDroppedData = (ModelEventItemDroppedData) eventData;
            var item = itemDroppedData.item;
            return item.instanceId;
        }
        
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            if (eventData == null)
                yield break;
            var itemDroppedData = (ModelEventItemDroppedData) eventData;
            var roomsSubView = coreGameView.GetSubView<RoomsSubView>();
            var roomView = roomsSubView?.GetRoomViewByTemplateId(itemDroppedData.room.templateId);
            if (roomView == null)
                yield break;

            if (itemDroppedData.originator != null)
            {
                var originatorView = roomView.GetCafeObjectView<CafeObjectView>(itemDroppedData.originator.GetInstanceId());
                // If the originator has no view in this room, the drop starts from Vector2.zero in
                // room space.
                var dropFromPos = originatorView?.GetItemDropFromPositionInRoomSpace() ?? Vector2.zero;
                var dropToPos = itemDroppedData.item.pos;

                var itemView = roomView.CreateItemView(coreGame, coreGameView, itemDroppedData.item, dropFromPos);
                if (itemView == null)
                    yield break;

                float elapsedTime = 0f;
                var dropTime = itemView.dropTime;
                // The check is <=, so the last sampled time can fall just short of dropTime. For
                // example, with dropTime 0.5 and frames of 0.2 s, positions are sampled at 0, 0.2
                // and 0.4. Elapsed then reaches 0.6 and the loop ends. The snap to dropToPos after
                // the loop makes sure the item lands exactly.
                while (elapsedTime <= dropTime)
                {
                    var dropPos = itemView.GetDropPosition(dropFromPos, dropToPos, elapsedTime);
                    itemView.SetPositionInRoomSpace(dropPos);
                    // The item draws on the Above layer while falling and returns to Normal once
                    // it lands.
                    itemView.SetSortLayer(CafeObjectView.SortLayer.Above);
                    elapsedTime += Time.deltaTime;
                    yield return null;
                }
                itemView.SetPositionInRoomSpace(dropToPos);
                itemView.SetSortLayer(CafeObjectView.SortLayer.Normal);
            }
            else
            {
                // No originator means no animation: the view is created directly at the item's
                // stored position.
                var itemView = roomView.CreateItemView(coreGame, coreGameView, itemDroppedData.item, itemDroppedData.item.pos);
                if (itemView != null)
                {
                    itemView.SetSortLayer(CafeObjectView.SortLayer.Normal);
                }
            }
        }
    }
}
