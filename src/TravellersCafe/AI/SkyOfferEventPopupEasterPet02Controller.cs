/*
 * Builds the Easter pet bundle offer shown as a live event popup. The base popup controller reads
 * its id, event type, priority and prefabs, then calls Generate. Generate takes the offer window
 * from the Easter live event controller. It derives a bonus percentage from the chocolate bunny
 * pet's dropCount for the description, and grants the pet until three days past the season's end.
 * It is priced with the iapLiveEventPopup10 product ids and allows one purchase.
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
    /// The class overrides no visibility check, so the final-popup behaviour is whatever the base
    /// controller provides.
    /// </summary>
    public class SkyOfferEventPopupEasterPet02Controller : SkyOfferEventPopupController
    {
        //*•.¸♡EVENT POPUP OFFER
        public new const string OFFER_ID = "EventPopupEasterPet02";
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
            // Offset 3 from PRIORITY_HIGHEST places this offer between the catch-up offers (offset
            // 4) and the Harvest Pet01 offer (offset 2).
            return PRIORITY_HIGHEST - 3;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/easter/prefabs", "OfferPopupOverlay_LiveEventEaster_Pet02");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/easter/prefabs", "OfferPopupButtonView_LiveEventEaster_Pet02");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(),  out long start, out long end);

            // eventEndAt falls back to 0 when there is no season data; it is used only for the
            // pet's expiry below.
            var eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0 : game.liveEventManager.liveEventSeasonData.endAt;

            // The unit has to resolve to a PetUnitData. Otherwise the as cast yields null and the
            // dropCount read on the next line throws.
            var easterPetData = UnitData.GetUnitById("EasterChocoBunnyPetUnitData") as PetUnitData;
            // dropCount is scaled by 100 as a SkyNum before rounding. For example, 0.2 becomes 20,
            // and the description shows "-20%" because the value is negated when formatted.
            SkyNum bonus = easterPetData.bonus.dropCount * 100;
            var petBonusPercentage = bonus.RoundToInt();

            var storeData = SkyStoreData.GetData();
            // The description's second parameter is a sprite tag for the event token icon. The pet
            // expires at eventEndAt + 3 * SECONDS_PER_DAY. The offer also grants 20000 Easter
            // tokens and 500 gems, and value 8f is passed through unchanged.
            var puzzleRoyale = new SkySpecialOfferSet(
                OFFER_ID, 
                null, 

                DateTimeOffset.FromUnixTimeSeconds(start), 
                DateTimeOffset.FromUnixTimeSeconds(end),

                new SkySpecialOfferRow(new SkySpecialOffer 
                { 
                    //*•.¸♡id
                    id = OFFER_ID,
                    //*•.¸♡offer title
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(ScriptLocalization.Pet_EasterChocoBunny.Name)),
                    desc = new StringParamLoc("Pet/EventDiscount/Des", string.Format("{0}%", -petBonusPercentage), "<sprite name=\"EventToken\">"),
                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup10.idIos, storeData.iapLiveEventPopup10.idAndroid, storeData.iapLiveEventPopup10.idIosChina),
                    buy = new Chest[] {
                        Chest.ChestPetTimeLimited(easterPetData.templateId, (eventEndAt + 3 * DateTimeUtily.SECONDS_PER_DAY)),
                        Chest.ChestEventTokenEaster(20000),
                        Chest.ChestGems(500),
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    //*•.¸♡.prefab to open the layout
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/easter/prefabs", "SkySpecialOfferSpecialView_EasterPet02"),
                    value = 8f,
                    
                }),
                null,
                null,
                (int)SkyStoreData.StoreItemType.None
                );

            return puzzleRoyale;
        }

    }
}
