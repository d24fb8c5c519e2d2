/*
 * Carries out a live event store purchase requested from the view. It applies the same season
 * rules as offer purchases: a last chance purchase needs an inactive season and a regular purchase
 * needs an active one. The request then goes to LiveEventAISubController.Purchase, at once or
 * after a "LiveEvent_Store" ad. Unlike offers, the auto loot display argument is always true.
 */
using UnityEngine;


using Miraren;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using Miraren.UI;

using I2.Loc;
using Miraren.Ads;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventLiveEventStorePurchaseAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var eventData = (ViewEventLiveEventStorePurchaseData)myEventData;
			var currentSeason = context.game.liveEventManager.liveEventSeasonData;
			if (currentSeason == null)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventStorePurchaseAIHandler)}] Null seasonData");
				return;
			}

			// For a last chance purchase the usual check is inverted, so an active season is the
			// error case.
			if (eventData.isLastChance)
			{
				if (currentSeason.IsActive())
				{
					long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
					SkyDebug.Log($"[{ nameof(ViewEventLiveEventStorePurchaseAIHandler) }] Season is active but on lastchance: {currentSeason.id} nowUnix: {nowUnix} startAt: {currentSeason.startAt} endAt: {currentSeason.endAt}");
					global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventStorePurchaseAIHandler)}] season is active but last chance");
					return;
				}
			}
			else
			{
				if (!currentSeason.IsActive())
				{
					long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
					SkyDebug.Log($"[{ nameof(ViewEventLiveEventStorePurchaseAIHandler) }] Season is not active: {currentSeason.id} nowUnix: {nowUnix} startAt: {currentSeason.startAt} endAt: {currentSeason.endAt}");
					global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventStorePurchaseAIHandler)}] season is not active");
					return;
				}
			}

			var liveEventCtrl = context.ai.GetSubController<LiveEventAISubController>();
			if (eventData.isWatchAd)
			{
				// The callback runs when the ad reports back, and only a successful result
				// purchases.
				context.ai.WatchAd("LiveEvent_Store", SkyAdsCategory.LiveEvent, (success) =>
				{
					if (success)
					{
						liveEventCtrl.Purchase(eventData.offerId, true, true, eventData.isLastChance);
					}
					// The confirmation dialog is closed even when the ad failed.
					var storeBuyConfirmDialog = global::MonoBehaviourSingleton<UIOverlayController>.instance.GetOpenedOverlay<StoreBuyConfirmDialog>();
					if (storeBuyConfirmDialog?.isOpen == true)
					{
						storeBuyConfirmDialog.Close();
					}
        });
			}
			else
			{
				// A direct purchase passes false for the ad flag but still true for the loot
				// display.
				liveEventCtrl.Purchase(eventData.offerId, false, true, eventData.isLastChance);
			}
		}
	}
}
