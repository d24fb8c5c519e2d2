/*
 * Keeps a two-value barn counter: slot 0 is the stored item count and slot 1 is the capacity. The
 * sender calls OnItemSend when an icon starts flying here and OnItemReceived when it lands.
 * Arrivals update the count only when their timestamp is newer than LastTimeStamp, which
 * initialization resets to 0. Decreases from selling come from the model event instead.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SanctuaryBarnItemReceiverController
    {
        public static void OnInitialize(CoreGame game, CoreGameView view, SanctuaryBarnItemReceiver receiver)
        {
            // Passing false keeps the local position, rotation and scale instead of preserving the
            // world placement.
            receiver.transform.SetParent(view.GetSubView<HeadsUpDisplaySubView>().hiddenResourcesParent, false);
            int barnItemCount = game.GetAllBarnItemCount();
            receiver.countText.SetMultiValue(0, barnItemCount);
            receiver.LastTimeStamp = 0;
        }

        public static void OnItemSend(CoreGame game, CoreGameView gameView, SanctuaryBarnItemReceiver receiver, int oldValue, int newValue, long timeStamp)
        {
            DecorData decorData = DecorData.GetDecorById(game.GetDecorSlot(CoreGameSettings.GetSettings().sanctuaryBarnDecorSlotId).curDecorId);
            // With no decor in the barn slot, this returns before setting the icon, refreshing
            // capacity and firing onItemSend.
            if (decorData == null)
                return;

            receiver.anchorIcon.SetPrefab(decorData.decorThumbnailPrefab);
            receiver.anchorIcon.AddChild();

            // Capacity is the summed perk value rounded to an int.
            int maxBarnCount = game.CountPerkValue(SpecType.SanctuaryBarnItemMax).RoundToInt();
            receiver.countText.SetMultiValue(1, maxBarnCount);

            receiver.onItemSend?.Invoke();
        }

        public static void OnItemReceived(CoreGame game, CoreGameView gameView, SanctuaryBarnItemReceiver receiver, int oldValue, int newValue, long timeStamp)
        {
            // An out-of-order arrival does not overwrite a newer count. With stamps 5 then 3, the
            // second leaves the count alone but still fires onItemReceived.
            if (timeStamp > receiver.LastTimeStamp)
            {
                receiver.countText.SetMultiValue(0, newValue);
                receiver.LastTimeStamp = timeStamp;
            }

            receiver.onItemReceived?.Invoke();
        }

        public static void OnModelEventBarnItemUpdated(CoreGame game, CoreGameView gameView, SanctuaryBarnItemReceiver receiver, ModelEventBarnItemUpdatedData eventData)
        {
            // Sold case
            if (eventData.newBarnTotalCount < eventData.oldBarnTotalCount)
            {
                // The total is re-read from the game rather than taken from the event.
                int barnItemCount = game.GetAllBarnItemCount();
                receiver.countText.SetMultiValue(0, barnItemCount);
            }
            // Additional barn item case will be handled by SanctuaryBarnItemSenderController
        }
    }
}
