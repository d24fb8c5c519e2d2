using System.Collections.Generic;
using Miraren.SkyStore;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's store state: the offer catalogue, the product purchases confirmed by the store
    /// and today's purchase counts by offer id.
    /// </summary>
    public partial class StoreManager
    {
        public List<string> confirmedProductIds = new List<string>();
        public SkyStoreData skyStoreData = new SkyStoreData();
        public Dictionary<string, int> dailyPurchaseCount = new Dictionary<string, int>();
        public long lastDailyPurchaseResetAt;

        /// <summary>
        /// How often the offer was bought since the last daily reset.
        /// </summary>
        public int GetDailyPurchasecount(string offerId)
        {
            return dailyPurchaseCount.TryGetValue(offerId, out int count) ? count : 0;
        }

        public void Copy(StoreManager copy) => StoreManagerExt.Copy(this, copy);
    }
}
