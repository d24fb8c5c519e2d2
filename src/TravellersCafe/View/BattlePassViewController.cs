/*
 * Runs the main battle pass screen. Initialize sets the purchase-state visuals, the scroller, the
 * season timer and both point counters, and registers pointReceiver with the loot gain sub-view;
 * unload unregisters it. A model point change sets a target value. OnUpdate animates the displayed
 * value toward that target only while the overlay is in focus and the update flag is set, and
 * feeds each step to the scroller's progress. The loot-gain callbacks and the point event switch
 * that flag. Purchase, tier unlock and reward claim requests are forwarded as view events. A
 * completed purchase or a claim refreshes the cells and scrolls to the relevant tier when it is
 * off screen.
 */
using I2.Loc;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using System;
using UnityEngine;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
	public static class BattlePassViewController
	{
		// ----------------------------------------------
		// Initialize / Unload
		// ----------------------------------------------

		public static void OnInitialize(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			InitializePurchaseStatus(game, gameView, battlePassView);

			battlePassView.scroller.Initialize(game, gameView, true);
			UpdateTimer(game, gameView, battlePassView);

			// The displayed value starts equal to the target, so opening the screen shows no
			// count-up.
			battlePassView.TargetBattlePassPoints = game.battlePassManager.GetBattlePassPoints(true);
			battlePassView.DisplayBattlePassPoints = battlePassView.TargetBattlePassPoints;
			battlePassView.IsUpdatingBattlePassPointDisplay = false;

			// listen to item gain
			gameView.GetSubView<LootGainSubView>().RegisterLootGainReceiver(battlePassView.pointReceiver);
		}

		public static void OnUnload(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			// unregister from item gain
			gameView.GetSubView<LootGainSubView>().UnregisterLootGainReceiver(battlePassView?.pointReceiver);

			battlePassView.battlePassTimer.Unload();
			battlePassView.scroller.Unload();
        }

		// ----------------------------------------------
		// Update
		// ----------------------------------------------

		public static void OnUpdate(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, BattlePassView battlePassView, float deltaTime)
		{
			// OnLootReceiveStart clears the flag so the counter holds still while loot is
			// arriving, and OnLootReceived or a point update sets it again.
			if (overlay.isInFocus && battlePassView.IsUpdatingBattlePassPointDisplay)
			{
				int targetPoint = battlePassView.TargetBattlePassPoints;
				int curPoint = battlePassView.DisplayBattlePassPoints;
				if (curPoint != targetPoint)
				{
					int preValue = curPoint;
					// CurPointUpdateSpeed is passed by ref, so the damping velocity carries from
					// frame to frame.
					curPoint = Mathf.RoundToInt(Mathf.SmoothDamp(curPoint, targetPoint, ref battlePassView.CurPointUpdateSpeed, battlePassView.pointUpdateSmoothTime, float.MaxValue, deltaTime));
					// Rounding can leave the value unchanged when a step is under half a point.
					// For example, with current 99 and target 100, SmoothDamp may give 99.4, which
					// rounds back to 99. The value is then pushed one point toward the target and
					// becomes 100.
					if (curPoint != targetPoint && curPoint == preValue)
					{
						// prevent infinite damp
						curPoint += (int)(Mathf.Sign(targetPoint - curPoint));
					}
					battlePassView.DisplayBattlePassPoints = curPoint;
					battlePassView.scroller.UpdateProgress(curPoint);
				}
				else
				{
					// When the display reaches the target, the flag is cleared and OnUpdate stops
					// changing the value.
					battlePassView.IsUpdatingBattlePassPointDisplay = false;
				}
			}
		}

		public static void OnUpdateFourFPS(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, float deltaTime)
		{
			UpdateTimer(game, gameView, battlePassView);
		}

		// ----------------------------------------------
		// Event Handlers
		// ----------------------------------------------

		public static void OnBattlePassPurchaseButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			// A new dialog is created from the cached prefab on each click, and it is initialized
			// before it is opened.
			var prefab = new SkyAssetPrefab(AssetLoadType.InCache, "shared/battlepass/prefabs", "BattlePassPurchaseDialog");
			var purchaseDialog = UIOverlayController.instance.CreateOverlay<BattlePassPurchaseDialog>(prefab);
			purchaseDialog.Initialize(game, gameView);
			purchaseDialog.Open();
		}

		public static void OnUnlockTierRequested(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, int tierIndex)
		{
			// The cost comes from the season matching battlePassManager.battlePassId, not from
			// GetActive, and the lambda captures it when the popup is shown.
			var battlePass = BattlePassSeasonData.GetById(game.battlePassManager.battlePassId);
			var unlockCost = battlePass.tierUnlockCost;
			PopupMessageManager.instance.PopupMessage(
				title: (StringParamLoc)ScriptLocalization.IAP.BattlePassLow,
				message: (StringParamLoc)ScriptLocalization.BattlePass.UnlockTierConfirm,
				confirmText: ScriptLocalization.Word.Cancel, // btn swapped
				rejectText: null,
				confirmAction: () =>
				{
					// A null cost counts as free. When the player cannot afford the cost, the
					// store is opened for it instead of sending the unlock event.
					if (unlockCost == null || game.IsHaveEnough(unlockCost))
					{
						gameView.OnViewEventBattlePassUnlockTier(EventDataPool.instance.GetViewEventBattlePassUnlockTierData(tierIndex));
					}
					else
					{
						StoreOverlay.OpenStoreByChestWhenNotEnough(game, gameView, unlockCost);
					}
				},
				rejectAction: null,
				btnCancelAction: null,
				cost: unlockCost);
		}

		public static void OnRewardClaimRequested(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, int tierIndex, bool isPremium)
		{
			// The claim is passed on unchanged, with isPremium selecting the track.
			gameView.OnViewEventBattlePassClaimTierRewards(EventDataPool.instance.GetViewEventBattlePassClaimTierRewardsData(tierIndex, isPremium));
		}

		// ----------------------------------------------
		// GainReceiverLogic
		// ----------------------------------------------

		public static void OnLootReceiveStart(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			// not doing point update
			battlePassView.IsUpdatingBattlePassPointDisplay = false;
		}

		public static void OnLootReceived(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, int gainCount)
		{
			// start doing point update
			battlePassView.IsUpdatingBattlePassPointDisplay = true;
		}

		public static void OnLootReceiveEnd(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, long? endCount)
		{
		}

		// ----------------------------------------------
		// Model Event Handlers
		// ----------------------------------------------

		public static void OnModelEventGeneralStorePurchaseDone(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, ModelEventGeneralStorePurchaseDoneData eventData)
		{
			// Only a purchase whose offer id matches the active season refreshes this view.
			if (eventData.offerId != BattlePassSeasonData.GetActive()?.id) return;

			InitializePurchaseStatus(game, gameView, battlePassView);
			// The cells are refreshed with the target points, not the animated display value, so
			// they show the final state at once.
			battlePassView.scroller.UpdateProgress(battlePassView.TargetBattlePassPoints);
			ScrollToActiveTierIfInvisible(game, gameView, battlePassView);
		}

		public static void OnModelEventBattlePassTierRewardsClaimed(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, ModelEventBattlePassTierRewardsClaimedData eventData)
		{
			battlePassView.scroller.UpdateProgress(battlePassView.TargetBattlePassPoints);
			ScrollToActiveTierIfInvisible(game, gameView, battlePassView);
		}

		public static void OnModelEventBattlePassPointsUpdated(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView, ModelEventBattlePassPointsUpdatedData eventData)
		{
			// Sets a new target and restarts the count animation. The list scrolls to the tier
			// after the one the new total reaches if that tier is off screen.
			battlePassView.TargetBattlePassPoints = eventData.newValue;
			battlePassView.IsUpdatingBattlePassPointDisplay = true;
			ScrollToLastUnlockedTierIfInvisible(game, gameView, battlePassView);
		}

		// ============================================================================================================
		//
		// Private Functions
		//
		// ============================================================================================================

		private static void InitializePurchaseStatus(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			var isPurchased = game.battlePassManager.GetPremiumLvl(true) > 0;
			battlePassView.battlePassPurchasedPanel.SetActive(isPurchased);

			// --- Show / Hide Purchase Button ---
			battlePassView.battlePassPurchaseButton.buttonText.gameObject.SetActive(!isPurchased);
			// The button's Animator runs only while the pass is not purchased, together with the
			// visible button text.
			battlePassView.battlePassPurchaseButton.buttonImage.GetComponent<Animator>().enabled = !isPurchased;

			var clientData = ABTestManager.instance.GetData();
			// The sprite comes from the A/B test client data: the Y sprite when purchased and the
			// G sprite otherwise.
			battlePassView.battlePassPurchaseButton.buttonImage.GetComponent<SkyAssetSpriteRenderer>().SetAndUpdateSprite(
				isPurchased ? clientData.buttonRectSprite_Y
				: clientData.buttonRectSprite_G);
		}

		// ----------------------------------------------

		private static void ScrollToLastUnlockedTierIfInvisible(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			var getIndex = BattlePassScrollerController.GetLastUnlockedIndex(game, gameView, battlePassView.TargetBattlePassPoints);
			BattlePassScrollerController.ScrollToIfNotVisible(game, gameView, battlePassView.scroller, getIndex, null);
		}

		private static void ScrollToActiveTierIfInvisible(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			var activeIndex = BattlePassScrollerController.GetActiveIndex(game, gameView, battlePassView.TargetBattlePassPoints);
			BattlePassScrollerController.ScrollToIfNotVisible(game, gameView, battlePassView.scroller, activeIndex, null);
		}
		

		private static void UpdateTimer(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassView battlePassView)
		{
			// endAt is read as Unix seconds, so an active season is required. A negative remaining
			// time leaves the timer showing its last value.
			var timeLeft = DateTimeOffset.FromUnixTimeSeconds(BattlePassSeasonData.GetActive().endAt) - ServerTimeSubManager.serverTimeNow;
			if (timeLeft >= TimeSpan.Zero)
			{
				battlePassView.battlePassTimer.SetTimeSpan(timeLeft);
			}
		}
	}
}
