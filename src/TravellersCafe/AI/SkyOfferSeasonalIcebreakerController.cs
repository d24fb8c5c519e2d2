/*
 * Builds the daily seasonal icebreaker offer, available only once the camp room named in the
 * settings is unlocked. Unlike the chef and baker offers, its rewards are fixed: ad skip tickets,
 * gems and spades, with no perk-based scaling. It uses the inherited daily window and can be
 * bought once.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public class SkyOfferSeasonalIcebreakerController : SkyOfferSeasonalController
    {
        public const string OFFER_ID = "SeasonalDailyIcebreaker";

        public override string GetOfferId() => OFFER_ID;

        public override int GetPriority(CoreGame game)
        {
            // This is the lowest of the three seasonal daily offers, two below the chef's
            // PRIORITY_LOW.
            return PRIORITY_LOW - 2;
        }

        public override bool IsCanGenerate(CoreGame game)
        {
            // The camp room id is read from the game settings on each check, so the offer appears
            // as soon as that room is unlocked.
            return game.IsRoomUnlocked(CoreGameSettings.GetSettings().campRoomId);
        }

        public override SkySpecialOfferSet Generate(CoreGame game)
        {
            var iap = SkyStoreData.GetData().iapDailyIcebreaker;
            // The bought count is keyed by OFFER_ID with the shared PERMANENT_OFFER_BUY_CD. With
            // maxPurchaseCount at 1, a single purchase reaches the limit.
            return new SkySpecialOfferSet(OFFER_ID, null, GetDailyOfferStartAt(), GetDailyOfferEndAt(), new SkySpecialOfferRow(new SkySpecialOffer
            {
                id = OFFER_ID,
                name = I2.Loc.ScriptLocalization.IAP_Offer.IcebreakerOffer,
                desc = I2.Loc.ScriptLocalization.IAP_Offer.IcebreakerOfferDesc,
                cost = LootData.Chest.ChestIAPProduct(iap.idIos, iap.idAndroid, iap.idIosChina),
                buy = new LootData.Chest[]{
                    LootData.Chest.ChestAdSkipTix(5),
                    LootData.Chest.ChestGems(200),
                    LootData.Chest.ChestSpade(4),
                },
                boughtCount = game.generalStoreManager.GetPurchaseCount(OFFER_ID, PERMANENT_OFFER_BUY_CD),
                maxPurchaseCount = 1,
                offerPrefab = new SkyAssetPrefab(AssetLoadType.Miraren, new string[] {
                    "store/specialoffers/prefabs",
                    "SkySpecialOfferSpecialView_DailyIcebreaker",
                }),
            }, null, null, null), null, null, 1);
        }
    }
}
