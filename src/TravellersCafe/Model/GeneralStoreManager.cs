using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The store's state: the offer sets on sale, each offer's purchase count in its cooldown window and the
    /// store product ids paid for but not yet granted.
    /// </summary>
    public partial class GeneralStoreManager
    {
        /// <summary>
        /// One offer's purchases in the current window and when that window ends (unix seconds).
        /// </summary>
        public class PurchaseCD
        {
            public int count;
            public long cdUntil;
        }

        public Dictionary<string, PurchaseCD> purchaseCD = new Dictionary<string, PurchaseCD>();
        public List<string> confirmedProductIds = new List<string>();
        public List<SkySpecialOfferSet> seasonalOffers;
        public List<SkySpecialOfferSet> permanentOffers;
        public SkySpecialOfferSet popupOffer;
        /// <summary>
        /// Ids of the popup offers already presented.
        /// </summary>
        public List<string> popupOffersGenerated = new List<string>();
        public List<string> seenPermanentOffers = new List<string>();
        public List<string> seenSeasonalOffers = new List<string>();

        PurchaseCD GetRunning(string offerId)
        {
            purchaseCD.TryGetValue(offerId, out PurchaseCD cd);
            return cd != null && ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() < cd.cdUntil ? cd : null;
        }

        /// <summary>
        /// Purchases of the offer in its running window; 0 once the window has ended.
        /// </summary>
        public int GetPurchaseCount(string offerId, long cdSec)
        {
            return GetRunning(offerId)?.count ?? 0;
        }

        /// <summary>
        /// When the offer's running window ends; now when none runs.
        /// </summary>
        public DateTimeOffset GetCD(string offerId, long cdSec)
        {
            PurchaseCD cd = GetRunning(offerId);
            return cd == null ? ServerTimeSubManager.serverTimeUtc : DateTimeOffset.FromUnixTimeSeconds(cd.cdUntil);
        }

        /// <summary>
        /// Counts purchases in the running window, or starts a window of cdSec seconds from now.
        /// </summary>
        public void AddPurchaseCount(string offerId, int count, long cdSec)
        {
            PurchaseCD cd = GetRunning(offerId);
            if (cd == null)
            {
                cd = new PurchaseCD { cdUntil = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + cdSec };
                purchaseCD[offerId] = cd;
            }
            cd.count += count;
        }

        /// <summary>
        /// Moves the end of the offer's window to until.
        /// </summary>
        public void OverwritePurchaseCountCD(string offerId, DateTimeOffset until)
        {
            if (purchaseCD.TryGetValue(offerId, out PurchaseCD cd))
            {
                cd.cdUntil = until.ToUnixTimeSeconds();
            }
        }
    }
}
