namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Root view of the garden scene.
    /// </summary>
    public partial class GardenGameView : CoreGameView
    {
        public System.Action<EventsData.ViewEventCCPAOptOutChangedData> ViewEventCCPAOptOutChanged;
    }
}
