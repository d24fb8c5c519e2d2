/*
 * Builds the Easter event's pet offer: one single-purchase offer, sold through the
 * iapLiveEventPopup15 product, that grants the carrot pet for a limited time along with Easter
 * event tokens, gems and ad skip tickets. Generate reads this offer's window from the Easter
 * live-event controller and sets the pet's expiry from the end of the current season. The prefab
 * getters name the overlay and notification view in the Easter asset bundle.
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
    /// Harvest Hangout special offer generation controller. Easter:  pet
    /// </summary>
    public class SkyOfferEventPopupEasterPet01Controller : SkyOfferEventPopupController
    {
        public const string OFFER_ID = "EventPopupEasterPet01";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Easter;
        }

        /// <summary>
        /// Two steps below PRIORITY_HIGHEST, the same offset as the Earth plant pet offer, though
        /// each offer belongs to a different event type.
        /// </summary>
        public override int GetPriority(CoreGame game) => PRIORITY_HIGHEST - 2;

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/easter/prefabs",
                $@"OfferPopupOverlay_LiveEventEaster_Pet01");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/easter/prefabs",
                $@"OfferPopupButtonView_LiveEventEaster_Pet01");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(
                game,
                GetOfferId(), out long startTs, out long endTs);

            // The season end is the base for the pet's expiry; with no season data it is 0.
            long petValidUntilEpoch = game.liveEventManager.liveEventSeasonData == null ? 0 : game.liveEventManager.liveEventSeasonData.endAt;

            // The pet granted below is named by this template's templateId rather than by a
            // literal id.
            PetUnitData petData = UnitData.GetUnitById("EasterCarrotPetUnitData") as PetUnitData;
            var storeData = SkyStoreData.GetData();

            // The numbers in the description are fixed format parameters and are not read from the
            // pet data. The pet expires three days (259200 seconds) after the season end, and the
            // offer can be bought once.
            var set = new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(startTs),
                DateTimeOffset.FromUnixTimeSeconds(endTs),
                new SkySpecialOfferRow(
                    new SkySpecialOffer
                    {
                        id = OFFER_ID,
                        name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(ScriptLocalization.Pet_EasterCarrot.Name)),
                        desc = new StringParamLoc("Pet/EventDrops/Des", 600, 2000, "<sprite name=\"EventToken\">", 300, 3),
                        cost = Chest.ChestIAPProduct(
                            storeData.iapLiveEventPopup15.idIos,
                            storeData.iapLiveEventPopup15.idAndroid,
                            storeData.iapLiveEventPopup15.idIosChina),
                        buy = new[]
                        {
                            Chest.ChestPetTimeLimited(petData.templateId, petValidUntilEpoch + 3600L * 24 * 3),
                            Chest.ChestEventTokenEaster(30000),
                            Chest.ChestGems(1200),
                            Chest.ChestAdSkipTix(10),
                        },
                        boughtCount = GetLiveEventOfferPurchaseCount(game),   //to be changed on purchase
                        maxPurchaseCount = 1,
                        offerPrefab = new SkyAssetPrefab(
                            AssetLoadType.AssetBundle, "liveevent/staticstore/easter/prefabs", "SkySpecialOfferSpecialView_EasterPet01"),
                        value = 6,
                    }),
                null,
                null,
                priority: 1);
            return set;
        }
    }
}
