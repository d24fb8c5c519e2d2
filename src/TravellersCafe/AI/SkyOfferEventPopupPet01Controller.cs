/*
 * Builds the Harvest butterfly pet bundle offer shown as a live event popup. The base popup
 * controller reads the id, event type, priority and prefabs, then calls Generate. Generate takes
 * its window from the Harvest live event controller. It computes a bonus percentage from the
 * butterfly pet's dropCount for the description, and grants the pet until three days past the
 * season's end along with tokens and consumables. The price uses the iapLiveEventPopup10 product
 * ids, and the offer is capped at one purchase.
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
    /// There is no IsShowFinalPopupToClear override here, so the base controller's behaviour
    /// applies.
    /// </summary>
    public class SkyOfferEventPopupPet01Controller : SkyOfferEventPopupController
    {
        //*•.¸♡EVENT POPUP OFFER
        public new const string OFFER_ID = "EventPopupHarvestPet01";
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
            // Offset 2 is the smallest offset from PRIORITY_HIGHEST among these popup offers; the
            // others use 3 or 4.
            return PRIORITY_HIGHEST - 2;
        }
        
        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "OfferPopupOverlay_LiveEventHarvest_Pet01");
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "OfferPopupButtonView_LiveEventHarvest_Pet01");
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            // start and end are Unix seconds for this offer id, supplied by the Harvest event's
            // controller.
            SkyLiveEventController.GetControllerByEventType(GetSupportedEventType()).GetPopUpOffersStartAndEnd(game, GetOfferId(), out long start, out long end);

            // The season end is 0 when liveEventSeasonData is null; only the pet's time limit uses
            // it.
            var eventEndAt = game.liveEventManager.liveEventSeasonData == null ? 0 : game.liveEventManager.liveEventSeasonData.endAt;

            // This lookup must return a PetUnitData, because a null result from the as cast makes
            // the next line throw. The same id string is repeated in the pet chest below.
            var butterflyPetData = UnitData.GetUnitById("HarvestButterflyPetUnitData") as PetUnitData;
            // Multiplying by 100 turns a fraction into a percentage before rounding; for example,
            // 0.15 becomes 15 and is shown as "-15%".
            SkyNum bonus = butterflyPetData.bonus.dropCount * 100;
            var petBonusPercentage = bonus.RoundToInt();

            var storeData = SkyStoreData.GetData();
            // Buying grants the butterfly pet until eventEndAt + 3 * SECONDS_PER_DAY, plus 20000
            // Harvest tokens, 3 super forks and 5 ad-skip tickets. boughtCount from
            // GetLiveEventOfferPurchaseCount is checked against a cap of 1, and value 6f is passed
            // through unchanged.
            var puzzleRoyale = new SkySpecialOfferSet(
                OFFER_ID,
                null, 
                DateTimeOffset.FromUnixTimeSeconds(start), 
                DateTimeOffset.FromUnixTimeSeconds(end),
                new SkySpecialOfferRow(new SkySpecialOffer {
                    //*•.¸♡id
                    id = OFFER_ID,
                    //*•.¸♡offer title
                    name = new StringParamLoc("IAP/Offer/EventPet/Name", new StringParamLoc(ScriptLocalization.Pet_HarvestButterfly.Name)),
                    desc = new StringParamLoc("Pet/HarvestButterfly/Des", string.Format("{0}%", -petBonusPercentage)),
                    cost = Chest.ChestIAPProduct(storeData.iapLiveEventPopup10.idIos, storeData.iapLiveEventPopup10.idAndroid, storeData.iapLiveEventPopup10.idIosChina),
                    buy = new Chest[] {
                        Chest.ChestPetTimeLimited("HarvestButterflyPetUnitData", (eventEndAt + 3 * DateTimeUtily.SECONDS_PER_DAY)), 
                        Chest.ChestEventTokenHarvest(20000), 
                        Chest.ChestEventConsumableHarvestSuperFork(3),
                        Chest.ChestAdSkipTix(5),
                    },
                    boughtCount = GetLiveEventOfferPurchaseCount(game),
                    maxPurchaseCount = 1,
                    //*•.¸♡.prefab to open the layout
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Asset, "liveevent/staticstore/harvestspice/prefabs", "SkySpecialOfferSpecialView_HarvestPet01"),
                    value = 6f,
                }),
                null,
                null,
                (int)SkyStoreData.StoreItemType.None
                );

            return puzzleRoyale;
        }

    }
}
