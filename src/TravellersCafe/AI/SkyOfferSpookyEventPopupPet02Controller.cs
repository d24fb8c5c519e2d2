/*
 * Builds the one-time Spooky popup offer for a second event pet, priced with the
 * iapLiveEventPopup10 product. Generate combines the Spooky event's popup window with the season
 * end time. It also reads the pet unit's drop bonus, which is turned into a percentage string for
 * the description. The getters supply the offer id, event type, priority and prefab paths. No
 * fields are kept, so every call builds a new offer set.
 */
using Miraren.BattlePop;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using LootData;
using System;

namespace Miraren.TravellersCafe.AI
{
	public class SkyOfferSpookyEventPopupPet02Controller : SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupSpookyPet02";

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
			// Three below PRIORITY_HIGHEST, one step below Spooky Pet01.
			return base.PRIORITY_HIGHEST - 3;
		}

		public override SkyAssetPrefab GetPopupOverlayPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"OfferPopupOverlay_LiveEventSpooky_Pet02"
			});
		}

		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"OfferPopupButtonView_LiveEventSpooky_Pet02"
			});
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The popup window for this offer id comes back in Unix seconds.
			SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out var outStartTiemSec, out var outEndTimeSec);
			long val = (game.liveEventManager.liveEventSeasonData == null) ? 0 : game.liveEventManager.liveEventSeasonData.endAt;
			// Both bonus and templateId are read from this unit without a null check, so the id
			// must resolve to a PetUnitData.
			PetUnitData petUnitData = UnitData.GetUnitById("SpookyZombiePetUnitData") as PetUnitData;
			// Converts dropCount into a rounded whole percent. For example, 0.2 becomes 20, and
			// the description shows it as "-20%".
			int bonusPercent = (petUnitData.bonus.dropCount * (SkyNum)100.0).RoundToInt();
			SkyStoreData data = SkyStoreData.GetData();
			string offerId = OFFER_ID;
			StringParamLoc tag = (string)null;
			DateTimeOffset endDate = DateTimeOffset.FromUnixTimeSeconds(outStartTiemSec);
			DateTimeOffset expireDate = DateTimeOffset.FromUnixTimeSeconds(outEndTimeSec);
			SkySpecialOffer skySpecialOffer = new SkySpecialOffer();
			skySpecialOffer.id = OFFER_ID;
			skySpecialOffer.name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(I2.Loc.ScriptLocalization.Pet_SpookyMummy.Name));
			skySpecialOffer.desc = new StringParamLoc("Pet/EventDiscount/Des", $"{-bonusPercent}%", "<sprite name=\"EventToken\">");
			skySpecialOffer.cost = Chest.ChestIAPProduct(data.iapLiveEventPopup10.idIos, data.iapLiveEventPopup10.idAndroid, data.iapLiveEventPopup10.idIosChina);
			// The pet expires 259200 seconds (three days) after season end, or at 259200 itself
			// when no season data exists.
			skySpecialOffer.buy = new Chest[3] {
				Chest.ChestPetTimeLimited(petUnitData.templateId, val + 3 * 86400),
				Chest.ChestEventTokenSpooky(20000),
				Chest.ChestGems(500)
			};
			// Pairs the recorded purchase count with a limit of one.
			skySpecialOffer.boughtCount = GetLiveEventOfferPurchaseCount(game);
			skySpecialOffer.maxPurchaseCount = 1;
			skySpecialOffer.offerPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/spooky/prefabs",
				"SkySpecialOfferSpecialView_SpookyPet02"
			});
			skySpecialOffer.value = 8f;
			return new SkySpecialOfferSet(offerId, tag, endDate, expireDate, new SkySpecialOfferRow(skySpecialOffer), null, null, 1);
		}
	}
}
