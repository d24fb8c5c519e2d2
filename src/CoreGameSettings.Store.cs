using Miraren.TravellersCafe;

namespace Miraren
{
    public partial class CoreGameSettings
    {
        /// <summary>
        /// The store's IAP shelves, one offer each save the ad-skip shelf's two; the store shows a copy of each. Five ad skip
        /// tickets for 10 gems, and an hour of skipping all ads for real money; 2 gems for an ad (or for 400 acorns); 100 gems
        /// for real money; two truck tips' worth of acorns (twice the max truck profit) for 10 gems; 500 flour for 10 gems;
        /// 5 spades for 10 gems.
        /// </summary>
        public SkySpecialOfferSetBase offersSkipAds = NewShelf("offersSkipAds",
            new SkySpecialOffer { id = "SkipAdTix5", cost = LootData.Chest.ChestGems(10), buy = new[] { LootData.Chest.ChestAdSkipTix(5) } },
            new SkySpecialOffer { id = "SkipAllAds3600", cost = LootData.Chest.ChestIAPProduct(SkyStoreData.GetData().iapSkipAllAds.idIos,
                SkyStoreData.GetData().iapSkipAllAds.idAndroid, SkyStoreData.GetData().iapSkipAllAds.idIosChina), buy = new[] { new LootData.Chest(SpecType.SKIP_ALL_ADS_SEC, 3600) } });
        public SkySpecialOfferSetBase offersGemFree = NewShelf("offersGemFree",
            new SkySpecialOffer { id = "GemsForAd2", cost = LootData.Chest.ChestAcorn(400), buy = new[] { LootData.Chest.ChestGems(2) }, buyWithAds = new[] { LootData.Chest.ChestGems(2) } });
        public SkySpecialOfferSetBase offersGem = NewShelf("offersGem",
            new SkySpecialOffer { id = "Gems100", cost = LootData.Chest.ChestIAPProduct(SkyStoreData.GetData().iapGems100.idIos,
                SkyStoreData.GetData().iapGems100.idAndroid, SkyStoreData.GetData().iapGems100.idIosChina), buy = new[] { LootData.Chest.ChestGems(100) } });
        public SkySpecialOfferSetBase offersAcorn = NewShelf("offersAcorn",
            new SkySpecialOffer { id = "AcornsForTips2", cost = LootData.Chest.ChestGems(10), buy = new[] { new LootData.Chest(SpecType.SOFT_CURRENCY_BY_TIPS, 2) } });
        public SkySpecialOfferSetBase offersFlour = NewShelf("offersFlour",
            new SkySpecialOffer { id = "Flour500", cost = LootData.Chest.ChestGems(10), buy = new[] { LootData.Chest.ChestIngredientFlour(500) } });
        public SkySpecialOfferSetBase offersSpade = NewShelf("offersSpade",
            new SkySpecialOffer { id = "Spades5", cost = LootData.Chest.ChestGems(10), buy = new[] { LootData.Chest.ChestSpade(5) } });

        static SkySpecialOfferSetBase NewShelf(string id, params SkySpecialOffer[] offers)
        {
            return new SkySpecialOfferSet(id, id, default, default, new SkySpecialOfferRow(offers));
        }
    }
}
