using System;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// Shards toward skins, fairies and decors, and the events of unlocking what they buy.
    /// </summary>
    public partial class CoreGame
    {
        public Action<ModelEventSkinUnlockedData> ModelEventSkinUnlocked;
        public Action<ModelEventSkinUpgradedData> ModelEventSkinUpgraded;
        public Action<ModelEventSkinShardUpdatedData> ModelEventSkinShardUpdated;
        public Action<ModelEventPetUnlockedData> ModelEventPetUnlocked;
        public Action<ModelEventFairyUnlockedData> ModelEventFairyUnlocked;
        public Action<ModelEventFairyUpgradedData> ModelEventFairyUpgraded;
        public Action<ModelEventDecorShardUpdatedData> ModelEventDecorShardUpdated;

        public int CountSkinShards(string skinId)
        {
            return skinsManager.GetNumShards(skinId);
        }

        public int CountFairyShards(string fairyId)
        {
            fairyManager.shards.TryGetValue(fairyId, out int count);
            return count;
        }

        /// <summary>
        /// Adds delta shards of the fairy (takes them when negative; never below 0).
        /// </summary>
        public void ModifyFairyShardCount(string fairyId, int delta)
        {
            fairyManager.shards[fairyId] = Math.Max(0, CountFairyShards(fairyId) + delta);
        }

        public int CountDecorShards(string decorId)
        {
            return decorSlotsManager.GetDecorShardCount(decorId);
        }
    }
}
