/*
 * Controls the context-menu button that ends a generator's cooldown, paid either in gems or by
 * watching an ad depending on the button's cost spec. The button is shown only while the generator
 * is on cooldown. For ads it also needs the generator's ad-reset check to pass. OnUpdateFourFPS
 * refreshes the remaining-time label, and a click sends the generator and cost spec in a reset
 * request.
 */
using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
	public class UIMergeItemContextButtonResetCdExt
	{
		public static void OnInitialize(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonResetCd buttonView, MergeItem item, MergeBoard board)
		{
			var isVisible = IsVisible(game, gameView, buttonView, item, board);
			buttonView.gameObject.SetActive(isVisible);
			if (isVisible == false) { return; }
			
			var genItem = item as MergeGenItem;
			LootChest cost = null;
			if (buttonView.costSpec == SpecType.Spend_Gems)
			{
				cost = LootChest.ChestGems(genItem.GetGenResetCost());
			}
			else if (buttonView.costSpec == SpecType.Watch_Ad)
			{
				// An ad reset costs exactly one ad view.
				cost = LootChest.ChestWatchAd(1);
			}
			
			if (cost != null)
			{
				buttonView.costButton.Initialize(game, gameView, cost, null);
			}
			else
			{
				// Hides the button for any cost spec other than gems or ads, so a button with no
				// cost is never shown.
				buttonView.gameObject.SetActive(false);
			}
		}

		private static bool IsVisible(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonResetCd buttonView, MergeItem item, MergeBoard board)
		{
			if (item == null) { return false; }
			// Only generator items have a cooldown, so every other item type hides the button.
			var genItem = item as MergeGenItem;
			if (genItem == null) { return false; }
			if (genItem.IsGenOnCd(game) == false ) { return false; }
			
			if (buttonView.costSpec == SpecType.Watch_Ad)
			{
				return genItem.IsCanGenResetWithAds(game, board);
			}
			if (buttonView.costSpec == SpecType.Spend_Gems)
			{
				return true;
			}
			// A cost spec other than gems or ads never shows the button.
			return false;
		}

		public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonResetCd buttonView)
		{
			UpdateTimer(game, gameView, buttonView);
		}
		
		private static void UpdateTimer(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonResetCd buttonView)
		{
			// Reads the item stored on the button view, not the item passed at initialization.
			if (buttonView.Item is MergeGenItem)
			{
				buttonView.cooldownText.gameObject.SetActive(true);
				// Cooldown end is stored as Unix seconds; subtracting server time gives the time
				// left, so an end 90 s ahead shows a 90-second span. A past end gives a negative
				// span.
				var secondsLeft = DateTimeOffset.FromUnixTimeSeconds((buttonView.Item as MergeGenItem).cdUntil) - ServerTimeSubManager.serverTimeNow;
				buttonView.cooldownText.SetText(TimeUtil.GetTimeSpanString(secondsLeft, TimeUtil.TimeSpanFormat.Con_Dots));
			}
			else
			{
				buttonView.cooldownText.gameObject.SetActive(false);
			}
		}

		public static void OnClick(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonResetCd buttonView, MergeItem item, MergeBoard board)
		{
			// If the item is not a generator the cast gives null, and null is what the request
			// carries.
			gameView.ViewEventMergeResetGenCdDataRequested?.Invoke(EventDataPool.instance.GetViewEventMergeResetGenCdRequestedData(item as MergeGenItem, buttonView.costSpec));
		}

		public static void OnUnload(HouseGame game, HouseGameView gameView, UIMergeItemContextButtonResetCd buttonView, MergeItem item, MergeBoard board)
		{
			buttonView.costButton.Unload();
		}
	}
}
