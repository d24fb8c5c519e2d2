namespace Miraren.TravellersCafe.Model
{
    public partial class GeneralStoreManager
    {
        /// <summary>
        /// When the store was last opened with the soft popup offer in front (unix seconds).
        /// </summary>
        public long lastOpenStoreWithSoftPopup;
        /// <summary>
        /// When an offer set was last shown to the player unasked, and which one (unix seconds, offer set id).
        /// </summary>
        public long lastForceShowAt;
        public string lastForceShowOfferId;
        /// <summary>
        /// Set while the soft popup offer is on screen; no other popup offer opens meanwhile.
        /// </summary>
        public bool isShowingSoftPopup;

        /// <summary>
        /// Records that the player saw the permanent offer set offerSetId.
        /// </summary>
        public void OnSeePermanentOffer(string offerSetId)
        {
            if (!seenPermanentOffers.Contains(offerSetId))
            {
                seenPermanentOffers.Add(offerSetId);
            }
        }

        /// <summary>
        /// Records that the player saw the seasonal offer set offerSetId.
        /// </summary>
        public void OnSeeSeasonalOffer(string offerSetId)
        {
            if (!seenSeasonalOffers.Contains(offerSetId))
            {
                seenSeasonalOffers.Add(offerSetId);
            }
        }
    }
}
