/*
 * Builds the daily seasonal chef offer, which is available to every player within the daily window
 * from the seasonal base class. Its rewards are ad skip tickets, gems and an acorn amount derived
 * from the player's IdleResourceBonus perk value. The offer can be bought once, with purchases
 * counted under its own id.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferSeasonalChefController : SkyOfferSeasonalController
    {
        public const string OFFER_ID = "SeasonalDailyChef";

        public override string GetOfferId() => OFFER_ID;

        public override int GetPriority(CoreGame game)
        {
            // This is the highest of the three seasonal daily offers: the baker is PRIORITY_LOW -
            // 1 and the icebreaker is PRIORITY_LOW - 2.
            return PRIORITY_LOW;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            return true;
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            var iap = SkyStoreData.GetData().iapDailyChef;
            // The acorn amount follows the same formula as the baker offer but uses
            // SkyNumUtil.Percent(45) instead of Percent(200), so the same perk value yields a
            // smaller reward. It is rounded to a long in the chest below.
            var acorn = game.CountPerkValue(SpecType.IdleResourceBonus, null) * SkyNumUtil.Percent(45);
            return new SkySpecialOfferSet(OFFER_ID, null, GetDailyOfferStartAt(), GetDailyOfferEndAt(), new SkySpecialOfferRow(new SkySpecialOffer
            {
                id = OFFER_ID,
                name = I2.Loc.ScriptLocalization.IAP_Offer.ChefOffer,
                desc = I2.Loc.ScriptLocalization.IAP_Offer.ChefOfferDesc,
                cost = LootData.Chest.ChestIAPProduct(iap.idIos, iap.idAndroid, iap.idIosChina),
                buy = new LootData.Chest[]{
                    LootData.Chest.ChestAdSkipTix(6),
                    LootData.Chest.ChestGems(500),
                    LootData.Chest.ChestAcorn(acorn.RoundToLong()),
                },
                boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                maxPurchaseCount = 1,
                offerPrefab = new SkyAssetPrefab(AssetLoadType.Miraren, new string[] {
                    "store/specialoffers/prefabs",
                    "SkySpecialOfferSpecialView_DailyChef",
                }),
            }, null, null, null), null, null, 1);
        }
    }
}
