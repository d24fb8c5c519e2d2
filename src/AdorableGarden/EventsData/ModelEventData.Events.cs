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
}
