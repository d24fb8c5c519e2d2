/*
 * Drives the battle pass purchase dialog. OnInitialize fills it from the active season and the
 * player's premium level: the purchased and not-purchased panels, a featured unit and two featured
 * items, the elite bonus slots and both prices. Either purchase button puts both buttons into
 * Loading and raises a purchase view event, with false for the regular pass and true for the elite
 * pass. The dialog closes when a store purchase whose offer id matches the active season
 * completes, or when the four-times-a-second check finds no active season or an ended one.
 * OnUnload releases the same sub-views that OnInitialize set up.
 */
using I2.Loc;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using Miraren.UI.MetaUI;
using Miraren.Util;
using LootData = global::LootData;

namespace Miraren.TravellersCafe.View
{
	public static class BattlePassPurchaseDialogController
	{
		// ----------------------------------------------
		// Update
		// ----------------------------------------------

		public static void OnUpdateFourFPS(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassPurchaseDialog dialog, float deltaTime)
		{
			// endAt is compared as Unix seconds against server time. For example, with endAt 1000
			// the dialog closes once server time reaches 1001. It also closes when there is no
			// active season.
			var battlepass = BattlePassSeasonData.GetActive();
			if (battlepass == null || (battlepass.endAt < ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds()))
			{
				dialog.Close();
			}
		}

		// ----------------------------------------------
		// Initialize / Unload
		// ----------------------------------------------

		public static void OnInitialize(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassPurchaseDialog dialog)
		{
			var battlePassSeasonData = BattlePassSeasonData.GetActive();

			// A missing manager gives premium level 0. Any positive level counts as purchased.
			// Levels 1 and 2 later choose which purchased panel is shown.
			var premLvl = game.battlePassManager?.GetPremiumLvl(true) ?? 0;
			var isPurchased = premLvl > 0;

			// Both buttons are reset to Normal on every initialize, because the click handlers
			// leave them in Loading.
			dialog.purchaseButton.buttonState = ButtonState.Normal;
			dialog.elitePurchaseButton.buttonState = ButtonState.Normal;

			foreach (var panel in dialog.notPurchasedPanels)
			{
				// Null entries in the panel arrays are skipped instead of throwing.
				if (panel != null)
				{
					panel.SetActive(!isPurchased);
				}
			}
			foreach (var panel in dialog.purchasedPanels)
			{
				if (panel != null)
				{
					panel.SetActive(isPurchased);
				}
			}

			// iterate from last to first
			for (int i = battlePassSeasonData.rewardTiers.Length - 1; i >= 0; i--)
			{
				// Because the walk starts from the last tier, the featured unit is the premium
				// item of the highest tier whose premium item is a Unit. If no tier has one,
				// featuredUnit is left uninitialized.
				var tier = battlePassSeasonData.rewardTiers[i];
				if (tier.premItem.specType == SpecType.Unit)
				{
					dialog.featuredUnit.Initialize(game, gameView, tier.premItem, null);
					break;
				}
			}
			// Index 1 is read too, so featuredItems needs at least two entries.
			dialog.featuredItems[0].Initialize(game, gameView, battlePassSeasonData.featuredResource, null);
			dialog.featuredItems[1].Initialize(game, gameView, global::LootData.Chest.ChestAcornTixB(1), null);

			var eliteBonus = battlePassSeasonData.elitePassBonus;
			var takenPerk = false;

			int bonusIndex = 0;
			int eliteUiIndex = 0;
			// Two cursors advance separately: bonusIndex over elitePassBonus and eliteUiIndex over
			// the UI slots. Each non-perk bonus fills the next slot. The first perk goes to
			// elitePerkInfo, and later perks are passed over without using a slot. Once the
			// bonuses run out, the remaining slots are hidden. Bonuses left over after every slot
			// is filled are not shown. Example: bonuses [Unit, Perk, Coin, Perk] with 4 slots give
			// slot 0 Unit, the perk panel, slot 1 Coin, and hide slots 2 and 3.
			while (eliteUiIndex < dialog.uiEliteRewards.Length)
			{
				if (bonusIndex >= eliteBonus.Length)
				{
					// no more bonus 
					dialog.uiEliteRewards[eliteUiIndex].gameObject.SetActive(false);
					eliteUiIndex++;
					continue;
				}

				if (!eliteBonus[bonusIndex].specType.IsPerk())
				{
					if (eliteBonus[bonusIndex].specType == SpecType.Unit)
					{
						// A Unit bonus puts its tip into the speech bubble found by path under the
						// elite button's parent. The null-conditionals skip this quietly when that
						// path or the text component is absent. An empty tip leaves the bubble
						// text as it was.
						string eliteUnitTips = UnitUtil.GetUnitBattlePassDialogTip(eliteBonus[bonusIndex].dropType);
						if (!string.IsNullOrEmpty(eliteUnitTips))
						{
							dialog.elitePurchaseButton.transform.parent.Find("SpeechBubbleTransform/SpeechBubbleGroup/SpeechBubbleContainer/Text")?.GetComponent<TMP_Text>()?.SetText(eliteUnitTips, true);
						}
					}
					dialog.uiEliteRewards[eliteUiIndex].gameObject.SetActive(true);
					dialog.uiEliteRewards[eliteUiIndex].Initialize(game, gameView, eliteBonus[bonusIndex], null);
					eliteUiIndex++;
				}
				else if(!takenPerk)
				{
					dialog.elitePerkInfo.Initialize(game, gameView, eliteBonus[bonusIndex]);
					takenPerk = true;
				}
				bonusIndex++;
			}

			// priceLow goes with the regular pass and priceHigh with the elite pass.
			dialog.uiCost.Initialize(game, gameView, battlePassSeasonData.priceLow);
			dialog.uiEliteCost.Initialize(game, gameView, battlePassSeasonData.priceHigh);

			if (!isPurchased)
			{
				dialog.purchasedPanel.SetActive(false);
				dialog.elitePurchasedPanel.SetActive(false);
			}
			else
			{
				// purchasedPanel shows only for level 1 and elitePurchasedPanel only for level 2,
				// so any other positive level shows neither.
				dialog.purchasedPanel.SetActive(premLvl == 1);
				dialog.elitePurchasedPanel.SetActive(premLvl == 2);
			}
		}

