using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The pet event's view events.
    /// </summary>
    public partial class GardenGameView
    {
        public Action<ViewEventPetIncubatorOpenedData> ViewEventPetIncubatorOpened;
        public Action<ViewEventPetAdoptRequestedData> ViewEventPetAdoptRequested;
        public Action<ViewEventPetEvolveRequestedData> ViewEventPetEvolveRequested;
        public Action<ViewEventPetFeedRequestedData> ViewEventPetFeedRequested;
        public Action<ViewEventPetNameChangeRequestedData> ViewEventPetNameChangeRequested;
        public Action<ViewEventPetLootChoiceRerollData> ViewEventPetLootChoiceReroll;
        public Action<ViewEventPetBearClickedData> ViewEventPetBearClicked;

        /// <summary>
        /// Hands the pet event's view events, unit taps and the race key claim to the garden's
        /// dispatch (GardenViewEventAIHandler.GetAndExecute with the garden's context).
        /// </summary>
        public void DispatchLiveEventViewEventsTo(Action<EventData> dispatch)
        {
            ViewEventPetIncubatorOpened += data => dispatch(data);
            ViewEventPetAdoptRequested += data => dispatch(data);
            ViewEventPetEvolveRequested += data => dispatch(data);
            ViewEventPetFeedRequested += data => dispatch(data);
            ViewEventPetNameChangeRequested += data => dispatch(data);
            ViewEventPetLootChoiceReroll += data => dispatch(data);
            ViewEventPetBearClicked += data => dispatch(data);
            ViewEventUnitClicked += data => dispatch(data);
            ViewEventGuaranteedKeysClaimClicked += data => dispatch(data);
        }
    }
}
