using System.Collections.Generic;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// A room was unlocked: its template id.
    /// </summary>
    public class ModelEventRoomUnlockedData : EventData
    {
        public string roomTemplateId;
    }

    /// <summary>
    /// The popup offer changed: the old and new offer set (either may be null).
    /// </summary>
    public class ModelEventPopupOfferUpdatedData : EventData
    {
        public SkySpecialOfferSetBase oldOfferSet;
        public SkySpecialOfferSetBase newOfferSet;
    }

    /// <summary>
    /// The permanent store shelf was rebuilt: the offer sets now on it.
    /// </summary>
    public class ModelEventPermanentOffersUpdatedData : EventData
    {
        public List<SkySpecialOfferSetBase> permanentOffers;
    }
}
