/*
 * Runs the battle pass tier widget: premium purchase status, the tier scroller, the end-of-pass
 * timer and an animated point counter. TargetBattlePassPoints holds the model's value, and
 * DisplayBattlePassPoints eases toward it in OnUpdate. The easing runs only while
 * IsUpdatingBattlePassPointDisplay is set and the owning overlay is in front, and the loot send
 * and receive callbacks pause and resume it. Button handlers open the purchase or cost-confirm
 * dialogs or raise view events instead of changing the model. IsUpdatePurchaseStatus suppresses
 * the scroll driven by point updates while a scroll driven by a purchase is in progress.
 */
using System;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class BattlePassWidgetExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            InitializePurchaseStatus(game, gameView, battlePassWidget);

            battlePassWidget.scroller.Initialize(game, gameView, battlePassWidget.BattlePassId, true, false);

            UpdateTimer(game, gameView, battlePassWidget);

            // Display starts equal to the target with animation off, so opening the widget shows
            // current points without a count-up.
            battlePassWidget.TargetBattlePassPoints = game.battlePassManager.GetBattlePassPoints(true);
            battlePassWidget.DisplayBattlePassPoints = battlePassWidget.TargetBattlePassPoints;
            battlePassWidget.IsUpdatingBattlePassPointDisplay = false;

            // Registering pointReceiver here is paired with unregistering it in OnUnload, so both
            // must stay in step.
            MetaManager.instance.view.GetSubView<LootGainSubView>().RegisterFlyUpReceiver(battlePassWidget.pointReceiver);
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            MetaManager.instance.view.GetSubView<LootGainSubView>().UnregisterFlyUpReceiver(battlePassWidget.pointReceiver);
            battlePassWidget.battlePassTimer.Unload();
            battlePassWidget.scroller.Unload();
        }

        public static void OnUpdate(GardenGame game, GardenGameView gameView, BattlePassView overlay, BattlePassWidget battlePassWidget, float deltaTime)
        {
            // Nothing animates while another overlay sits above this one; the flag stays set, so
            // easing resumes once this overlay is in front again.
            if (battlePassWidget.IsUpdatingBattlePassPointDisplay && MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay() == overlay)
            {
                var target = battlePassWidget.TargetBattlePassPoints;
                var current = battlePassWidget.DisplayBattlePassPoints;
                if (current != target)
                {
                    var previousValue = current;
                    // CurPointUpdateSpeed is passed by reference as SmoothDamp's velocity, so it
                    // carries easing state from frame to frame. The damped value is then rounded
                    // to a whole point count.
                    current = Mathf.RoundToInt(Mathf.SmoothDamp(current, target, ref battlePassWidget.CurPointUpdateSpeed, battlePassWidget.pointUpdateSmoothTime, float.MaxValue, deltaTime));
                    // Rounding can leave the value stuck near the target. For example, current 99
                    // and target 100 may damp to 99.4 and round back to 99, and stepping by
                    // Sign(1) gives 100, so the count always reaches the target.
                    if (current != target && current == previousValue)
                    {
                        current += (int)Mathf.Sign(target - current);
                    }

                    battlePassWidget.DisplayBattlePassPoints = current;
                    // Scroller progress follows the displayed value, not the target, so the bar
                    // fills along with the counter.
                    battlePassWidget.scroller.UpdateProgress(current);
                }
                else
                {
                    // Once the values match, easing turns off until a points update or a loot
                    // receipt sets the flag again.
                    battlePassWidget.IsUpdatingBattlePassPointDisplay = false;
                }
            }
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            UpdateTimer(game, gameView, battlePassWidget);
        }

        public static void OnBattlePassPurchaseButtonClick(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            // The purchase dialog prefab is loaded from Resources by folder and name.
            var prefab = new SkyAssetPrefab(AssetLoadType.Resources, "meta/battlepass/prefabs", "BattlePassPurchaseDialog");

            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            var overlay = overlaySubView.Create<BattlePassPurchaseDialog>(prefab);
            overlay.Initialize(game, gameView, battlePassWidget.BattlePassId);
            overlaySubView.Open(overlay);
        }

        public static void OnUnlockTierRequested(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, int tierIndex)
        {
            // Cost comes from the definition for the manager's current pass id, not the widget's
            // BattlePassId.
            var battlePassDef = BattlePassDef.GetById(game.battlePassManager.battlePassId);

            var cost = battlePassDef.tierUnlockCost;

            var prefab = new SkyAssetPrefab(AssetLoadType.Resources, "meta/battlepass/prefabs", "BattlePassUnlockTierDialog");
            ViewUIUtil.OpenCostConfirmDialog(game, gameView, prefab, new ViewUIUtil.CostConfirmData
            {
                desc = new StringParamLoc(ScriptLocalization.BattlePass.UnlockTierConfirm, tierIndex + 1),
                cost = cost,
                costAcceptCallback = () =>
                {
                    // Affordability is checked again when the player accepts, and a null cost
                    // counts as free. If the player is short, the store helper is called instead
                    // of raising the unlock event.
                    if (cost == null || game.IsHaveEnough(cost))
                    {
                        gameView.ViewEventBattlePassUnlockTier?.Invoke(EventDataPool.instance.GetViewEventBattlePassUnlockTierData(tierIndex));
                    }
                    else
                    {
                        ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, cost);
                    }
                },
            });
        }

        public static void OnRewardClaimRequested(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, int tierIndex, bool isPremium)
        {
            bool canClaim = true;
            // Free-track claims always go through, while premium claims need a premium level above
            // 0. Otherwise the purchase dialog opens instead of raising the claim event.
            if (isPremium && game.battlePassManager.GetPremiumLvl(true) <= 0)
            {
                canClaim = false;
            }

            if (canClaim)
            {
                gameView.ViewEventBattlePassClaimTierRewards?.Invoke(EventDataPool.instance.GetViewEventBattlePassClaimTierRewardsData(tierIndex, isPremium));
            }
            else
            {
                OnBattlePassPurchaseButtonClick(game, gameView, battlePassWidget);
            }
        }

        public static void OnLootSendStart(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            // Pause effects while loots are being sent, so they do not steal focus from them
            battlePassWidget.IsUpdatingBattlePassPointDisplay = false;
        }

        public static void OnLootReceived(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            battlePassWidget.IsUpdatingBattlePassPointDisplay = true;
        }

        public static void OnModelEventSkyStorePurchased(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, ModelEventSkyStorePurchasedData eventData)
        {
            if (eventData.offerId != battlePassWidget.BattlePassId)
            {
                return;
            }

            // The flag is set before the scroll and cleared only in the scroll's done callback, so
            // point updates arriving in between skip their own scroll.
            battlePassWidget.IsUpdatePurchaseStatus = true;

            InitializePurchaseStatus(game, gameView, battlePassWidget);
            // Progress is redrawn with the target value rather than the animated display value.
            battlePassWidget.scroller.UpdateProgress(battlePassWidget.TargetBattlePassPoints);
            ScrollToActiveTierIfInvisible(game, gameView, battlePassWidget, () => { battlePassWidget.IsUpdatePurchaseStatus = false; });
        }

        public static void OnModelEventBattlePassTierRewardsClaimed(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, ModelEventBattlePassTierRewardsClaimedData eventData)
        {
            battlePassWidget.scroller.UpdateProgress(battlePassWidget.TargetBattlePassPoints);
            ScrollToActiveTierIfInvisible(game, gameView, battlePassWidget, null);

            // The chest-opening sequence runs as a coroutine hosted by this widget.
            battlePassWidget.StartCoroutine(UIChestOpeningViewExt.PlayChestOpening(game, gameView, eventData.rewards));
        }

        public static void OnModelEventBattlePassPointsUpdated(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, ModelEventBattlePassPointsUpdatedData eventData)
        {
            // Only the target is set here; OnUpdate eases the displayed value toward it.
            battlePassWidget.TargetBattlePassPoints = eventData.newValue;
            battlePassWidget.IsUpdatingBattlePassPointDisplay = true;

            if (!battlePassWidget.IsUpdatePurchaseStatus)
            {
                ScrollToLastUnlockedTierIfInvisible(game, gameView, battlePassWidget, null);
            }
        }

        ////////////////////
        // Helper methods
        ////////////////////

        private static void InitializePurchaseStatus(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            // Premium level 0 shows the buy button, 1 shows the NameLow label, and anything above
            // 1 shows NameHigh.
            var premiumLvl = game.battlePassManager.GetPremiumLvl(true);

            // Show either the 'buy premium' button, or the premium status
            var isPurchased = premiumLvl > 0;
            battlePassWidget.battlePassPurchaseButton.gameObject.SetActive(!isPurchased);
            battlePassWidget.battlePassPurchasedPanel.SetActive(isPurchased);

            // Update premium status
            if (isPurchased)
            {
                var isPremiumPlus = premiumLvl > 1;
                battlePassWidget.purchasedPassText.SetText(isPremiumPlus ? ScriptLocalization.BattlePass.NameHigh : ScriptLocalization.BattlePass.NameLow);
            }
        }

        private static void ScrollToLastUnlockedTierIfInvisible(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, Action doneCallback)
        {
            // Both scroll helpers compute their tier index from the target points, not the
            // displayed points.
            var unlockedIndex = BattlePassScrollerExt.GetLastUnlockedIndex(game, gameView, battlePassWidget.BattlePassId, battlePassWidget.TargetBattlePassPoints);
            BattlePassScrollerExt.ScrollToIfNotVisible(game, gameView, battlePassWidget.scroller, unlockedIndex, doneCallback);
        }

        private static void ScrollToActiveTierIfInvisible(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget, Action doneCallback)
        {
            var activeTierIndex = BattlePassScrollerExt.GetActiveIndex(game, gameView, battlePassWidget.BattlePassId, battlePassWidget.TargetBattlePassPoints);
            BattlePassScrollerExt.ScrollToIfNotVisible(game, gameView, battlePassWidget.scroller, activeTierIndex, doneCallback);
        }

        private static void UpdateTimer(GardenGame game, GardenGameView gameView, BattlePassWidget battlePassWidget)
        {
            var battlePassDef = BattlePassDef.GetById(battlePassWidget.BattlePassId);

            var remainingTime = DateTimeOffset.FromUnixTimeSeconds(battlePassDef.endAt) - ServerTimeSubManager.serverTimeNow;
            // After the end time the timer is left at its last value instead of being given a
            // negative span.
            if (remainingTime >= TimeSpan.Zero)
            {
                battlePassWidget.battlePassTimer.SetTimeSpan(remainingTime);
            }
        }
    }
}
