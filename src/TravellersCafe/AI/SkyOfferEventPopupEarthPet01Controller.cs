/*
 * Builds the Earth event's plant pet offer: one single-purchase offer, sold through the
 * iapLiveEventPopup10 product, that grants the pet for a limited time together with event tokens,
 * super forks and ad skip tickets. Generate gets the offer window from the Earth live-event
 * controller, sets the pet's expiry from the end of the current season, and turns the pet's drop
 * bonus into the percentage shown in the description. The prefab getters point at the overlay and
 * notification view in the Earth asset bundle.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Newtonsoft.Json;
using UnityEngine;
using I2.Loc;
using LootData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Harvest Hangout special offer generation controller. Earth: plant pet 
    /// </summary>
    public class SkyOfferEventPopupEarthPet01Controller : SkyOfferEventPopupController
    {
        public const string OFFER_ID = "EventPopupEarthPet01";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.EARTH;
        }

        /// <summary>
        /// Two steps below PRIORITY_HIGHEST; the Earth Pet02 offer uses three steps and the
        /// catch-up offer uses four.
        /// </summary>
        public override int GetPriority(CoreGame game) => PRIORITY_HIGHEST - 2;

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs",
                $@"OfferPopupOverlay_LiveEventEarthPet01");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs",
                $@"OfferPopupButtonView_LiveEventEarth_Pet01");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // The window comes back as Unix seconds keyed by this offer id.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game,
                GetOfferId(), out long startTs, out long endTs);
            // The pet's expiry starts from the season end; with no season data it starts from 0.
            long petValidUntilEpoch = game.liveEventManager.liveEventSeasonData == null ? 0 : game.liveEventManager.liveEventSeasonData.endAt;
            PetUnitData petData = UnitData.GetUnitById("EarthPlantPetUnitData") as PetUnitData; //bonus.dropCount increased by 100%
            // The bonus is scaled to a percentage and rounded. For example, a dropCount of 0.5
            // gives 50, which the description shows as -50%.
            SkyNum discountNum = petData.bonus.dropCount * 100f;
            int percentDiscountToInt = discountNum.RoundToInt();
            var storeData = SkyStoreData.GetData();

            // The pet lasts until three days (3600 * 24 * 3 = 259200 seconds) after the season
            // end. The sprite tag in the description puts the event token icon into the localized
            // text. The purchase count is read again on every generation, and only one purchase is
            // allowed.
            var set = new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(startTs),
                DateTimeOffset.FromUnixTimeSeconds(endTs),
                new SkySpecialOfferRow(
                    new SkySpecialOffer
                    {
                        id = OFFER_ID,
                        name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(ScriptLocalization.Pet_EarthPlant.Name)),
                        desc = new StringParamLoc("Pet/EventDiscount/Des", $@"{-percentDiscountToInt}%", "<sprite name=\"EventToken\">"),
                        cost = Chest.ChestIAPProduct(
                            storeData.iapLiveEventPopup10.idIos,
                            storeData.iapLiveEventPopup10.idAndroid,
                            storeData.iapLiveEventPopup10.idIosChina),
                        buy = new[]
                        {
                            Chest.ChestPetTimeLimited("EarthPlantPetUnitData", petValidUntilEpoch + 3600L * 24 * 3),
                            Chest.ChestEventTokenEarth(20000),
                            Chest.ChestEventConsumableHarvestSuperFork(3),
                            Chest.ChestAdSkipTix(5),
                        },
                        boughtCount = GetLiveEventOfferPurchaseCount(game), //to be changed on purchase
                        maxPurchaseCount = 1,
                        offerPrefab = new SkyAssetPrefab(
                            AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs", "SkySpecialOfferSpecialView_EarthPet01"),
                        value = 6,
                    }),
                null,
                null,
                priority: 1);
            return set;
        }
    }
}
