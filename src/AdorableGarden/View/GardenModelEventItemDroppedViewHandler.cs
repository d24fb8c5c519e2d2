/*
 * Creates the view object for an item the model dropped onto a floor, using the event's placement
 * settings. Nothing happens if the floor or the item can no longer be found by its id.
 */
using DG.Tweening;
using Miraren;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class GardenModelEventItemDroppedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, EventData myEventData)
        {
            ModelEventItemDroppedData eventData = (ModelEventItemDroppedData)myEventData;
            SkyDebug.LogWarning($"[GardenModelEventItemDroppedViewHandler].PlayInternal {eventData.itemInstanceId}");
            Floor floor = game.floorManager.GetFloor(eventData.floorId);
            // The floor or the item may be gone by the time the event plays; either miss ends the
            // routine quietly with no view created.
            if(floor == null) {
                yield break;
            }

            Item item = floor.itemsManager.Get(eventData.itemInstanceId);
            if(item == null) {
                yield break;
            }
            gameView.GetSubView<ItemsSubView>().CreateItemView(game, gameView, item, eventData.placementSettings);
        }
    }
}
