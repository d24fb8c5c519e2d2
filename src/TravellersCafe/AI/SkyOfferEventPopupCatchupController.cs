/*
 * Builds the catch-up purchase offer that appears as an event popup while a Harvest live event
 * runs. The base popup controller reads the overrides for the offer's id, event type, priority,
 * visibility and prefabs, then calls Generate to get the offer set. Generate takes its time window
 * from the live event controller for the same event type. It prices the offer with the
 * iapLiveEventPopup15 product ids and reads the player's purchase count against a cap of one.
 * IsShowFinalPopupToClear returns true only while the player's current live event is an active
 * Harvest event.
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
    /// Because OFFER_ID is declared with new, it hides the base constant; a caller holding a
    /// base-typed reference reaches this id through GetOfferId, not through the field.
    /// </summary>
    public class SkyOfferEventPopupCatchupController : SkyOfferEventPopupController
    {
        //*•.¸♡EVENT POPUP OFFER
        public new const string OFFER_ID = "EventPopupHarvestCatchup";
        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Harvest;
        }

        public override int GetPriority(CoreGame game)
        {
            // Uses an offset of 4 from PRIORITY_HIGHEST, which is the same offset as the other
            // catch-up offers; the pet offers use offsets of 2 and 3.
            return PRIORITY_HIGHEST - 4;
        }

        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // Each guard returns false instead of throwing, so an empty id, an unknown id, a
            // different event type or an inactive event all hide the final popup.
            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId) == true)
            {
                return false;
            }

            var eventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (eventData == null)
            {
                return false;
            }

            // Without this type check, a Harvest offer could report true while an event of another
            // type, such as Easter, is active.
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
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "OfferPopupOverlay_LiveEventHarvest_Catchup");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "OfferPopupButtonView_LiveEventHarvest_Catchup");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // start and end come back as Unix seconds for this offer id and become the set's
            // window through FromUnixTimeSeconds below.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out long start, out long end);

            var storeData = SkyStoreData.GetData();

            // A single row holds a single offer that grants 32000 Harvest tokens, 500 gems and 15
            // ad-skip tickets. Because maxPurchaseCount is 1, a boughtCount of 1 from
            // GetLiveEventOfferPurchaseCount already reaches the cap. The value 3f is passed
            // through unchanged.
            var offer = new SkySpecialOfferSet(
                OFFER_ID,
                null, 
                DateTimeOffset.FromUnixTimeSeconds(start), 
                DateTimeOffset.FromUnixTimeSeconds(end),
                new SkySpecialOfferRow(new SkySpecialOffer {
                    //*•.¸♡id
                    id = OFFER_ID,
                    //*•.¸♡offer title
                    name = new StringParamLoc("IAP/Offer/HarvestCatchUp/Name"),
                    desc = new StringParamLoc("IAP/Offer/HarvestCatchUp/Des"),
                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup15.idIos, storeData.iapLiveEventPopup15.idAndroid, storeData.iapLiveEventPopup15.idIosChina),
                    buy = new Chest[] {
                        Chest.ChestEventTokenHarvest(32000),
                        Chest.ChestGems(500),
                        Chest.ChestAdSkipTix(15),
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    //*•.¸♡.prefab to open the layout
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "SkySpecialOfferSpecialView_HarvestCatchup"),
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
