/*
 * Removes the on-screen view of an item the model removed, looked up by the item's instance id;
 * events that carry no item are skipped.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public class GardenModelEventItemRemovedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, EventData eventData)
        {
            // The cast throws InvalidCastException if a different event data type is passed in.
            Miraren.AdorableGarden.EventsData.ModelEventItemRemovedData data = (Miraren.AdorableGarden.EventsData.ModelEventItemRemovedData)eventData;
            if (data.item == null) yield break;
            Item item = data.item;
            gameView.GetSubView<ItemsSubView>().RemoveItemView(game, gameView, item.instanceId);
        }
    }
}
