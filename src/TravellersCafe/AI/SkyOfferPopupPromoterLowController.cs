/*
 * Pop-up offer for a skin bundle paid by an in-app product, linked to the permanent offer id
 * "PermanentPromoterLegendary01". Purchase counts take the larger of the counts under the two ids.
 * Generation is refused once the permanent offer has been bought, and the set shows as new only
 * while neither id has been seen. Generate builds a single-row set lasting 24 hours. Its
 * description shows the maximum ads auto-promote limit both before and after the skin's bonus is
 * added.
 */
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferPopupPromoterLowController : SkyOfferPopupController
    {
        public const string OFFER_ID = "PopUpPromoterLegendary01";

        public override string GetOfferId()
        {
            return OFFER_ID;
        }

        public override int GetPriority(Miraren.TravellersCafe.Core.CoreGame game)
        {
            // Two steps below PRIORITY_HIGHEST, and one below the value returned by the Starter02
            // pop-up.
            return PRIORITY_HIGHEST - 2;
        }

        public override bool IsShowFinalPopupToClear(Miraren.TravellersCafe.Core.CoreGame game)
        {
            return true;
        }

        public override SkySpecialOfferType GetOfferType()
        {
            return SkySpecialOfferType.Permanent;
        }

        public override SkyAssetPrefab GetPopupOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/popup/prefabs", "OfferPopupOverlay_PromoterDJ" });
        }

        public override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/popup/prefabs", "OfferPopupButtonView_PromoterDJ" });
        }

        public override void UpdatePurchaseCount(SkySpecialOfferSet offerSet, Miraren.TravellersCafe.Core.CoreGame game)
        {
            // Taking the maximum lets a purchase under either id count. For example, 0 here and 1
            // under the permanent id gives 1, which already reaches maxPurchaseCount.
            int purchaseCountOverall = Mathf.Max(
                game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                game.generalStoreManager.GetPurchaseCount("PermanentPromoterLegendary01", PERMANENT_OFFER_BUY_CD));

            foreach (var offerRow in offerSet.offerRows)
            {
                foreach (var offer in offerRow.offers)
                {
                    offer.boughtCount = purchaseCountOverall;
                }
            }
        }

        public override bool IsCanGenerate(Miraren.TravellersCafe.Core.CoreGame game)
        {
            // The base checks run first. The offer is then also refused if the permanent variant
            // has any recorded purchase.
            if (base.IsCanGenerate(game) == false)
                return false;

            if (game.generalStoreManager.GetPurchaseCount("PermanentPromoterLegendary01", PERMANENT_OFFER_BUY_CD) > 0)
                return false;

            return true;
        }

        public override SkySpecialOfferSet Generate(Miraren.TravellersCafe.Core.CoreGame game)
        {
            var storeData = SkyStoreData.GetData();

            var serverTimeUtcNow = ServerTimeSubManager.serverTimeUtc;

            // A fixed 24-hour span from the moment of generation, not aligned to any day boundary.
            var endAt = serverTimeUtcNow.AddHours(24);

            int purchaseCountOverall = game.generalStoreManager.GetPurchaseCount("PermanentPromoterLegendary01", PERMANENT_OFFER_BUY_CD);
            // The same maximum of the two ids that UpdatePurchaseCount uses, so a fresh set starts
            // with a consistent count.
            purchaseCountOverall = Mathf.Max(purchaseCountOverall, game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD));

            // get the bonus AdsAutoPromote from the bonus specType
            int maxAdsAutoPromote = ConfigUtil.GetMaxAdsAutoPromote();
            var promoterDjSkin = SkinData.GetSkinDataById("PromoterDJSkinData");
            int offerBonusAdsAutoPromote = 0;
            // Only the first bonus of type SpecTypeAllocateAdLimit is used. If the skin has none,
            // the bonus stays 0 and both numbers in the description are equal.
            foreach (var bonus in promoterDjSkin.customBonuses)
            {
                if (bonus.specType == SpecType.SpecTypeAllocateAdLimit)
                {
                    offerBonusAdsAutoPromote = bonus.dropCount.RoundToInt();
                    break;
                }
            }

            // Two localized lines joined by a newline. The second line gets the current maximum
            // and the maximum plus the bonus, for example 5 and 7 when the bonus is 2.
            StringParamLoc desc = new StringParamLoc("{0}\n{1}",
                                    new StringParamLoc(
                                    "SpecTypeBonus/PERK_SKIP_AD_CATEGORY", I2.Loc.ScriptLocalization.SpecTypeBonus_AdCategory.StaffOliver),
                                    new StringParamLoc(
                                    "SpecTypeBonus/PERK_MAX_ADS_AUTO_PROMOTE_ADDITIVE", maxAdsAutoPromote, maxAdsAutoPromote + offerBonusAdsAutoPromote)
                                    );

            var offerSet = new SkySpecialOfferSet(
                            id: OFFER_ID,
                            name: (string)null,
                            startAt: serverTimeUtcNow,
                            endAt: endAt,
                            rowData1: new SkySpecialOfferRow(
                                new SkySpecialOffer()
                                {
                                    id = OFFER_ID,
                                    name = new StringParamLoc("Skin/Promoter/DJ/Name"),
                                    desc = desc,
                                    cost = LootData.Chest.ChestIAPProduct(storeData.iapSkinPromoterLow.idIos, storeData.iapSkinPromoterLow.idAndroid, storeData.iapSkinPromoterLow.idIosChina),
                                    buy = new LootData.Chest[]
                                    {
                                        LootData.Chest.ChestSkin("PromoterDJSkinData"),
                                        LootData.Chest.ChestGems(2500),
                                        LootData.Chest.ChestAcornTixB(2),
                                    },
                                    boughtCount = purchaseCountOverall,
                                    maxPurchaseCount = 1,
                                    offerPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, new string[] { "store/specialoffers/prefabs", "SkySpecialOfferSpecialView_PromoterDJ_Low" }),
                                    value = 20f,
                                }),
                            rowData2: null,
                            rowData3: null);

            // The set shows as new only when both ids are unseen. Seeing either one marks it
            // NotNew.
            if (game.IsOfferUnseen(OFFER_ID) && game.IsOfferUnseen("PermanentPromoterLegendary01"))
            {
                offerSet.isNewState = SkySpecialOfferNewState.IsNew;
            }
            else
            {
                offerSet.isNewState = SkySpecialOfferNewState.NotNew;
            }

            return offerSet;
        }
    }
}
