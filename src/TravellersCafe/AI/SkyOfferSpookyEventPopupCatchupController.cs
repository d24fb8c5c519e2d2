/*
 * Builds the Spooky catch-up popup offer, which sells event tokens, gems and ad-skip tickets for
 * the iapLiveEventPopup8 product. The controller exposes its offer id, Spooky event type, priority
 * and prefab locations. IsShowFinalPopupToClear answers based on whether a Spooky live event is
 * currently active. Generate takes the popup window from the Spooky live event controller and
 * assembles a single-row offer set. No state is held between calls.
 */
using I2.Loc;
using Miraren.BattlePop;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using LootData;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.AI
{
	public class SkyOfferSpookyEventPopupCatchupController : SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupSpookyCatchup";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override LiveEventType GetSupportedEventType()
		{
			return LiveEventType.Spooky;
		}

		public override int GetPriority(CoreGame game)
		{
			// Four below PRIORITY_HIGHEST, the lowest of the Spooky popup offers shown here; the
			// pets use two and three below.
			return base.PRIORITY_HIGHEST - 4;
		}

		/// <summary>
		/// True only if the current live event id is non-empty, maps to a known definition, is of
		/// type Spooky and is active. The null checks run first, so an unset or unknown event
		/// returns false instead of throwing.
		/// </summary>
		public override bool IsShowFinalPopupToClear(CoreGame game)
		{
			if (string.IsNullOrEmpty(game.liveEventManager.liveEventId))
			{
				return false;
			}
			LiveEventDefData byId = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
			if (byId == null)
			{
				return false;
			}
			if (byId.eventType != GetSupportedEventType())
			{
				return false;
			}
			if (!byId.IsActive())
			{
				return false;
			}
			return true;
		}

		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"OfferPopupOverlay_LiveEventSpooky_Catchup"
			});
		}

		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"OfferPopupButtonView_LiveEventSpooky_Catchup"
			});
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The popup window is fetched by offer id from the Spooky event controller, in Unix
			// seconds.
			SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out var outStartTiemSec, out var outEndTimeSec);
			SkyStoreData data = SkyStoreData.GetData();
			string offerId = OFFER_ID;
			StringParamLoc tag = (string)null;
			DateTimeOffset endDate = DateTimeOffset.FromUnixTimeSeconds(outStartTiemSec);
			DateTimeOffset expireDate = DateTimeOffset.FromUnixTimeSeconds(outEndTimeSec);
			SkySpecialOffer skySpecialOffer = new SkySpecialOffer();
			skySpecialOffer.id = OFFER_ID;
			// Unlike the Summer catch-up, the title key takes no unit name, so no unit data is
			// looked up.
			skySpecialOffer.name = new StringParamLoc("IAP/Offer/SpookyCatchUp/Name");
			skySpecialOffer.desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des");
			// Priced with iapLiveEventPopup8, the same product tier as the Summer catch-up.
			skySpecialOffer.cost = Chest.ChestIAPProduct(data.iapLiveEventPopup8.idIos, data.iapLiveEventPopup8.idAndroid, data.iapLiveEventPopup8.idIosChina);
			// The contents mirror the Summer catch-up, but with Spooky tokens.
			skySpecialOffer.buy = new Chest[3] {
				Chest.ChestEventTokenSpooky(40000),
				Chest.ChestGems(500),
				Chest.ChestAdSkipTix(15)
			};
			// The purchases recorded so far are kept next to a limit of one purchase.
			skySpecialOffer.boughtCount = GetLiveEventOfferPurchaseCount(game);
			skySpecialOffer.maxPurchaseCount = 1;
			skySpecialOffer.offerPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"SkySpecialOfferSpecialView_SpookyCatchup"
			});
			skySpecialOffer.value = 5f;
			return new SkySpecialOfferSet(offerId, tag, endDate, expireDate, new SkySpecialOfferRow(skySpecialOffer), null, null, 1);
		}
	}
}
