using System.Collections.Generic;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventRoomUnlockedData GetModelEventRoomUnlockedData(string roomTemplateId)
        {
            var data = Get<ModelEventRoomUnlockedData>();
            data.roomTemplateId = roomTemplateId;
            return data;
        }

        public ModelEventPopupOfferUpdatedData GetModelEventPopupOfferUpdatedData(SkySpecialOfferSetBase oldOfferSet, SkySpecialOfferSetBase newOfferSet)
        {
            var data = Get<ModelEventPopupOfferUpdatedData>();
            data.oldOfferSet = oldOfferSet;
            data.newOfferSet = newOfferSet;
            return data;
        }

        public ModelEventPermanentOffersUpdatedData GetModelEventPermanentOffersUpdatedData(List<SkySpecialOfferSetBase> permanentOffers)
        {
            var data = Get<ModelEventPermanentOffersUpdatedData>();
            data.permanentOffers = permanentOffers;
            return data;
        }
    }
}
