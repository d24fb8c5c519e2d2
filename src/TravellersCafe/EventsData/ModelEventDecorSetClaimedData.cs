namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// A decor set's completion reward was claimed.
    /// </summary>
    public class ModelEventDecorSetClaimedData : EventData
    {
        public string decorSetId;
    }
}
