using Miraren.TravellersCafe;

namespace Miraren
{
    public partial class CoreGameSettings
    {
        /// <summary>
        /// The store's IAP shelves; the store shows a copy of each. The acorn shelf sells two truck tips' worth of acorns
        /// (twice the max truck profit) for 10 gems.
        /// </summary>
        public SkySpecialOfferSetBase offersSkipAds = NewShelf("offersSkipAds");
        public SkySpecialOfferSetBase offersGemFree = NewShelf("offersGemFree");
        public SkySpecialOfferSetBase offersGem = NewShelf("offersGem");
        public SkySpecialOfferSetBase offersAcorn = NewShelf("offersAcorn",
            new SkySpecialOffer { id = "AcornsForTips2", cost = LootData.Chest.ChestGems(10), buy = new[] { new LootData.Chest(SpecType.SOFT_CURRENCY_BY_TIPS, 2) } });
        public SkySpecialOfferSetBase offersFlour = NewShelf("offersFlour");
        public SkySpecialOfferSetBase offersSpade = NewShelf("offersSpade");

        static SkySpecialOfferSetBase NewShelf(string id, params SkySpecialOffer[] offers)
        {
            return new SkySpecialOfferSet(id, id, default, default, new SkySpecialOfferRow(offers));
        }
    }
}
