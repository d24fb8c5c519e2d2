/*
 * Drives the challenge gacha opening panel. Initialize sets up a reroll button with a
 * LootChest.ChestWatchAd(1) cost, its remaining-count label and enabled state, both timers, and a
 * buy button priced by the gacha purchase cost. OnUpdateFourFPS then keeps the timers current.
 * Reroll and buy clicks only raise view events. When the model reports new gacha items, the panel
 * reinitializes and reopens in the overlay, or closes if the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using I2.Loc;
using UnityEngine;
using TMPro;

namespace Miraren.AdorableGarden.View
{
	public static class UIChallengeGachaOpeningViewExt
	{
		public static void Initialize(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView,
			IEnumerable<LootChest> chests,
			string lootboxTemplateId,
			bool showItemListOnly)
		{
			// Reroll button
			LootChest rerollCost = LootChest.ChestWatchAd(1);
			openingView.rerollButton.Initialize(game, gameView, rerollCost);

			int rerollCount = game.storeManager.challengeHStoreData.reRollTimes;
			int rerollLimit = 3;
			// When rerollCount equals rerollLimit, the reroll button is disabled
			int rerollRemaining = Mathf.Max(0, rerollLimit - rerollCount);

			using (StringBuild sb = StringBuild.Get())
			{
				sb.Append(ScriptLocalization.Word.Retry);
				sb.AppendFormat(" ({0}/{1})", rerollRemaining, rerollLimit);
				openingView.rerollButton.buttonText.SetText(sb.ToString());
			}

			if (rerollCount >= rerollLimit)
			{
				openingView.rerollButton.button.buttonState = ButtonState.Disabled;
			}
			else
			{
				openingView.rerollButton.button.buttonState = ButtonState.Normal;
			}

			UpdateRerollTimer(game, gameView, openingView);
			UpdateEventTimer(game, gameView, openingView);

			// Buy button
			LootChest cost = ChallengeHouseAISubControllerExt.GetGachaPurchaseCost();
			openingView.buyButton.Initialize(game, gameView, cost);
		}

		public static void OnChestOpen(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView)
		{
			// Takes one effect from the pool each time a chest opens; with no pool, nothing plays.
			openingView.vfxPool?.Get();
		}

		public static void OnUpdateFourFPS(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView)
		{
			UpdateRerollTimer(game, gameView, openingView);
			UpdateEventTimer(game, gameView, openingView);
		}

		public static void OnRerollButtonClick(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView)
		{
			gameView.ViewEventChallengeGachaReroll?.Invoke(EventDataPool.instance.GetViewEventChallengeGachaRerollData());
		}

		public static void OnBuyButtonClick(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView)
		{
			LootChest cost = ChallengeHouseAISubControllerExt.GetGachaPurchaseCost();
			// true if enough, false if store opened
			if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, cost))
			{
				// The purchase event fires only when the cost can be paid.
				gameView.ViewEventChallengeGachaPurchase?.Invoke(EventDataPool.instance.GetViewEventChallengeGachaPurchaseData());
			}
		}

		public static void OnModelEventChallengeGachaItemsUpdated(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView,
			ModelEventChallengeGachaItemsUpdatedData eventData)
		{
			LootChest[] equipItemId = eventData.items;
			if (equipItemId != null && equipItemId.Length > 0)
			{
				OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
				// Keeps the current lootbox template id, so only the item list changes, and passes
				// false for showItemListOnly.
				openingView.Initialize(game, gameView, equipItemId, openingView.LootboxTemplateId, false);
				overlaySubView.Open(openingView);
			}
			else
			{
				openingView.RequestClose();
			}
		}

		private static void UpdateRerollTimer(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView)
		{
			// The reroll timer panel shows only once 3 rerolls are used and a challenge is ready
			// for entry. It counts down to that challenge's submitEnd.
			if (game.storeManager.challengeHStoreData.reRollTimes >= 3)
			{
				HouseChallengeDef challenge = HouseChallengeEventDef.GetCurActive()?.GetHouseChallengeDefReadyForEntry();
				if (challenge != null)
				{
					openingView.rerollTimerPanel.SetActive(true);

					TimeSpan timeSpan = TimeSpan.FromSeconds(challenge.submitEnd - ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds());
					openingView.rerollTimerText.SetText(TimeUtil.GetTimeSpanString(timeSpan, TimeUtil.TimeSpanFormat.HoursMinutesSeconds));
				}
				else
				{
					openingView.rerollTimerPanel.SetActive(false);
				}
			}
			else
			{
				openingView.rerollTimerPanel.SetActive(false);
			}
		}

		private static void UpdateEventTimer(BaseGame game,
			BaseGameView gameView,
			UIChallengeGachaOpeningView openingView)
		{
			HouseChallengeDef challenge = HouseChallengeEventDef.GetCurActive()?.GetHouseChallengeDefReadyForEntry();
			if (challenge != null)
			{
				long nowTime = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
				// Seconds left until submitEnd, clamped to zero once the deadline passes. Example:
				// 1000 seconds left is a span of 16 minutes 40 seconds. With no ready challenge,
				// the label keeps its previous text.
				TimeSpan timeSpan = TimeSpan.FromSeconds(challenge.submitEnd - nowTime);
				if (timeSpan < TimeSpan.Zero)
				{
					timeSpan = TimeSpan.Zero;
				}
				
				openingView.endTimerText.SetText(TimeUtil.GetTimeSpanString(timeSpan, TimeUtil.TimeSpanFormat.HoursMinutesSeconds));
			}
		}

	}
}
