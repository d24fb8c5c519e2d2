/*
 * Declares the merge board's view events as plain delegate fields and joins them, with the merge
 * event-view and festival events, to one dispatch callback. Each subscription is a lambda that
 * passes the event's data on as EventData, so one handler serves all ten.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The merge board's view events.
    /// </summary>
    public partial class HouseGameView
    {
        /// <summary>
        /// Plain Action fields, null until something subscribes; any code may invoke or overwrite
        /// them.
        /// </summary>
        public Action<ViewEventMergeOrderCompleteRequestedData> ViewEventMergeOrderCompleteRequested;
        public Action<ViewEventMergeDeleteItemData> ViewEventMergeDeleteItemDataRequested;
        public Action<ViewEventMergeClaimConsumableData> ViewEventMergeClaimConsumableDataRequested;
        public Action<ViewEventMergeSellItemData> ViewEventMergeSellItemDataRequested;
        public Action<ViewEventMergeEvolveItemData> ViewEventMergeEvolveItemDataRequested;
        public Action<ViewEventMergeUnlockBubbleData> ViewEventMergeUnlockBubbleDataRequested;
        public Action<ViewEventMergeResetGenCdData> ViewEventMergeResetGenCdDataRequested;

        /// <summary>
        /// Hands the merge board's and the festival's view events to the house's dispatch
        /// (HouseViewEventAIHandler.GetAndExecute with the house's context).
        /// </summary>
        public void DispatchLiveEventViewEventsTo(Action<EventData> dispatch)
        {
            // Subscribes with +=, so earlier handlers stay. Calling this method twice adds a
            // second lambda to each event, and each raise then reaches dispatch twice.
            ViewEventMergeOrderCompleteRequested += data => dispatch(data);
            ViewEventMergeDeleteItemDataRequested += data => dispatch(data);
            ViewEventMergeClaimConsumableDataRequested += data => dispatch(data);
            ViewEventMergeSellItemDataRequested += data => dispatch(data);
            ViewEventMergeEvolveItemDataRequested += data => dispatch(data);
            ViewEventMergeUnlockBubbleDataRequested += data => dispatch(data);
            ViewEventMergeResetGenCdDataRequested += data => dispatch(data);
            ViewEventMergeEventViewOpen += data => dispatch(data);
            ViewEventFestivalEventViewOpen += data => dispatch(data);
            ViewEventFestivalAFKRewardClaimRequested += data => dispatch(data);
        }
    }
}
