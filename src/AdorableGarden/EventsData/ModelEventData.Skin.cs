namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A unit's equipped skin changed; a null newSkinId means it went back to its default look.
    /// </summary>
    public class ModelEventSkinChangedData : EventData
    {
        public string unitId;
        public string newSkinId;
    }

    public partial class EventDataPool
    {
        public ModelEventSkinChangedData GetModelEventSkinChangedData(string unitId, string newSkinId)
        {
            ModelEventSkinChangedData data = Get<ModelEventSkinChangedData>();
            data.unitId = unitId;
            data.newSkinId = newSkinId;
            return data;
        }
    }
}
