using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The merge event's changes the house scene follows: energy and the queue of waiting items.
    /// </summary>
    public partial class MergeEventManager
    {
        public Action<ModelEventMergeEnergyChangedData> ModelEventMergeEnergy;
        public Action<ModelEventMergeQueueUpdatedData> ModelEventMergeQueueUpdated;
    }
}
