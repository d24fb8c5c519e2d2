/*
 * Builds the Earth event's octopus pet offer: one single-purchase offer, sold through the
 * iapLiveEventPopup8 product, that grants the pet for a limited time along with event tokens, gems
 * and super forks. Generate takes the offer window from the Earth live-event controller and ties
 * the pet's expiry to the end of the current season. The pet's drop bonus, rounded to a whole
 * count, becomes the description's parameter. The prefab getters name the overlay and notification
 * view loaded from the Earth asset bundle.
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
    /// Harvest Hangout special offer generation controller. Earth: octopus pet
    /// </summary>
    public class SkyOfferEventPopupEarthPet02Controller : SkyOfferEventPopupController
    {
        public const string OFFER_ID = "EventPopupEarthPet02";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.EARTH;
        }

        /// <summary>
        /// Three steps below PRIORITY_HIGHEST, between Earth Pet01 (two steps) and the catch-up
        /// offer (four steps).
        /// </summary>
        public override int GetPriority(CoreGame game) => PRIORITY_HIGHEST - 3;

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs",
                $@"OfferPopupOverlay_LiveEventEarthPet02");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs",
                $@"OfferPopupButtonView_LiveEventEarth_Pet02");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game,
                GetOfferId(), out long startTs, out long endTs);
            // The season end is the base for the pet's expiry; with no season data the base is 0.
            long petValidUntilEpoch = game.liveEventManager.liveEventSeasonData == null ? 0 : game.liveEventManager.liveEventSeasonData.endAt;
            
            var storeData = SkyStoreData.GetData();
            PetUnitData petData = UnitData.GetUnitById("EarthOctopusPetUnitData") as PetUnitData; //bonus.dropCount flat +1
            // The bonus is rounded to a whole number for the description. For example, a dropCount
            // of 1 shows as 1 extra fork.
            int extraFork = petData.bonus.dropCount.RoundToInt();
            // The pet expires three days (259200 seconds) after the season end. The start and end
            // Unix seconds become UTC DateTimeOffset values, and maxPurchaseCount 1 limits the
            // offer to a single purchase.
            var set = new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(startTs),
                DateTimeOffset.FromUnixTimeSeconds(endTs),
                new SkySpecialOfferRow(
                    new SkySpecialOffer
                    {
                        id = OFFER_ID,
                        name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(ScriptLocalization.Pet_EarthOctopus.Name)),
                        desc = new StringParamLoc("Pet/ExtraForks/Des", extraFork),
                        cost = Chest.ChestIAPProduct(
                            storeData.iapLiveEventPopup8.idIos,
                            storeData.iapLiveEventPopup8.idAndroid,
                            storeData.iapLiveEventPopup8.idIosChina),
                        buy = new[]
                        {
                            Chest.ChestPetTimeLimited("EarthOctopusPetUnitData", petValidUntilEpoch + 3600L * 24 * 3),
                            Chest.ChestEventTokenEarth(20000),
                            Chest.ChestGems(500),
                            Chest.ChestEventConsumableHarvestSuperFork(2),
                        },
                        boughtCount = GetLiveEventOfferPurchaseCount(game),//to be changed on purchase
                        maxPurchaseCount = 1,
                        offerPrefab = new SkyAssetPrefab(
                            AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs", "SkySpecialOfferSpecialView_EarthPet02"),
                        value = 4,
                    }),
                null,
                null,
                priority: 1);
            return set;
        }
    }
}
