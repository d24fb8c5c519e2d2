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
        /// The house's grants and costs (HouseGameExt.GrantLoot/ConsumeCost) change meta, festival and merge
        /// resources through HouseGameExt.ModifyResourceCount.
        /// </summary>
        public new void ModifyResourceCount(Loot.SpecType specType, Numeric.IdleNum delta, Analytics.AnalyticsSource src = Analytics.AnalyticsSource.Unknown, string secondaryContext = null) => HouseGameExt.ModifyResourceCount(this, specType, delta, null, src, secondaryContext);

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
