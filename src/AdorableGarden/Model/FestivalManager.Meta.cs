namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Counting a festival offer's purchases.
    /// </summary>
    public partial class FestivalManager
    {
        /// <summary>
        /// Counts one purchase of the offer, for the whole event and for today.
        /// </summary>
        public void IncPurchaseCount(string offerId)
        {
            eventPurchaseCount[offerId] = GetPurchaseCount(offerId) + 1;
            dailyEventPurchaseCount[offerId] = GetCount(dailyEventPurchaseCount, offerId) + 1;
        }
    }
}
