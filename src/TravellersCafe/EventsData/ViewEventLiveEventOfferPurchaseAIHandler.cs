/*
 * Carries out a live event offer purchase requested from the view. The season must be loaded, and
 * its activity must suit the kind of purchase: a last chance purchase is accepted only once the
 * season is no longer active, and a regular purchase only while it is active. A valid request goes
 * to LiveEventAISubController.Purchase, either at once or after an ad whose result decides whether
 * the purchase happens.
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
	public class ViewEventLiveEventOfferPurchaseAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var eventData = (ViewEventLiveEventOfferPurchaseData)myEventData;
			var currentSeason = context.game.liveEventManager.liveEventSeasonData;
			if (currentSeason == null)
			{
				global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventOfferPurchaseAIHandler)}] Null seasonData");
				return;
			}

			// For a last chance purchase the usual check is inverted, so an active season is the
			// error case.
			if (eventData.isLastChance)
			{
				if (currentSeason.IsActive())
				{
					long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
					SkyDebug.Log($"[{ nameof(ViewEventLiveEventOfferPurchaseAIHandler) }] Season is active: {currentSeason.id} but we are doing last chance purchase nowUnix: {nowUnix} startAt: {currentSeason.startAt} endAt: {currentSeason.endAt}");
					global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventOfferPurchaseAIHandler)}] last chance purchase on active season");
					return;
				}
			}
			else
			{
				if (!currentSeason.IsActive())
				{
					long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
					SkyDebug.Log($"[{ nameof(ViewEventLiveEventOfferPurchaseAIHandler) }] Season is not active: {currentSeason.id} nowUnix: {nowUnix} startAt: {currentSeason.startAt} endAt: {currentSeason.endAt}");
					global::SkyDebug.LogError($"[{nameof(ViewEventLiveEventOfferPurchaseAIHandler)}] season is not active");
					return;
				}
			}
			
			var liveEventCtrl = context.ai.GetSubController<LiveEventAISubController>();
			// Ad-paid offers pass true as the second Purchase argument, and paid offers pass
			// false; the auto loot display flag comes from the event either way.
			if (eventData.isWatchAd)
			{
				// The callback runs when the ad reports back, and a false result purchases
				// nothing.
				context.ai.WatchAd("LiveEvent_Offer", SkyAdsCategory.LiveEvent, (success) =>
				{
					if (success)
					{
						liveEventCtrl.Purchase(eventData.offerId, true, eventData.isAutoShowLootGain, eventData.isLastChance);
					}
					
					// The buy confirmation dialog is closed whether or not the ad succeeded, and
					// the null-conditional check copes with the dialog no longer being open.
					var storeBuyConfirmDialog = global::MonoBehaviourSingleton<UIOverlayController>.instance.GetOpenedOverlay<StoreBuyConfirmDialog>();
					if (storeBuyConfirmDialog?.isOpen == true)
					{
						storeBuyConfirmDialog.Close();
					}
				});
			}
			else
			{
				liveEventCtrl.Purchase(eventData.offerId, false, eventData.isAutoShowLootGain, eventData.isLastChance);
			}
		}
	}
}
