/*
 * Builds the one-time Spooky popup offer for a time-limited ghost pet bundle, sold through the
 * iapLiveEventPopup15 product. The getters report the offer id, Spooky event type, priority and
 * three prefab paths in the Spooky static-store folder. Generate reads the Spooky event
 * controller's popup window and the season end time. It also reads the pet's template id and wraps
 * everything into a single-row offer set. Each call rebuilds the offer from current game state.
 */
using Miraren.BattlePop;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using LootData;
using System;

namespace Miraren.TravellersCafe.AI
{
	public class SkyOfferSpookyEventPopupPet01Controller : SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupSpookyPet01";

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
			// Two below PRIORITY_HIGHEST, ahead of Spooky Pet02 at three below and the catch-up
			// offer at four below.
			return base.PRIORITY_HIGHEST - 2;
		}

		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"OfferPopupOverlay_LiveEventSpooky_Pet01"
			});
		}

		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"OfferPopupButtonView_LiveEventSpooky_Pet01"
			});
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The Spooky event controller returns this offer's popup window as Unix seconds.
			SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out var outStartTiemSec, out var outEndTimeSec);
			// The season end time, or 0 when season data is absent.
			long val = (game.liveEventManager.liveEventSeasonData == null) ? 0 : game.liveEventManager.liveEventSeasonData.endAt;
			// The id must resolve to a PetUnitData, because the as-cast yields null otherwise and
			// templateId is read without a check.
			PetUnitData petUnitData = UnitData.GetUnitById("SpookyGhostPetUnitData") as PetUnitData;
			SkyStoreData data = SkyStoreData.GetData();
			string offerId = OFFER_ID;
			StringParamLoc tag = (string)null;
			DateTimeOffset endDate = DateTimeOffset.FromUnixTimeSeconds(outStartTiemSec);
			DateTimeOffset expireDate = DateTimeOffset.FromUnixTimeSeconds(outEndTimeSec);
			SkySpecialOffer skySpecialOffer = new SkySpecialOffer();
			skySpecialOffer.id = OFFER_ID;
			skySpecialOffer.name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_SpookyGhost.Name));
			skySpecialOffer.desc = new StringParamLoc("Pet/EventDrops/Des", 600, 2000, "<sprite name=\"EventToken\">", 300, 3);
			skySpecialOffer.cost = Chest.ChestIAPProduct(data.iapLiveEventPopup15.idIos, data.iapLiveEventPopup15.idAndroid, data.iapLiveEventPopup15.idIosChina);
			// The pet's expiry is three days after season end: for example, an endAt of 1000000
			// gives 1259200. The remaining items match the Pride Pet01 bundle, with Spooky tokens.
			skySpecialOffer.buy = new Chest[4] {
				Chest.ChestPetTimeLimited(petUnitData.templateId, val + 3 * 86400),
				Chest.ChestEventTokenSpooky(30000),
				Chest.ChestGems(1200),
				Chest.ChestAdSkipTix(10)
			};
			// The purchase count comes from the base class and is paired with a cap of one.
			skySpecialOffer.boughtCount = GetLiveEventOfferPurchaseCount(game);
			skySpecialOffer.maxPurchaseCount = 1;
			skySpecialOffer.offerPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"SkySpecialOfferSpecialView_SpookyPet01"
			});
			skySpecialOffer.value = 6f;
			return new SkySpecialOfferSet(offerId, tag, endDate, expireDate, new SkySpecialOfferRow(skySpecialOffer), null, null, 1);
		}
	}
}
