using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The heart level's request, which any game view's heart panel raises.
    /// </summary>
    public partial class BaseGameView
    {
        public Action<ViewEventHeartLvlUpRequestedData> ViewEventHeartLvlUpRequested;
    }
}
