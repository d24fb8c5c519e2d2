using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The garden game's battle pass tasks, loot box, endless offer and item pickup, with the
    /// model events they raise.
    /// </summary>
    public partial class GardenGame
    {
        public Action<ModelEventLootBoxOpenedData> ModelEventLootBoxOpened;
        public Action<ModelEventLootBoxOpenedOnlyData> ModelEventLootBoxOpenedOnly;
        public Action<ModelEventEndlessOfferChangedData> ModelEventEndlessOfferChanged;
        public Action<ModelEventEndlessOfferPurchasedData> ModelEventEndlessOfferPurchased;
        public Action<ModelEventBattlePassTierRewardsClaimedData> ModelEventBattlePassTierRewardsClaimed;
        public Action<ModelEventBattlePassTaskAddedData> ModelEventBattlePassTaskAdded;
        public Action<ModelEventBattlePassTaskProgressedData> ModelEventBattlePassTaskProgressed;
        public Action<ModelEventBattlePassTaskCompletedData> ModelEventBattlePassTaskCompleted;

        public SkyEndlessOffer GetEndlessOffer(int index) => EndlessOfferGardenAISubControllerExt.GetEndlessOffer(this, index);

        public bool IsHaveExpiredBattlePassRewardsToClaim() => BattlePassGardenAISubControllerExt.IsHaveExpiredBattlePassRewardsToClaim(this);

        protected override int GetCurrentQuestIndex() => questManager.questsCompleted;

        public void PickUpItem(long itemInstanceId) => GardenGameExt.PickupItem(this, itemInstanceId);

        /// <summary>
        /// The item boxes of the floor whose definition holds itemBoxId; null when no floor does.
        /// </summary>
        public override ItemBoxManager GetItemBoxManager(string itemBoxId)
        {
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(gardenTemplateId)?.GetFloorDefByItemBoxId(itemBoxId);
            return floorDef == null ? null : floorManager.GetFloor(floorDef.defId)?.itemBoxManager;
        }

        /// <summary>
        /// Drops the day's battle pass tasks, before a new set is added.
        /// </summary>
        public void BattlePassClearTask()
        {
            battlePassManager.tasks?.Clear();
        }

        public void BattlePassAddTask(BPTask task)
        {
            if (battlePassManager.tasks == null)
            {
                battlePassManager.tasks = new List<BPTask>();
            }
            battlePassManager.tasks.Add(task);
            ModelEventBattlePassTaskAdded?.Invoke(new ModelEventBattlePassTaskAddedData { curTask = task });
        }

        /// <summary>
        /// Advances the first task of taskType by delta, up to its target.
        /// </summary>
        public void BattlePassProgressTask(BPTaskType taskType, int delta)
        {
            BPTask task = battlePassManager.tasks?.Find(t => t != null && t.taskType == taskType);
            if (task == null)
            {
                return;
            }
            task.count = Mathf.Min(task.target, task.count + delta);
            ModelEventBattlePassTaskProgressed?.Invoke(new ModelEventBattlePassTaskProgressedData { curTask = task });
        }

        /// <summary>
        /// Marks the first task of taskType as paid out.
        /// </summary>
        public void BattlePassTaskMarkAsCompleted(BPTaskType taskType)
        {
            BPTask task = battlePassManager.tasks?.Find(t => t != null && t.taskType == taskType);
            if (task == null)
            {
                return;
            }
            task.isRewardClaimed = true;
            ModelEventBattlePassTaskCompleted?.Invoke(new ModelEventBattlePassTaskCompletedData { curTask = task });
        }
    }
}
