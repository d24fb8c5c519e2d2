/*
 * Builds the Earth live event's catch-up purchase: one single-purchase offer, sold through the
 * iapLiveEventPopup15 store product, that gives event tokens, gems and ad skip tickets. Generate
 * asks the Earth live-event controller for this offer's time window, reads store and unit template
 * data, and assembles the offer set. The prefab getters name the overlay and notification view in
 * the Earth asset bundle, and IsShowFinalPopupToClear ties the final popup to the current live
 * event.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Newtonsoft.Json;
using UnityEngine;
using LootData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Harvest Hangout special offer generation controller. Earth: cup of catchup
    /// </summary>
    public class SkyOfferEventPopupEarthCatchupController : SkyOfferEventPopupController
    {
        public const string OFFER_ID = "EventPopupEarthCatchup";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.EARTH;
        }

        /// <summary>
        /// Four steps below PRIORITY_HIGHEST; on the same scale the Earth Pet01 offer uses two
        /// steps and the Earth Pet02 offer uses three.
        /// </summary>
        public override int GetPriority(CoreGame game) => PRIORITY_HIGHEST - 4;

        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // With no live event id set, there is no event to show the final popup for.
            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId))
                return false;

            // An id that has no matching definition also gives false instead of going on.
            LiveEventDefData liveEvent = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (liveEvent == null)
                return false;

            // Only an Earth event counts, so this popup stays off during other event types even
            // when an event id is set.
            if (liveEvent.eventType != GetSupportedEventType())
                return false;

            // The result is true only when all four checks pass: an id is set, a definition is
            // found, the type is Earth, and the event is active.
            if (!liveEvent.IsActive())
                return false;

            return true;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs",
                $@"OfferPopupOverlay_LiveEventEarthCatchup");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs",
                $@"OfferPopupButtonView_LiveEventEarth_Catchup");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // Start and end come back as Unix seconds for this offer id, and are turned into UTC
            // DateTimeOffset values below.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(
                game,
                GetOfferId(), out long startTs, out long endTs);
            var storeData = SkyStoreData.GetData();

            // This unit's name fills the parameter of the localized offer title.
            var specialGuestFromTemplate = UnitData.GetUnitById("EarthSpecialUnitData");

            // The set holds one row with one offer. The purchase count is read from the live-event
            // data each time the set is generated, and maxPurchaseCount 1 allows a single buy. The
            // priority of 1 passed here is separate from GetPriority.
            var set = new SkySpecialOfferSet(
                OFFER_ID,
                null,
                DateTimeOffset.FromUnixTimeSeconds(startTs),
                DateTimeOffset.FromUnixTimeSeconds(endTs),
                new SkySpecialOfferRow(
                    new SkySpecialOffer
                    {
                        id = OFFER_ID,
                        name = new StringParamLoc("IAP/Offer/SpecialGuestCatchUp/Name", specialGuestFromTemplate.name),
                        desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des"),
                        cost = Chest.ChestIAPProduct(
                            storeData.iapLiveEventPopup15.idIos,
                            storeData.iapLiveEventPopup15.idAndroid,
                            storeData.iapLiveEventPopup15.idIosChina),
                        buy = new[]
                        {
                            Chest.ChestEventTokenEarth(42000),
                            Chest.ChestGems(500),
                            Chest.ChestAdSkipTix(15),
                        },
                        boughtCount = GetLiveEventOfferPurchaseCount(game),   //to be changed on purchase
                        maxPurchaseCount = 1,
                        offerPrefab = new SkyAssetPrefab(
                            AssetLoadType.AssetBundle, "liveevent/staticstore/earth/prefabs", "SkySpecialOfferSpecialView_EarthCatchup"),
                        value = 3,
                    }),
                null,
                null,
                priority: 1);
            return set;
        }
    }
}
