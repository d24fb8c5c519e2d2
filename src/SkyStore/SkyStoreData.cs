/*
 * Holds the offer sets of every store section across two partial halves. GetAllOfferSets gathers
 * them for iteration, and the id and type lookups forward to SkyStoreDataExt with this catalogue
 * as the first argument.
 */
namespace Miraren.SkyStore
{
    /// <summary>
    /// The store's offer catalogue: one array of offer sets per store section.
    /// </summary>
    public partial class SkyStoreData
    {
        public SkySpecialOfferSetBase[] festOfferSets;
        public SkySpecialOfferSetBase[] permanentOffers;
        public SkySpecialOfferSetBase[] limitedTimeOffers;
        public SkySpecialOfferSetBase[] skipItsOffers;
        public SkySpecialOfferSetBase[] coinsOfferSets;
        public SkySpecialOfferSetBase[] cashOfferSets;
        public SkySpecialOfferSetBase[] gemOfferSets;
        public SkySpecialOfferSetBase[] voucherOfferSets;
        public SkySpecialOfferSetBase[] lootboxOfferSets;

        /// <summary>
        /// Every section's array, null ones included.
        /// </summary>
        public SkySpecialOfferSetBase[][] GetAllOfferSets()
        {
            // Builds a new 15-entry array on each call, in a fixed order: the nine sections
            // declared here, then the six from the other half. Callers that walk the result must
            // skip null entries.
            return new SkySpecialOfferSetBase[][]
            {
                festOfferSets, permanentOffers, limitedTimeOffers, skipItsOffers, coinsOfferSets,
                cashOfferSets, gemOfferSets, voucherOfferSets, lootboxOfferSets,
                festDailySets, petDailySets, petOfferSets, mergeEnergySets, mergeOutfitAndSpawnerSets, mergeOfferSets
            };
        }

        public SkySpecialOffer GetOfferById(string offerId) => SkyStoreDataExt.GetOfferById(this, offerId);

        public SkySpecialOfferSetBase GetOfferSetById(string offerSetId) => SkyStoreDataExt.GetOfferSetById(this, offerSetId);

        public SkySpecialOfferSetBase GetOfferSetByOfferId(string offerId) => SkyStoreDataExt.GetOfferSetByOfferId(this, offerId);

        /// <summary>
        /// The result is a list of offer set arrays, not a flat list of sets.
        /// </summary>
        public System.Collections.Generic.List<SkySpecialOfferSetBase[]> GetOffersByType(SkySpecialOfferType offerType) => SkyStoreDataExt.GetOffersByType(this, offerType);

        public SkySpecialOfferType GetOfferTypeByOfferId(string offerId) => SkyStoreDataExt.GetOfferTypeByOfferId(this, offerId);
    }
}
