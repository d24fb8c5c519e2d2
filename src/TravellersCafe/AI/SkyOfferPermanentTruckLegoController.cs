/*
 * Builds the permanent real-money offer for the Lego cafe truck decor. The offer becomes available
 * once the cafe truck decor slot has a player decor unlocked. Its description lists the skip-ad
 * perk for the truck ad category and compares the base acorn multiplier on ads with the multiplier
 * after adding this decor's truck-ad bonus. The bonus is read by GetBonusAcornMul from the decor's
 * template bonuses. The offer can be bought once, and its rewards are the decor, gems and
 * ChestAcornTixC(1).
 */
using System;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferPermanentTruckLegoController : SkyOfferPermanentController
    {
        public const string OFFER_ID = "PermanentTruckLego";

        public override string GetOfferId() => OFFER_ID;

        public override int GetPriority(CoreGame game)
        {
            return PRIORITY_MID - 1;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            // The slot id comes from the settings. GetDecorSlot's result is used without a null
            // check, so that slot must exist.
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeTruckDecorSlotId).IsHasPlayerDecorUnlocked();
        }

        /// <summary>
        /// This returns the first bonus on the Lego truck decor that matches both the truck-ad
        /// additive multiplier spec and the drop type, and zero if none matches.
        /// </summary>
        SkyNum GetBonusAcornMul()
        {
            foreach(var v in DecorData.GetDecorById("CafeTruckLegoDecorData").bonus)
            {
                // The drop type is compared with the enum name string of SkyAdsCategory.Truck, so
                // the template's dropType must spell that name exactly.
                if (v.specType == SpecType.DecorBonusCafeTruckAdsAdditiveMul && v.dropType == SkyAdsCategory.Truck.ToString())
                {
                    return v.dropCount;
                }
            }
            return SkyNum.Zero;
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            var storeData = SkyStoreData.GetData();
            var settings = CoreGameSettings.GetSettings();
            var acornTipsMulOnAds = settings.acornTipsMulOnAds;
            // The bonus is added to the base multiplier, not multiplied by it. With a base of 2
            // and a bonus of 1, the description shows "2" and then "3".
            var resultMul = acornTipsMulOnAds + GetBonusAcornMul();
            var decorData = DecorData.GetDecorById("CafeTruckLegoDecorData");
            var iapDecorTruck = storeData.iapDecorTruck01;
            return new SkySpecialOfferSet(OFFER_ID, null, DateTimeOffset.FromUnixTimeSeconds(0), DateTimeOffset.FromUnixTimeSeconds(0), new SkySpecialOfferRow(new SkySpecialOffer
            {
                id = OFFER_ID,
                name = decorData.name,
                desc = new BattlePop.Localize.StringParamLoc("{0}\n{1}",
                                new object[]
                                {
                                    new BattlePop.Localize.StringParamLoc("SpecTypeBonus/PERK_SKIP_AD_CATEGORY", new object[]{ I2.Loc.ScriptLocalization.SpecTypeBonus_AdCategory.Truck }),
                                    new BattlePop.Localize.StringParamLoc("IAP/Offer/IdleBonus/Des", new object[]{ 
                                        I2.Loc.ScriptLocalization.Resources.Acorns,
                                        acornTipsMulOnAds.ToDouble().ToString("0"),
                                        resultMul.ToDouble().ToString("0"),
                                    }),
                                }),
                cost = LootData.Chest.ChestIAPProduct(iapDecorTruck.idIos, iapDecorTruck.idAndroid, iapDecorTruck.idIosChina),
                buy = new LootData.Chest[]{
                    LootData.Chest.ChestDecor("CafeTruckLegoDecorData"),
                    LootData.Chest.ChestGems(1200),
                    LootData.Chest.ChestAcornTixC(1),
                },
                boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                maxPurchaseCount = 1,
                offerPrefab = new SkyAssetPrefab(AssetLoadType.Miraren, new string[] {
                    "store/specialoffers/prefabs",
                    "SkySpecialOfferSpecialView_TruckLego",
                }),
                value = 8,
            }, null, null, null), null, null, 1);
        }
    }
}
