/*
 * Builds the catch-up purchase offer for an Easter live event. The base popup controller reads its
 * id, event type, priority, visibility and prefabs, then calls Generate. Generate takes its start
 * and end times from the Easter live event controller and prices the offer with the
 * iapLiveEventPopup8 product ids. It puts the name of the EasterSpecialUnitData unit into the
 * title, and limits the offer to one purchase. IsShowFinalPopupToClear returns true only while the
 * current live event is an active Easter event.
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
    /// OFFER_ID hides the base constant with new, so code working through a base-typed reference
    /// gets this id from GetOfferId.
    /// </summary>
    public class SkyOfferEventPopupEasterCatchupController : SkyOfferEventPopupController
    {
        //*•.¸♡EVENT POPUP OFFER
        public new const string OFFER_ID = "EventPopupEasterCatchup";
        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override LiveEventType GetSupportedEventType()
        {
            return LiveEventType.Easter;
        }

        public override int GetPriority(CoreGame game)
        {
            // Offset 4 from PRIORITY_HIGHEST matches the Easter pet offer's neighbour rank; that
            // offer uses offset 3.
            return PRIORITY_HIGHEST - 4;
        }

        public override bool IsShowFinalPopupToClear(CoreGame game)
        {
            // The checks run in order: a non-empty id, a known definition, the Easter type, then
            // the active state. The first check that fails returns false.
            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId) == true)
            {
                return false;
            }

            var eventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (eventData == null)
            {
                return false;
            }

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
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/easter/prefabs", "OfferPopupOverlay_LiveEventEaster_Catchup");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/easter/prefabs", "OfferPopupButtonView_LiveEventEaster_Catchup");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // The window comes from the controller registered for Easter, keyed by this offer id,
            // as Unix seconds.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(),  out long start, out long end);

            var storeData = SkyStoreData.GetData();

            // This value is held in a local and used for maxPurchaseCount below; 1 means a single
            // purchase fills the cap.
            var offerMaxPurchaseCount = 1;

            // The unit's name fills the parameter of the SpecialGuestCatchUp title. The
            // description reuses the HarvestCatchUp key that the Harvest catch-up offer also uses.
            var flowerlootData = UnitData.GetUnitById("EasterSpecialUnitData");
            // Buying grants 40000 Easter tokens, 500 gems and 15 ad-skip tickets. boughtCount
            // comes from GetLiveEventOfferPurchaseCount, and value 5f is passed through unchanged.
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
                        Chest.ChestEventTokenEaster(40000),
                        Chest.ChestGems(500),
                        Chest.ChestAdSkipTix(15),
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = offerMaxPurchaseCount,
                    //*•.¸♡.prefab to open the layout
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/easter/prefabs", "SkySpecialOfferSpecialView_EasterCatchup"),
                    value = 5f,
                }),
                null,
                null,
                (int)SkyStoreData.StoreItemType.None
                );

            return offer;
        }

    }
}
