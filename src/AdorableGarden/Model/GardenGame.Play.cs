using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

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
        public Action<ModelEventFloorChoosenGardenerData> ModelEventFloorChoosenGardener;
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
        public Action<ModelEventCachedAutoUpgradeOptionChangedData> ModelEventCachedAutoUpgradeOptionChanged;
        public Action<ModelEventQuestCompletedData> ModelEventQuestCompleted;
        public Action<ModelEventNumQuestCompletedUpdatedData> ModelEventNumQuestCompletedUpdated;

        public void SetPrestigeRewardCache(LootChest[] rewards)
        {
            prestigeRewardCache = rewards;
        }

        public LootChest[] GetPrestigeRewardCache()
        {
            return prestigeRewardCache;
        }

        /// <summary>
        /// Caches the next automatic upgrade (None with no floor when there is none) and reports it.
        /// </summary>
        public void UpdateAutoUpgradeOption(AutoUpgradeType upgradeType, string floorId, SpecType perkType, int tgtLvl, IdleNum cost)
        {
            cachedAutoUpgradeOption.Set(upgradeType, perkType, floorId, tgtLvl, cost);
            ModelEventCachedAutoUpgradeOptionChanged?.Invoke(EventDataPool.instance.GetModelEventCachedAutoUpgradeOptionChangedData(cachedAutoUpgradeOption));
        }

        /// <summary>
        /// Forgets the cached automatic upgrade (after it was bought) and reports it.
        /// </summary>
        public void ResetAutoUpgradeOption()
        {
            cachedAutoUpgradeOption.Clear();
            ModelEventCachedAutoUpgradeOptionChanged?.Invoke(EventDataPool.instance.GetModelEventCachedAutoUpgradeOptionChangedData(cachedAutoUpgradeOption));
        }

        /// <summary>
        /// Records the quests done in this chapter after the current one was completed for reward,
        /// and reports both.
        /// </summary>
        public void UpdateQuestCompleted(LootChest reward, int questsCompleted)
        {
            int oldNum = questManager.questsCompleted;
            questManager.questsCompleted = questsCompleted;
            ModelEventQuestCompleted?.Invoke(EventDataPool.instance.GetModelEventQuestCompletedData(reward));
            ModelEventNumQuestCompletedUpdated?.Invoke(EventDataPool.instance.GetModelEventNumQuestCompletedUpdatedData(oldNum, questsCompleted));
        }

        /// <summary>
        /// A house decor won in the garden goes to the shared decor inventory; gains count toward the
        /// DecorOwned stat.
        /// </summary>
        public void ModifyHouseDecorOwnedCount(string houseDecorTemplateId, int delta)
        {
            int ownedPre = houseManager.GetHouseDecorOwnedCount(houseDecorTemplateId);
            houseManager.ModifyDecorOwnedCount(houseDecorTemplateId, delta);
            int ownedPost = houseManager.GetHouseDecorOwnedCount(houseDecorTemplateId);
            if (ownedPost > ownedPre)
            {
                ModifyPlayerStatInt(PlayerStat.DecorOwned, ownedPost - ownedPre);
            }
        }
    }
}
