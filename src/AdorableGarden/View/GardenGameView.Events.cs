/*
 * Declares the pet event's view events on GardenGameView as public Action fields.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The pet event's view events.
    /// </summary>
    public partial class GardenGameView
    {
        /// <summary>
        /// As public fields, these can be replaced with "=" and not only added to with "+=", and
        /// invoking one that has no handler throws, so raise them with ?.Invoke.
        /// </summary>
        public Action<ViewEventPetIncubatorOpenedData> ViewEventPetIncubatorOpened;
        public Action<ViewEventPetAdoptRequestedData> ViewEventPetAdoptRequested;
        public Action<ViewEventPetEvolveRequestedData> ViewEventPetEvolveRequested;
        public Action<ViewEventPetFeedRequestedData> ViewEventPetFeedRequested;
        public Action<ViewEventPetNameChangeRequestedData> ViewEventPetNameChangeRequested;
        /// <summary>
        /// The reroll event carries its own data type, like the request events above.
        /// </summary>
        public Action<ViewEventPetLootChoiceRerollData> ViewEventPetLootChoiceReroll;
        public Action<ViewEventPetBearClickedData> ViewEventPetBearClicked;
    }
}
