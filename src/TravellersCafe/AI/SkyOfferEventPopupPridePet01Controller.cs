/*
 * Builds the one-time Pride event popup offer, which sells a time-limited pet bundle through an
 * in-app purchase. The controller reports its offer id, event type, priority and three addressable
 * prefab locations. Generate combines several inputs into a single-row SkySpecialOfferSet: the
 * popup window from the Pride live event controller, the current season end time, the store's IAP
 * product ids and the pet's unit data. No fields are kept, so each Generate call rebuilds the
 * offer from the current game state.
 */
using Miraren.BattlePop;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using LootData;
using System;

namespace Miraren.TravellersCafe.AI
{
	public class SkyOfferEventPopupPridePet01Controller : SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupPridePet01";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override LiveEventType GetSupportedEventType()
		{
			return LiveEventType.Pride;
		}

		public override int GetPriority(CoreGame game)
		{
			// Two below PRIORITY_HIGHEST. The Pride Pet02 offer uses three below, so the two Pride
			// pet popups get different priorities.
			return base.PRIORITY_HIGHEST - 2;
		}

		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/pride/prefabs",
				"OfferPopupOverlay_LiveEventPridePet01"
			});
		}

		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/pride/prefabs",
				"OfferPopupButtonView_LiveEventPride_Pet01"
			});
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The Pride live event controller looks up this offer's popup window by offer id and
			// returns its start and end as Unix seconds.
			SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out var outStartTiemSec, out var outEndTimeSec);
			// Season end in Unix seconds, or 0 when no season data is loaded. It anchors the pet's
			// expiry below.
			long val = (game.liveEventManager.liveEventSeasonData == null) ? 0 : game.liveEventManager.liveEventSeasonData.endAt;
			// The id must resolve to a PetUnitData. Otherwise the as-cast gives null, and
			// templateId is read below without a check.
			PetUnitData petUnitData = UnitData.GetUnitById("PrideCakePetUnitData") as PetUnitData;
			SkyStoreData data = SkyStoreData.GetData();
			string offerId = OFFER_ID;
			StringParamLoc tag = (string)null;
			DateTimeOffset endDate = DateTimeOffset.FromUnixTimeSeconds(outStartTiemSec);
			DateTimeOffset expireDate = DateTimeOffset.FromUnixTimeSeconds(outEndTimeSec);
			SkySpecialOffer skySpecialOffer = new SkySpecialOffer();
			skySpecialOffer.id = OFFER_ID;
			skySpecialOffer.name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_PrideCake.Name));
			skySpecialOffer.desc = new StringParamLoc("Pet/EventDrops/Des", 600, 2000, "<sprite name=\"EventToken\">", 300, 3);
			skySpecialOffer.cost = Chest.ChestIAPProduct(data.iapLiveEventPopup15.idIos, data.iapLiveEventPopup15.idAndroid, data.iapLiveEventPopup15.idIosChina);
			// The pet lasts until three days (3 × 86400 = 259200 s) after season end. With no
			// season data, the expiry is simply 259200.
			skySpecialOffer.buy = new Chest[4] {
				Chest.ChestPetTimeLimited(petUnitData.templateId, val + 3 * 86400),
				Chest.ChestEventTokenPride(30000),
				Chest.ChestGems(1200),
				Chest.ChestAdSkipTix(10)
			};
			// Purchases made so far come from the base class and are stored next to a cap of one
			// purchase.
			skySpecialOffer.boughtCount = GetLiveEventOfferPurchaseCount(game);
			skySpecialOffer.maxPurchaseCount = 1;
			skySpecialOffer.offerPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/pride/prefabs",
				"SkySpecialOfferSpecialView_PridePet01"
			});
			skySpecialOffer.value = 6f;
			return new SkySpecialOfferSet(offerId, tag, endDate, expireDate, new SkySpecialOfferRow(skySpecialOffer), null, null, 1);
		}
	}
}
