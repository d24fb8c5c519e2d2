using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The merge board's view events.
    /// </summary>
    public partial class HouseGameView
    {
        public Action<ViewEventMergeOrderCompleteRequestedData> ViewEventMergeOrderCompleteRequested;
        public Action<ViewEventMergeDeleteItemData> ViewEventMergeDeleteItemDataRequested;
        public Action<ViewEventMergeClaimConsumableData> ViewEventMergeClaimConsumableDataRequested;
        public Action<ViewEventMergeSellItemData> ViewEventMergeSellItemDataRequested;
        public Action<ViewEventMergeEvolveItemData> ViewEventMergeEvolveItemDataRequested;
        public Action<ViewEventMergeUnlockBubbleData> ViewEventMergeUnlockBubbleDataRequested;
        public Action<ViewEventMergeResetGenCdData> ViewEventMergeResetGenCdDataRequested;
    }
}
