/*
 * Applies a live event purchase to the view. Resource views are synced for the cost, and then for
 * the rewards after an optional loot gain animation. When the rewards are null, a floating error
 * text is shown instead of any reward handling.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventLiveEventPurchasedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var myEventData = eventData as ModelEventLiveEventPurchasedData;
            // The cost is synced whether or not the purchase produced rewards.
            if (myEventData.cost != null)
            {
                ViewUtil.SyncAllResourceViewsByChest(coreGame, coreGameView, myEventData.cost);
            }

            if (myEventData.rewards != null)
            {
                SkyDebug.Log("[ModelEventLiveEventPurchasedViewHandler] Successfully purchased: " + myEventData.offerId);
                // When isAutoShowLootGain is false, the rewards are synced at once without an
                // animation; otherwise the coroutine first waits for the loot gain callback.
                if (myEventData.isAutoShowLootGain)
                {
                    bool isLootGainDone = false;
                    coreGameView.GetSubView<LootGainSubView>()
                        .PlayLootGain(coreGame, coreGameView, myEventData.rewards, null, new LootGainSubView.LootGainOverlayOptions(),
                            true, new LootGainSubView.FlyupOptions(), () => { isLootGainDone = true; });

                    while (!isLootGainDone)
                    {
                        yield return null;
                    }
                }
                ViewUtil.SyncAllResourceViewsByChests(coreGame, coreGameView, myEventData.rewards);
            }
            else
            {
                UIUtil.AddFloatingText(I2.Loc.ScriptLocalization.Error.Word);
            }
        }
    }
}
