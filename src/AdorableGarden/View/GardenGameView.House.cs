using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden's way into the decor shop.
    /// </summary>
    public partial class GardenGameView
    {
        public Action<ViewEventDecorShopOverlayOpenData> ViewEventDecorShopOverlayOpen;
    }
}
