using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden's model events for floors, item boxes and quests, the cached perk upgrade list, the kept
    /// named values and the rewards of the coming prestige.
    /// </summary>
    public partial class GardenGame
    {
        /// <summary>
        /// All manual perk upgrades on offer, cheapest first, and the first 35 of them; null until listed.
        /// </summary>
        public List<AutoUpgradeOption> perkUpgradeOptionsAvailable;
        public List<AutoUpgradeOption> perkUpgradeOptionsShort;
        public PersistVarsManager persistVarsManager = new PersistVarsManager();
        private LootChest[] prestigeRewardCache;
        public Action<ModelEventFloorLvlUpData> ModelEventFloorLvlUp;
        public Action<ModelEventFloorPerkLvlUpData> ModelEventFloorPerkLvlUp;
        public Action<ModelEventFloorStaffChoicesChangedData> ModelEventFloorStaffChoicesChanged;
        public Action<ModelEventItemRemovedData> ModelEventItemRemoved;
        public Action<ModelEventItemBoxUpdatedData> ModelEventItemBoxUpdated;
        public Action<ModelEventItemBoxOverflowData> ModelEventItemBoxOverflow;
        public Action<ModelEventItemBoxMultiDropData> ModelEventItemBoxMultiDrop;
        public Action<ModelEventQuestNewData> ModelEventQuestNew;
        public Action<ModelEventQuestProgressUpdatedData> ModelEventQuestProgressUpdated;
        public Action<ModelEventRaceJournalUpdatedData> ModelEventRaceJournalUpdated;
        public Action<ModelEventAdViewSuccess> ModelEventAdViewSuccess;
        public Action<ModelEventAfkRewardsClaimedData> ModelEventAfkRewardsClaimed;

        public void SetPrestigeRewardCache(LootChest[] rewards)
        {
            prestigeRewardCache = rewards;
        }

        public LootChest[] GetPrestigeRewardCache()
        {
            return prestigeRewardCache;
        }
    }
}
