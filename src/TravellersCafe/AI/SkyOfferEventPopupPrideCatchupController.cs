/*
 * Builds the catch-up purchase offer for a Pride live event. The base popup controller reads its
 * id, event type, priority, visibility and prefabs, then calls Generate. Generate takes its start
 * and end from the Pride live event controller, puts the PrideSpecialUnitData unit's name into the
 * title, and prices the offer with the iapLiveEventPopup8 product ids. The offer is limited to one
 * purchase. IsShowFinalPopupToClear returns true only while the current live event is an active
 * Pride event.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;
using I2.Loc;
using Chest = LootData.Chest;
#pragma warning disable RS0016

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Because OFFER_ID hides the base constant with new, base-typed code obtains this id through
    /// GetOfferId.
    /// </summary>
    public class SkyOfferEventPopupPrideCatchupController : SkyOfferEventPopupController
    {
        //*•.¸♡EVENT POPUP OFFER
        public new const string OFFER_ID = "EventPopupPrideCatchup";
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
            // Offset 4 from PRIORITY_HIGHEST is the same as the Harvest and Easter catch-up
            // offers.
            return PRIORITY_HIGHEST - 4;
        }

        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // The guards run in order: a non-empty id, a known definition, the Pride type, then
            // the active state. Any failed guard returns false without throwing.
            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId) == true)
            {
                return false;
            }

            var eventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (eventData == null)
            {
                return false;
            }

            // This check stops the offer from reporting true while an event of another type is the
            // current one.
            if (eventData.eventType != GetSupportedEventType())
            {
                return false;
            }

            if (eventData.IsActive() == false)
            {
                return false;
            }

            return true;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/pride/prefabs", "OfferPopupOverlay_LiveEventPrideCatchup");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/pride/prefabs", "OfferPopupButtonView_LiveEventPride_Catchup");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // The window comes back in Unix seconds for this offer id from the Pride controller.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(),  out long start, out long end);
            var storeData = SkyStoreData.GetData();

            // This value goes into maxPurchaseCount, so a boughtCount of 1 already meets the cap.
            var offerMaxPurchaseCount = 1;

            // The unit's name fills the SpecialGuestCatchUp title. The description reuses the
            // HarvestCatchUp key.
            var flowerlootData = UnitData.GetUnitById("PrideSpecialUnitData");
            // Buying grants 40000 Pride tokens, 500 gems and 15 ad-skip tickets. boughtCount comes
            // from GetLiveEventOfferPurchaseCount, and value 3f is passed through unchanged.
            var offer = new SkySpecialOfferSet(
                OFFER_ID,
                null, 
                DateTimeOffset.FromUnixTimeSeconds(start), 
                DateTimeOffset.FromUnixTimeSeconds(end),
                new SkySpecialOfferRow(new SkySpecialOffer {
                    //*•.¸♡id
                    id = OFFER_ID,
                    //*•.¸♡offer title
                    name = new StringParamLoc("IAP/Offer/SpecialGuestCatchUp/Name", flowerlootData.name),
                    desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des"),
                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup8.idIos, storeData.iapLiveEventPopup8.idAndroid, storeData.iapLiveEventPopup8.idIosChina),
                    buy = new Chest[] {
                        Chest.ChestEventTokenPride(40000),
                        Chest.ChestGems(500),
                        Chest.ChestAdSkipTix(15),
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = offerMaxPurchaseCount,
                    //*•.¸♡.prefab to open the layout
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/pride/prefabs", "SkySpecialOfferSpecialView_PrideCatchup"),
                    value = 3f,
                }),
                null,
                null,
                (int)SkyStoreData.StoreItemType.None
                );

            return offer;
        }

    }
}
