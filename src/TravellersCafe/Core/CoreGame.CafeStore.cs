using System;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        /// <summary>
        /// An item was dropped in a room (its view handler makes the item's view).
        /// </summary>
        public Action<ModelEventItemDroppedData> ModelEventItemDropped;
    }
}
