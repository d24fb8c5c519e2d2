using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public partial class BaseGameView
    {
        public Action<ViewEventSkyStoreUpdateRequestedData> ViewEventSkyStoreUpdateRequested;
        public Action<ViewEventSkyStorePurchaseRequestedData> ViewEventSkyStorePurchaseRequested;
        public Action<ViewEventItemBoxClaimData> ViewEventItemBoxClaim;
        public Action<ViewEventItemPressedData> ViewEventItemPressed;
    }
}
