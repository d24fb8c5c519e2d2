namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventPetXpUpdatedData : EventData
    {
        public int oldValue;
        public int newValue;
    }

    public class ModelEventPetLvlUpdatedData : EventData
    {
        public int oldValue;
        public int newValue;
    }

    public class ModelEventLTECardCountChangedData : EventData
    {
        public string staffTemplateId;
        public int oldCount;
        public int newCount;
    }

    public class ModelEventLiveEventIdChangedData : EventData
    {
        public string oldEventId;
        public string newEventId;
    }

    public class ModelEventAuxRaceUpdatedData : EventData
    {
    }

    public class ModelEventFeaturedLootBoxOpenedGuaranteedProgressData : EventData
    {
        public int prevProgress;
        public int curProgress;
    }
}
