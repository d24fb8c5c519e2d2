using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// View events of the live events that any game view raises (festival, merge event, units, race box).
    /// </summary>
    public partial class BaseGameView
    {
        public Action<ViewEventFestivalEventViewOpenData> ViewEventFestivalEventViewOpen;
        public Action<ViewEventFestivalAFKRewardClaimRequestedData> ViewEventFestivalAFKRewardClaimRequested;
        public Action<ViewEventMergeEventViewOpenData> ViewEventMergeEventViewOpen;
        public Action<ViewEventUnitClickedData> ViewEventUnitClicked;
        public Action<ViewEventGuaranteedKeysClaimClickedData> ViewEventGuaranteedKeysClaimClicked;
    }
}
