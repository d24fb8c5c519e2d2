/*
 * Turns a store purchase event into on-screen feedback. Once the please-wait canvas closes, it
 * plays chest openings for the purchased loot, then flies each supported reward up from the
 * offer's screen position. MagicChest results open one by one, and every other result is batched
 * into one final opening. GetScreenPosForOffer supplies the fly-up origin.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class GardenModelEventSkyStorePurchasedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, EventData myEventData)
        {
            var eventData = (ModelEventSkyStorePurchasedData) myEventData;
            SkyDebug.Log("[GardenModelEventSkyStorePurchasedViewHandler].PlayInternal Purchased " + eventData.offerId);

            // Polled each frame; nothing below runs while the please-wait canvas shows.
            while (MetaManager.instance.isShowPleaseWaitCanvas)
            {
                yield return null;
            }

            // Missing store data or an unknown offer id leaves offerName null rather than
            // throwing.
            var offer = game.storeManager.skyStoreData?.GetOfferById(eventData.offerId);
            var offerName = (string) offer?.name;
            UIChestOpeningView chestOpeningView = null;
            List<LootChest> openedLoots = null;
            foreach (var lootResult in eventData.lootResults)
            {
                if (lootResult.original.specType == SpecType.MagicChest)
                {
                    // Waits for this chest's play phase to end before the next result is looked
                    // at, so chests open in list order.
                    chestOpeningView = game.PlayChestOpening(gameView, lootResult.expandedLoots, offerName, lootResult.original, false, false);
                    while (chestOpeningView.IsPlaying)
                    {
                        yield return null;
                    }
                }
                else
                {
                    // The list is made lazily, so a purchase of only MagicChests skips the
                    // combined opening. Example: the results coins, chest A, gems play chest A
                    // first, then one opening with coins and gems.
                    if (openedLoots == null)
                    {
                        openedLoots = new List<LootChest>();
                    }
                    openedLoots.Add(lootResult.original);
                }
            }

            if (openedLoots != null)
            {
                chestOpeningView = game.PlayChestOpening(gameView, openedLoots, null, null, false, true);
                while (chestOpeningView.IsPlaying)
                {
                    yield return null;
                }
            }

            // Waits on the last opening that was started. The view is null when there were no
            // results, so the comparison is false and no wait happens.
            while (chestOpeningView?.IsOpen == true)
            {
                yield return null;
            }

            var lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            var pos = GetScreenPosForOffer(game, gameView, eventData.offerId);

            foreach (var lootResult in eventData.lootResults)
            {
                // A result with expanded contents flies each item; otherwise its original loot
                // flies. Types that IsSupportFlyUp rejects are skipped.
                if (lootResult.expandedLoots != null)
                {
                    foreach (var loot in lootResult.expandedLoots)
                    {
                        if (lootGainSubView.IsSupportFlyUp(loot.specType))
                        {
                            lootGainSubView.FlyUpLoot(game, gameView, loot, pos);
                        }
                    }
                }
                else
                {
                    if (lootGainSubView.IsSupportFlyUp(lootResult.original.specType))
                    {
                        lootGainSubView.FlyUpLoot(game, gameView, lootResult.original, pos);
                    }
                }
            }
        }

        private Vector2 GetScreenPosForOffer(GardenGame game, GardenGameView gameView, string offerId)
        {
            var storeView = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlay<StoreView>();
            if (storeView != null)
            {
                // The as-cast gives null for any other tab type, which falls through to the
                // screen-centre fallback.
                var storeTabWidget = storeView.tabWidget.tabWidget.GetTabWidget(storeView.tabWidget.tabWidget.CurTabIndex) as StoreTabSubWidget;
                if (storeTabWidget != null)
                {
                    return storeTabWidget.GetScreenPosByOfferId(offerId);
                }
            }

            // For example, (960, 540) on a 1920x1080 screen.
            return new Vector2(Screen.width / 2f, Screen.height / 2f);
        }
    }
}
