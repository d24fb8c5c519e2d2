using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// View events of mama bear, who visits the garden and the yard.
    /// </summary>
    public partial class CoreGameView
    {
        public Action<ViewEventMamaBearRewardSelectedData> ViewEventMamaBearRewardSelected;
    }
}
