/*
 * Defines the event for a change to the seasonal store shelf, and a pool method that fills a
 * pooled instance with the old and new offer lists.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// The daily (seasonal) store shelf changed: the old and new offer sets.
    /// </summary>
    public class ModelEventSeasonalOffersUpdatedData : EventData
    {
        public List<SkySpecialOfferSet> oldOffers;
        public List<SkySpecialOfferSet> newOffers;
    }

    public partial class EventDataPool
    {
        public ModelEventSeasonalOffersUpdatedData GetModelEventSeasonalOffersUpdatedData(List<SkySpecialOfferSet> oldOffers, List<SkySpecialOfferSet> newOffers)
        {
            // Both fields are set on every call, since a pooled instance may still hold the lists
            // of an earlier event.
            var data = Get<ModelEventSeasonalOffersUpdatedData>();
            data.oldOffers = oldOffers;
            data.newOffers = newOffers;
            return data;
        }
    }
}