		public static void OnUnload(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassPurchaseDialog dialog)
		{
			dialog.uiCost.Unload();
			dialog.uiEliteCost.Unload();
			dialog.featuredUnit.Unload();
			foreach (var item in dialog.featuredItems)
			{
				item.Unload();
			}
			foreach (var ui in dialog.uiEliteRewards)
			{
				ui.Unload();
			}
		}

		// ----------------------------------------------
		// Event Handlers
		// ----------------------------------------------

		public static void OnPurchaseButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassPurchaseDialog dialog)
		{
			// Both buttons switch to Loading whichever one was clicked. Only OnInitialize sets
			// them back to Normal.
			dialog.purchaseButton.buttonState = ButtonState.Loading;
			dialog.elitePurchaseButton.buttonState = ButtonState.Loading;

			gameView.OnViewEventBattlePassPurchase(EventDataPool.instance.GetViewEventBattlePassPurchaseData(false));
		}

		public static void OnElitePurchaseButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassPurchaseDialog dialog)
		{
			dialog.purchaseButton.buttonState = ButtonState.Loading;
			dialog.elitePurchaseButton.buttonState = ButtonState.Loading;

			gameView.OnViewEventBattlePassPurchase(EventDataPool.instance.GetViewEventBattlePassPurchaseData(true));
		}

		public static void OnModelEventGeneralStorePurchaseDone(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassPurchaseDialog dialog, ModelEventGeneralStorePurchaseDoneData eventData)
		{
			// Purchases of other offers are ignored. With no active season the id compares against
			// null.
			if (eventData.offerId != BattlePassSeasonData.GetActive()?.id) return;

			dialog.Close();
		}
	}
}
