/*
 * Shows the outcome of a general store purchase. An empty error plays the reward loot gain, waits
 * for its callback and then syncs resource views. The not-ready error shows a localized popup, and
 * any other error shows floating error text and logs it.
 */
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;
using System.Collections;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventGeneralStorePurchaseDoneViewHandler : ModelEventViewHandler
    {
        public ModelEventGeneralStorePurchaseDoneViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventGeneralStorePurchaseDoneData myEventData = eventData as ModelEventGeneralStorePurchaseDoneData;
            GeneralStorePurchaseResult purchaseResult = myEventData.result;

            // Null and empty error strings both count as success.
            if (string.IsNullOrEmpty(purchaseResult.error))
            {
                //Success
                SkyDebug.Log("[ModelEventGeneralStorePurchaseDoneViewHandler] Successfully purchased: " + myEventData.offerId);

                //Play LootGain
                bool isLootGainDone = false;
                // The completion callback only sets a flag, and the loop below polls it each frame
                // so the coroutine can wait on a callback-based API.
                coreGameView.GetSubView<LootGainSubView>().PlayLootGain(coreGame, coreGameView, purchaseResult.rewards, purchaseResult.postResourceManager, 
                    new LootGainSubView.LootGainOverlayOptions() { showItemListOnly=true }, true, new LootGainSubView.FlyupOptions(), () =>
                {
                    isLootGainDone = true;
                });
                
                while (isLootGainDone == false)
                    yield return null;

                // Resource views are synced only after the loot gain has finished, so the shown
                // values change after the animation rather than before it.
                ViewUtil.SyncAllResourceViewsByChests(coreGame, coreGameView, purchaseResult.rewards);
            }
            else if(purchaseResult.error == "OFFER_NOT_READY")
            {
                //Offer time is not yet expired. Probably on level lag; apologize politally and make user go away
                PopupMessageManager.instance.PopupMessage(ScriptLocalization.Error.PreviouslyPurchased, ScriptLocalization.Error.PreviouslyPurchasedDes,
                    ScriptLocalization.Word.Ok);
            }
            else
            {
                //Display generic error message
                UIUtil.AddFloatingText(ScriptLocalization.Error.Word);

                // The raw error string is logged so it can be told apart from the generic text
                // shown to the player.
                SkyDebug.LogError("[ModelEventGeneralStorePurchaseDoneViewHandler] Purchase error: " + purchaseResult.error);
            }
        }
    }
}
