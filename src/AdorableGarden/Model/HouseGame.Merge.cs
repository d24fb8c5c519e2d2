using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// HouseGame's join to the merge board logic (MergeHouseAISubControllerExt).
    /// </summary>
    public partial class HouseGame
    {
        public MergeItem MergeBoardCreateItem(string itemId, MergeSpawnContextBoard spawnContext, MergeItemStatus status = MergeItemStatus.Static, bool doAutoSelect = true) => MergeHouseAISubControllerExt.MergeBoardCreateItem(this, itemId, spawnContext, status, doAutoSelect);

        public string GetNextItemToSpawn(MergeGenItem genItem) => MergeHouseAISubControllerExt.GetNextItemToSpawn(this, genItem);

        /// <summary>
        /// The merge event's energy and queue changes, passed on to the house's views.
        /// </summary>
        public Action<ModelEventMergeEnergyChangedData> ModelEventMergeEnergyChanged;
        public Action<ModelEventMergeQueueUpdatedData> ModelEventMergeQueueUpdated;

        public void OnModelEventMergeEnergyChanged(ModelEventMergeEnergyChangedData eventData)
        {
            ModelEventMergeEnergyChanged?.Invoke(eventData);
        }

        public void OnModelEventMergeQueueUpdated(ModelEventMergeQueueUpdatedData eventData)
        {
            ModelEventMergeQueueUpdated?.Invoke(eventData);
        }
    }
}
