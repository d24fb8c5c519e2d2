/*
 * Adds six more store sections to the catalogue. GetAllOfferSets in the other half appends them
 * after the nine main sections, so a new field here is only included once it is listed there too.
 */
namespace Miraren.SkyStore
{
    public partial class SkyStoreData
    {
        public SkySpecialOfferSetBase[] festDailySets;
        public SkySpecialOfferSetBase[] petDailySets;
        public SkySpecialOfferSetBase[] petOfferSets;
        public SkySpecialOfferSetBase[] mergeEnergySets;
        public SkySpecialOfferSetBase[] mergeOutfitAndSpawnerSets;
        public SkySpecialOfferSetBase[] mergeOfferSets;
        /// <summary>
        /// When the catalogue was built (unix seconds).
        /// </summary>
        public long createdAt;
    }
}
