/*
 * Builds the Harvest sprinkles pet bundle offer for the event popup. The base popup controller
 * reads the id, event type, priority and prefabs, then calls Generate. Generate takes its window
 * from the Harvest live event controller. It rounds the pet's dropCount into an integer for the
 * description, and grants the pet until three days after the season ends, along with tokens, gems
 * and forks. The price uses the iapLiveEventPopup8 product ids, and the offer is limited to one
 * purchase.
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
    /// The base controller's visibility handling applies, because this class does not override
    /// IsShowFinalPopupToClear.
    /// </summary>
    public class SkyOfferEventPopupPet02Controller : SkyOfferEventPopupController
    {
        //*•.¸♡EVENT POPUP OFFER
        public new const string OFFER_ID = "EventPopupHarvestPet02";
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
            // Offset 3 from PRIORITY_HIGHEST is the same offset the Easter pet offer uses.
            return PRIORITY_HIGHEST - 3;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "OfferPopupOverlay_LiveEventHarvest_Pet02");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "OfferPopupButtonView_LiveEventHarvest_Pet02");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // The Harvest controller supplies this offer's start and end in Unix seconds.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(),  out long start, out long end);

            // eventEndAt is 0 if there is no season data, and it sets only the pet's expiry.
            var eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0 : game.liveEventManager.liveEventSeasonData.endAt;

            var storeData = SkyStoreData.GetData();
            // The unit must be a PetUnitData; otherwise the cast gives null and the next line
            // throws.
            var sprinklesPetData = UnitData.GetUnitById("HarvestSprinklesPetUnitData") as PetUnitData;
            // Unlike the other pet offers, dropCount is rounded without scaling by 100 and is
            // passed as a plain integer, so a dropCount of 12.4 gives 12.
            var petBonusPercentage = sprinklesPetData.bonus.dropCount.RoundToInt();

            // The title uses the HarvestBunny localization entry while the chest grants
            // HarvestSprinklesPetUnitData. The offer grants that pet until eventEndAt + 3 *
            // SECONDS_PER_DAY, along with 12000 Harvest tokens, 500 gems and 2 super forks. It is
            // capped at 1 purchase, and value 4f is passed through unchanged.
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
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(ScriptLocalization.Pet_HarvestBunny.Name)),
                    desc = new StringParamLoc("Pet/HarvestBunny/Des", petBonusPercentage),
                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup8.idIos, storeData.iapLiveEventPopup8.idAndroid, storeData.iapLiveEventPopup8.idIosChina),
                    buy = new Chest[] {
                        Chest.ChestPetTimeLimited("HarvestSprinklesPetUnitData", (eventEndAt + 3 * DateTimeUtily.SECONDS_PER_DAY)),
                        Chest.ChestEventTokenHarvest(12000),
                        Chest.ChestGems(500),
                        Chest.ChestEventConsumableHarvestSuperFork(2),
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    //*•.¸♡.prefab to open the layout
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "SkySpecialOfferSpecialView_HarvestPet02"),
                    value = 4f,
                }),
                null,
                null,
                (int)SkyStoreData.StoreItemType.None
                );

            return puzzleRoyale;
        }

    }
}
