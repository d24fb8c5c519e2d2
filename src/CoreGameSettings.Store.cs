using Miraren.TravellersCafe;

namespace Miraren
{
    public partial class CoreGameSettings
    {
        /// <summary>
        /// The store's IAP shelves; the store shows a copy of each.
        /// </summary>
        public SkySpecialOfferSetBase offersSkipAds = NewShelf("offersSkipAds");
        public SkySpecialOfferSetBase offersGemFree = NewShelf("offersGemFree");
        public SkySpecialOfferSetBase offersGem = NewShelf("offersGem");
        public SkySpecialOfferSetBase offersAcorn = NewShelf("offersAcorn");
        public SkySpecialOfferSetBase offersFlour = NewShelf("offersFlour");
        public SkySpecialOfferSetBase offersSpade = NewShelf("offersSpade");

        static SkySpecialOfferSetBase NewShelf(string id)
        {
            return new SkySpecialOfferSet(id, id, default, default, new SkySpecialOfferRow());
        }
    }
}
