namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A floor's crop slots changed state; the view replays it as a crop slot state change.
    /// </summary>
    public class ModelEventFloorStateChangedData : EventData
    {
        public string floorId;
    }
}
