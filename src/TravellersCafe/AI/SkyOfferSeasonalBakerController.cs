/*
 * Builds the daily seasonal baker offer, which is available to every player. Its time window comes
 * from GetDailyOfferStartAt and GetDailyOfferEndAt, both inherited through the seasonal base
 * class. Its rewards are ad skip tickets, flour, gems and an acorn amount that scales with the
 * player's idle resource perk. The offer can be bought once, with purchases counted under its own
 * id.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferSeasonalBakerController : SkyOfferSeasonalController
    {
        public const string OFFER_ID = "SeasonalDailyBaker";

        public override string GetOfferId() => OFFER_ID;

        public override int GetPriority(CoreGame game)
        {
            // This sits one below the chef offer at PRIORITY_LOW and one above the icebreaker at
            // PRIORITY_LOW - 2.
            return PRIORITY_LOW - 1;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            return true;
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            var iap = SkyStoreData.GetData().iapDailyBaker;
            // The acorn reward scales with the summed IdleResourceBonus perk value, multiplied by
            // SkyNumUtil.Percent(200) compared with Percent(45) in the chef offer. The result is
            // then rounded to a long when placed in the chest.
            var acorn = game.CountPerkValue(SpecType.IdleResourceBonus, null) * SkyNumUtil.Percent(200);
            return new SkySpecialOfferSet(OFFER_ID, null, GetDailyOfferStartAt(), GetDailyOfferEndAt(), new SkySpecialOfferRow(new SkySpecialOffer
            {
                id = OFFER_ID,
                name = I2.Loc.ScriptLocalization.IAP_Offer.BakerOffer,
                desc = I2.Loc.ScriptLocalization.IAP_Offer.BakerOfferDesc,
                cost = LootData.Chest.ChestIAPProduct(iap.idIos, iap.idAndroid, iap.idIosChina),
                buy = new LootData.Chest[]
                {
                    LootData.Chest.ChestAdSkipTix(10),
                    LootData.Chest.ChestIngredientFlour(5000),
                    LootData.Chest.ChestGems(500),
                    LootData.Chest.ChestAcorn(acorn.RoundToLong()),
                },
                boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                maxPurchaseCount = 1,
                offerPrefab = new SkyAssetPrefab(AssetLoadType.Miraren, new string[] {
                    "store/specialoffers/prefabs",
                    "SkySpecialOfferSpecialView_DailyBaker",
                }),
            }, null, null, null), null, null, 1);
        }
    }
}
