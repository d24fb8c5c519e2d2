namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        /// <summary>
        /// True while the offer set is in neither the permanent nor the seasonal seen list.
        /// </summary>
        public bool IsOfferUnseen(string offerSetId)
        {
            return !generalStoreManager.seenPermanentOffers.Contains(offerSetId) && !generalStoreManager.seenSeasonalOffers.Contains(offerSetId);
        }
    }
}
