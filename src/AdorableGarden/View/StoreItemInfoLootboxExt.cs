/*
 * Fills in and drives a store cell that shows a lootbox offer. Every step starts from the lootbox
 * id, which is the dropType of the first LootBox spec in the offer's buy list. OnInitialize uses
 * that id to set the name and roll-count texts from the lootbox template. It then updates the
 * reset timer, and OnUpdateFourFPS keeps the timer current. The info button sends the same id to
 * one of two overlay prefabs, chosen by ConfigUtilExt.IsGear_Outfit.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using I2.Loc;
using Miraren.View;
using Miraren.Util;
using Miraren.AdorableGarden.Loot;
using Miraren;
using System;

namespace Miraren.AdorableGarden.View
{
	public static class StoreItemInfoLootboxExt
	{
		public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoLootbox lootboxInfo)
		{
			// update info
			var lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(GetLootBoxIdFromOffer(lootboxInfo.Offer));
			// With no template, the name and count texts keep their current content, but the timer
			// is still updated.
			if (lootboxTemplate != null)
			{
				lootboxInfo.boxNameText.SetText(lootboxTemplate.name, true);
				// The count shown is the template's numLootRolls, passed as the localized string's
				// parameter.
				lootboxInfo.itemCountText.SetText(
					new StringParamLoc(ScriptLocalization.LootBox.ItemCount, lootboxTemplate.numLootRolls), true);
			}

			UpdateTimer(game, gameView, lootboxInfo);
		}

		public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, StoreItemInfoLootbox lootboxInfo)
		{
			UpdateTimer(game, gameView, lootboxInfo);
		}

		public static void OnInfoButtonClick(BaseGame game, BaseGameView gameView, StoreItemInfoLootbox lootboxInfo)
		{
			var lootboxId = GetLootBoxIdFromOffer(lootboxInfo.Offer);
			// An offer without a LootBox spec yields null here, so the button does nothing.
			if (string.IsNullOrEmpty(lootboxId))
				return;

			// only click the info button if we have a valid lootboxId 
			var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
			SkyAssetPrefab asset = null;

			// Both prefabs load from the same streaming-assets folder: the outfit config gets the
			// detailed view, any other config the simple view.
			if (ConfigUtilExt.IsGear_Outfit())
			{
				asset = new SkyAssetPrefab(AssetLoadType.StreamingAssets, "meta/lootbox/prefabs",
					"LootBoxInfoView_Outfit");
				var lootDetailedView = overlaySubView.Create<LootBoxInfoDetailedView>(asset);
				lootDetailedView.Initialize(game, gameView, lootboxId);
				overlaySubView.Open(lootDetailedView);
			}
			else
			{
				asset = new SkyAssetPrefab(AssetLoadType.StreamingAssets, "meta/lootbox/prefabs", "LootBoxInfoView");
				var lootSimpleView = overlaySubView.Create<LootBoxInfoView>(asset);
				lootSimpleView.Initialize(game, gameView, lootboxId);
				overlaySubView.Open(lootSimpleView);
			}
		}

		private static string GetLootBoxIdFromOffer(SkySpecialOffer offer)
		{
			// Only the first LootBox spec counts; it returns null when the buy list has none.
			foreach (var item in offer.buy)
			{
				if (item.specType == SpecType.LootBox)
				{
					return item.dropType;
				}
			}

			return null;
		}

		private static void UpdateTimer(BaseGame game, BaseGameView gameView, StoreItemInfoLootbox lootboxInfo)
		{
			// The timer panel is shown only under the outfit config and is hidden in every other
			// case.
			if (ConfigUtilExt.IsGear_Outfit())
			{
				// update timer
				var resetAt = DateTimeOffset.FromUnixTimeSeconds(game.GetNextDailyStoreResetAt());
				// The reset time comes in Unix seconds and is compared with server time. A reset
				// at 1000 s with server time 940 s leaves 60 s on the timer.
				var timeUntilReset = resetAt - ServerTimeSubManager.serverTimeUtc;

				// Once the reset has passed, the panel is hidden and the timer text is left alone.
				if (timeUntilReset < TimeSpan.Zero)
				{
					if (lootboxInfo.resetTimerPanel != null)
					{
						lootboxInfo.resetTimerPanel.SetActive(false);
						return;
					}
				}
				else
				{
					if (lootboxInfo.resetTimerPanel != null)
					{
						lootboxInfo.resetTimerPanel.SetActive(true);
					}
					// resetTimer may be unset, so the panel can show without a countdown.
					lootboxInfo.resetTimer?.SetTimeSpan(timeUntilReset);
					return;
				}

			}
			else
			{
				if (lootboxInfo.resetTimerPanel != null)
				{
					lootboxInfo.resetTimerPanel.SetActive(false);
				}
			}
		}
	}
}
