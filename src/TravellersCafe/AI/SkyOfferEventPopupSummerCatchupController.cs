/*
 * Builds the Summer catch-up popup offer, which sells event tokens, gems and ad-skip tickets for
 * the iapLiveEventPopup8 product. Besides the id, priority and prefab getters, it overrides
 * IsShowFinalPopupToClear so that the answer depends on whether a Summer event is currently
 * active. Generate reads the popup window from the Summer live event controller. It also takes a
 * special unit's name for the offer title. No state is kept, and each call builds a fresh
 * single-row offer set.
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
	public class SkyOfferEventPopupSummerCatchupController : SkyOfferEventPopupController
	{
		public const string OFFER_ID = "EventPopupSummerCatchup";

		public override string GetOfferId()
		{
			return OFFER_ID;
		}

		public override LiveEventType GetSupportedEventType()
		{
			return LiveEventType.Summer;
		}

		public override int GetPriority(CoreGame game)
		{
			// Four below PRIORITY_HIGHEST, the same value as the Spooky catch-up offer.
			return base.PRIORITY_HIGHEST - 4;
		}

		/// <summary>
		/// Returns true only when the player's current live event id is set, resolves to a
		/// definition of type Summer, and that definition reports itself active. Each guard runs
		/// before the next step dereferences its result, so a missing id or definition returns
		/// false instead of throwing.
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
				"liveevent/staticstore/summer/prefabs",
				"OfferPopupOverlay_LiveEventSummer_Catchup"
			});
		}

		public override SkyAssetPrefab GetNotificationViewPrefab()
		{
			return new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/summer/prefabs",
				"OfferPopupButtonView_LiveEventSummer_Catchup"
			});
		}

		public override SkySpecialOfferSet Generate(CoreGame game)
		{
			// The Summer event controller supplies this offer's popup window as Unix start and end
			// seconds.
			SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out var outStartTiemSec, out var outEndTimeSec);
			SkyStoreData data = SkyStoreData.GetData();
			// Only the unit's name is used, as the parameter of the title key. The unit is read
			// without a null check.
			UnitData unitById = UnitData.GetUnitById("SummerSpecialUnitData");
			string offerId = OFFER_ID;
			StringParamLoc tag = (string)null;
			DateTimeOffset endDate = DateTimeOffset.FromUnixTimeSeconds(outStartTiemSec);
			DateTimeOffset expireDate = DateTimeOffset.FromUnixTimeSeconds(outEndTimeSec);
			SkySpecialOffer skySpecialOffer = new SkySpecialOffer();
			skySpecialOffer.id = OFFER_ID;
			skySpecialOffer.name = new StringParamLoc("IAP/Offer/SpecialGuestCatchUp/Name", unitById.name);
			// The description reuses a shared catch-up key with no parameters, the same one the
			// Spooky catch-up offer uses.
			skySpecialOffer.desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des");
			skySpecialOffer.cost = Chest.ChestIAPProduct(data.iapLiveEventPopup8.idIos, data.iapLiveEventPopup8.idAndroid, data.iapLiveEventPopup8.idIosChina);
			// The bundle contains no pet, so this offer needs no season end time.
			skySpecialOffer.buy = new Chest[3] {
				Chest.ChestEventTokenSummer(40000),
				Chest.ChestGems(500),
				Chest.ChestAdSkipTix(15)
			};
			// The bought count from the base class sits alongside a cap of one purchase.
			skySpecialOffer.boughtCount = GetLiveEventOfferPurchaseCount(game);
			skySpecialOffer.maxPurchaseCount = 1;
			skySpecialOffer.offerPrefab = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE_URL, new string[2] {
				"liveevent/staticstore/summer/prefabs",
				"SkySpecialOfferSpecialView_SummerCatchup"
			});
			// Set to 5, which is lower than the pet offers' 6 and 8.
			skySpecialOffer.value = 5f;
			return new SkySpecialOfferSet(offerId, tag, endDate, expireDate, new SkySpecialOfferRow(skySpecialOffer), null, null, 1);
		}
	}
}
