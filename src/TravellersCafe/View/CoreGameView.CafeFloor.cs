using System;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public partial class CoreGameView
    {
        /// <summary>
        /// A unit, or its icon, was tapped.
        /// </summary>
        public Action<ViewEventUnitClickedData> ViewEventUnitClicked;
        /// <summary>
        /// A decor slot, or its icon, was tapped.
        /// </summary>
        public Action<ViewEventDecorClickedData> ViewEventDecorClicked;
    }
}
