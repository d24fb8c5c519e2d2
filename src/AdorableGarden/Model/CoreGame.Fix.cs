using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    public partial class CoreGame
    {
        /// <summary>
        /// Set once the game's AI has ticked for the first time, so its views have been built.
        /// </summary>
        public bool isInitialized;

        public Action<ModelEventItemsPickedUpData> ModelEventItemsPickedUp;
    }
}
