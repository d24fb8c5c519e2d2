namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventPetXpUpdatedData GetModelEventPetXpUpdatedData(int oldValue, int newValue)
        {
            ModelEventPetXpUpdatedData data = Get<ModelEventPetXpUpdatedData>();
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }

        public ModelEventPetLvlUpdatedData GetModelEventPetLvlUpdatedData(int oldValue, int newValue)
        {
            ModelEventPetLvlUpdatedData data = Get<ModelEventPetLvlUpdatedData>();
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }

        public ModelEventLTECardCountChangedData GetModelEventLTECardCountChangedData(string staffTemplateId, int oldCount, int newCount)
        {
            ModelEventLTECardCountChangedData data = Get<ModelEventLTECardCountChangedData>();
            data.staffTemplateId = staffTemplateId;
            data.oldCount = oldCount;
            data.newCount = newCount;
            return data;
        }

        public ModelEventLiveEventIdChangedData GetModelEventLiveEventIdChangedData(string oldEventId, string newEventId)
        {
            ModelEventLiveEventIdChangedData data = Get<ModelEventLiveEventIdChangedData>();
            data.oldEventId = oldEventId;
            data.newEventId = newEventId;
            return data;
        }

        public ModelEventAuxRaceUpdatedData GetModelEventAuxRaceUpdatedData()
        {
            return Get<ModelEventAuxRaceUpdatedData>();
        }

        public ModelEventFeaturedLootBoxOpenedGuaranteedProgressData GetModelEventFeaturedLootBoxOpenedGuaranteedProgressData(int prevProgress, int curProgress)
        {
            ModelEventFeaturedLootBoxOpenedGuaranteedProgressData data = Get<ModelEventFeaturedLootBoxOpenedGuaranteedProgressData>();
            data.prevProgress = prevProgress;
            data.curProgress = curProgress;
            return data;
        }
    }
}
