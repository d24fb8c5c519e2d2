/*
 * Removes an item's view from its room with no animation. It skips the removal when the event, its
 * room or its item is missing, or when the room has no view.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventItemRemovedViewHandler : ModelEventItemViewHandler
    {
        public override long GetItemId(EventData eventData)
        {
            var itemRemovedData = (ModelEventItemRemovedData) eventData;
            var item = itemRemovedData.item;
            return item.instanceId;
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            // The direct cast throws for a different event type, so the null test below only
            // catches a null event.
            var itemRemovedData = (ModelEventItemRemovedData) eventData;
            if (itemRemovedData == null || itemRemovedData.room == null || itemRemovedData.item == null)
                yield break;
            
            var roomsSubView = coreGameView.GetSubView<RoomsSubView>();
            var roomView = roomsSubView?.GetRoomViewByTemplateId(itemRemovedData.room.templateId);
            // roomView is null-checked here, as in the other handlers.
            if (roomView == null)
                yield break;
            // The view is looked up by the model item itself, not by an id.
            roomView.RemoveItemView(itemRemovedData.item);
        }
    }
}
