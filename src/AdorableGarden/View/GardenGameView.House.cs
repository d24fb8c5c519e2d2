using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden's decor series offer purchase.
    /// </summary>
    public partial class GardenGameView
    {
        public Action<ViewEventDecorSeriesPurchaseRequestedData> ViewEventDecorSeriesPurchaseRequested;
    }
}
