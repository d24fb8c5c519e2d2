/*
 * Builds the one-time Pride popup offer for a second event pet, sold for the iapLiveEventPopup10
 * product. Alongside the id, event type, priority and prefab getters, Generate reads the popup
 * window from the Pride event controller and the season end time. It also reads the pet's drop
 * bonus, which is turned into a percentage for the description. Every call rebuilds the offer from
 * game state, because the class holds nothing between calls.
 */
using Miraren.BattlePop;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using LootData;
using System;

namespace Miraren.TravellersCafe.AI
{
	public class SkyOfferEventPopupPridePet02Controller : SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupPridePet02";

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
			// Three below PRIORITY_HIGHEST, one step below the Pride Pet01 offer.
			return base.PRIORITY_HIGHEST - 3;
		}

		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/pride/prefabs",
				"OfferPopupOverlay_LiveEventPridePet02"
			});
		}

		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/pride/prefabs",
				"OfferPopupButtonView_LiveEventPride_Pet02"
			});
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The popup window comes back as Unix seconds, keyed by this offer's id.
			SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out var outStartTiemSec, out var outEndTimeSec);
			// Falls back to 0 when no season data exists, which makes the pet expiry below exactly
			// 259200 seconds.
			long val = (game.liveEventManager.liveEventSeasonData == null) ? 0 : game.liveEventManager.liveEventSeasonData.endAt;
			SkyStoreData data = SkyStoreData.GetData();
			// The unit must be a PetUnitData, because both bonus and templateId are read from it
			// without a null check.
			PetUnitData petUnitData = UnitData.GetUnitById("PrideUnicornPetUnitData") as PetUnitData;
			// The drop bonus is scaled to a whole percent. For example, a dropCount of 0.15 gives
			// 15, which the description shows as "-15%".
			int bonusPercent = (petUnitData.bonus.dropCount * (SkyNum)100.0).RoundToInt();
			string offerId = OFFER_ID;
			StringParamLoc tag = (string)null;
			DateTimeOffset endDate = DateTimeOffset.FromUnixTimeSeconds(outStartTiemSec);
			DateTimeOffset expireDate = DateTimeOffset.FromUnixTimeSeconds(outEndTimeSec);
			SkySpecialOffer skySpecialOffer = new SkySpecialOffer();
			skySpecialOffer.id = OFFER_ID;
			skySpecialOffer.name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_PrideUnicorn.Name));
			skySpecialOffer.desc = new StringParamLoc("Pet/EventDiscount/Des", $"{-bonusPercent}%", "<sprite name=\"EventToken\">");
			skySpecialOffer.cost = Chest.ChestIAPProduct(data.iapLiveEventPopup10.idIos, data.iapLiveEventPopup10.idAndroid, data.iapLiveEventPopup10.idIosChina);
			// The pet expires three days (259200 s) after season end. The bundle has one fewer
			// item than Pet01 and no ad-skip tickets.
			skySpecialOffer.buy = new Chest[3] {
				Chest.ChestPetTimeLimited(petUnitData.templateId, val + 3 * 86400),
				Chest.ChestEventTokenPride(20000),
				Chest.ChestGems(500)
			};
			skySpecialOffer.boughtCount = GetLiveEventOfferPurchaseCount(game);
			// Caps this offer at one purchase. boughtCount above holds how many the player has
			// already made.
			skySpecialOffer.maxPurchaseCount = 1;
			skySpecialOffer.offerPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/pride/prefabs",
				"SkySpecialOfferSpecialView_PridePet02"
			});
			skySpecialOffer.value = 8f;
			return new SkySpecialOfferSet(offerId, tag, endDate, expireDate, new SkySpecialOfferRow(skySpecialOffer), null, null, 1);
		}
	}
}
