using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// Once the garden is built, its live-event view events (pet event, unit taps, race keys)
        /// go to the garden's view-event handlers.
        /// </summary>
        void Start()
        {
            context.View.DispatchLiveEventViewEventsTo(eventData => GardenViewEventAIHandler.GetAndExecute(context, eventData));
        }
    }
}
