/*
 * Offers to claim every revealed, unclaimed dig reward for watching an ad. Initialize lists those
 * rewards and the ad cost. A watched ad starts a coroutine that claims the loot, waits for the
 * loot-gain display and then generates a new map. A skipped ad or cancel generates a new map at
 * once, and the dialog closes in every case.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntClaimAllDialogController
    {
        public static void Initialize(GameLogicContext context, TreasureHuntClaimAllDialog dialog, TreasureHuntMap map)
        {
            // The context is kept on the dialog for its later button handlers.
            dialog.Context = context;
            dialog.uiCost.Initialize(context.game, context.view, LootData.Chest.ChestWatchAd(SkyAdsCategory.TreasureHuntFinisher));
            dialog.itemChestPool.ReleaseAll();
            // Lists only spots that have a dig result and are not yet claimed.
            foreach (TreasureHuntDigSpot digSpot in map.digSpots)
            {
                TreasureHuntDigResult digResult = digSpot.digResult;
                if (digResult != null && !digSpot.isClaimed)
                {
                    dialog.itemChestPool.Get<UIChestInfo>().SetChest(context.game, context.view, digResult.reward);
                }
            }
        }

        public static void OnClaimButtonClick(GameLogicContext context, TreasureHuntClaimAllDialog dialog)
        {
            context.ai.WatchAd("TrHunt_Camp_Finisher", SkyAdsCategory.TreasureHuntFinisher, delegate (bool isViewed)
            {
                if (isViewed)
                {
                    // Runs on context.view rather than the dialog, which is closed right after
                    // this branch.
                    context.view.StartCoroutine(ClaimAllRevealedLoot(context));
                }
                else
                {
                    context.ai.GetSubController<TreasureHuntSubController>().GenerateTreasureHuntMap();
                }
                dialog.Close();
            });
        }

        public static void OnCancelButtonClick(GameLogicContext context, TreasureHuntClaimAllDialog dialog)
        {
            context.ai.GetSubController<TreasureHuntSubController>().GenerateTreasureHuntMap();
            dialog.Close();
        }

        private static IEnumerator ClaimAllRevealedLoot(GameLogicContext context)
        {
            TreasureHuntSubController subController = context.ai.GetSubController<TreasureHuntSubController>();
            // The sub-controller does the claiming; only each result's reward is shown.
            List<TreasureHuntDigResult> list = subController.ClaimAllRevealedLoot();
            List<LootData.Chest> rewards = new List<LootData.Chest>(list.Count);
            foreach (TreasureHuntDigResult item in list)
            {
                rewards.Add(item.reward);
            }
            bool isLootGainDone = false;
            // Shows the rewards as an item list without a fly-up; the callback sets the flag
            // polled below.
            context.view.GetSubView<LootGainSubView>().PlayLootGain(context.game, context.view, rewards, null, new LootGainSubView.LootGainOverlayOptions(null, showItemListOnly: true), tryFlyup: false, default(LootGainSubView.FlyupOptions), delegate
            {
                isLootGainDone = true;
            });
            while (!isLootGainDone)
            {
                yield return null;
            }
            // The new map is generated only after the loot display has finished.
            subController.GenerateTreasureHuntMap();
        }
    }
}
