using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The yard's view events: decor slot previews, choices and upgrades, and the yard prestige.
    /// </summary>
    public partial class YardGameView
    {
        public Action<ViewEventDecorPreviewRequestedData> ViewEventDecorPreviewRequested;
        public Action<ViewEventDecorSlotChoiceSelectedData> ViewEventDecorSlotChoiceSelected;
        public Action<ViewEventDecorSlotUpgradeRequestedData> ViewEventDecorSlotUpgradeRequested;
        public Action<ViewEventYardPrestigeRequestedData> ViewEventYardPrestigeRequested;
    }
}
