using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    public partial class StoreManager
    {
        /// <summary>
        /// The limited-time offers running now, each with its window.
        /// </summary>
        public List<SkySpecialOfferStatus> activeOffers = new List<SkySpecialOfferStatus>();
        /// <summary>
        /// When each offer that has run ended (or was bought), by offer id; such an offer is not
        /// offered again.
        /// </summary>
        public Dictionary<string, long> expiredOffers = new Dictionary<string, long>();
        /// <summary>
        /// When each offer's popup was last shown (unix seconds), by offer id.
        /// </summary>
        public Dictionary<string, long> lastOfferPopupAt = new Dictionary<string, long>();
        /// <summary>
        /// The offer chosen to pop up next; null for none.
        /// </summary>
        public string nextPopupOfferId;
        /// <summary>
        /// How often each offer has been bought, by offer id.
        /// </summary>
        public Dictionary<string, int> purchaseCount = new Dictionary<string, int>();
        public EndlessOfferData endlessOfferData = new EndlessOfferData();

        /// <summary>
        /// The offers and the popup categories shown since the game started; not saved.
        /// </summary>
        public HashSet<string> sessionOfferPopups = new HashSet<string>();
        public HashSet<string> sessionOfferPopupCategory = new HashSet<string>();

        public SkySpecialOfferStatus GetOfferStatus(string offerId)
        {
            return activeOffers.Find(status => status.offerId == offerId);
        }

        public void RemoveOfferStatus(string offerId)
        {
            activeOffers.RemoveAll(status => status.offerId == offerId);
        }

        /// <summary>
        /// When the offer's run ended; -1 if it never ran out.
        /// </summary>
        public long GetOfferExpiredAt(string offerId)
        {
            return expiredOffers.TryGetValue(offerId, out long expiredAt) ? expiredAt : -1;
        }

        /// <summary>
        /// When the offer last popped up; -1 if it never did.
        /// </summary>
        public long GetLastPopupAt(string offerId)
        {
            return lastOfferPopupAt.TryGetValue(offerId, out long popupAt) ? popupAt : -1;
        }

        public bool IsOfferPopupThisSession(string offerId)
        {
            return sessionOfferPopups.Contains(offerId);
        }

        /// <summary>
        /// Records the popup of offerId for this session, and its category unless null.
        /// </summary>
        public void OnShowOfferPopupThisSession(string offerId, string category)
        {
            sessionOfferPopups.Add(offerId);
            if (category != null)
            {
                sessionOfferPopupCategory.Add(category);
            }
        }

        public int GetPurchaseCount(string offerId)
        {
            return purchaseCount.TryGetValue(offerId, out int count) ? count : 0;
        }

        /// <summary>
        /// Counts a purchase in the total and in today's count (cleared by the daily reset).
        /// </summary>
        public void IncPurchaseCount(string offerId)
        {
            purchaseCount[offerId] = GetPurchaseCount(offerId) + 1;
            dailyPurchaseCount[offerId] = GetDailyPurchasecount(offerId) + 1;
        }

        /// <summary>
        /// True when the store's offer has a purchase limit and has reached it.
        /// </summary>
        public bool IsPurchaseCountMaxed(string offerId)
        {
            var offer = skyStoreData?.GetOfferById(offerId);
            return offer != null && offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount;
        }
    }
}
