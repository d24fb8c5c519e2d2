using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The cafe's progression part of the model: treasure hunt, daily quests and guided tasks, story, battle
    /// pass, login rewards and decor sets, and the model events they raise.
    /// </summary>
    public partial class CoreGame
    {
        public Action<ModelEventTreasureHuntMapUpdatedData> ModelEventTreasureHuntMapUpdated;
        public Action<ModelEventNewGuidedTaskData> ModelEventNewGuidedTask;
        public Action<ModelEventGuidedTaskProgressData> ModelEventGuidedTaskProgress;
        public Action<ModelEventLoginRewardClaimedData> ModelEventLoginRewardClaimed;
        public Action<ModelEventQuestCompletedData> ModelEventQuestCompleted;
        public Action<ModelEventBattlePassPointsUpdatedData> ModelEventBattlePassPointsUpdated;
        public Action<ModelEventNewQuestData> ModelEventNewQuest;
        public Action<ModelEventQuestProgressedData> ModelEventQuestProgressed;
        public Action<ModelEventSpecialUnitUsedData> ModelEventSpecialUnitUsed;
        public Action<ModelEventBreadAddedData> ModelEventBreadAdded;
        public Action<ModelEventBreadConsumedData> ModelEventBreadConsumed;
        public Action<ModelEventPlayStatsUpdatedData> ModelEventPlayStatsUpdated;
        public Action<ModelEventDecorUnlockedData> ModelEventDecorUnlocked;

        public TreasureHuntManager treasureHuntManager = new TreasureHuntManager();
        public QuestManager questManager = new QuestManager();
        public StoryManager storyManager = new StoryManager();
        public BattlePassManager battlePassManager = new BattlePassManager();
        public PlayerStatsManager playerStatsManager = new PlayerStatsManager();
        public GeneralStoreManager generalStoreManager = new GeneralStoreManager();
        Dictionary<string, LoginReward> loginRewards = new Dictionary<string, LoginReward>();
        List<string> claimedDecorSetIds = new List<string>();

        /// <summary>
        /// The player's progress on that login reward calendar; with isCreate, a new one (nothing claimed) when
        /// there is none yet, else null.
        /// </summary>
        public LoginReward GetLoginReward(string loginRewardId, bool isCreate = false)
        {
            if (!loginRewards.TryGetValue(loginRewardId, out LoginReward loginReward) && isCreate)
            {
                loginReward = new LoginReward { templateId = loginRewardId };
                loginRewards.Add(loginRewardId, loginReward);
            }
            return loginReward;
        }

        public bool IsDecorSetClaimed(string decorSetId)
        {
            return claimedDecorSetIds.Contains(decorSetId);
        }

        /// <summary>
        /// Makes the task (null for none) the current guided task.
        /// </summary>
        public void SetGuidedTask(GuidedTask guidedTask)
        {
            questManager.guidedTask = guidedTask;
            ModelEventNewGuidedTask?.Invoke(EventDataPool.instance.GetModelEventNewGuidedTaskData(guidedTask));
        }

        /// <summary>
        /// Sets the current guided task's progress; a change is told to the view.
        /// </summary>
        public void UpdateGuidedTaskProgress(int progress)
        {
            GuidedTask guidedTask = questManager.guidedTask;
            if (guidedTask == null || guidedTask.progress == progress)
            {
                return;
            }
            int oldProgress = guidedTask.progress;
            guidedTask.progress = progress;
            ModelEventGuidedTaskProgress?.Invoke(EventDataPool.instance.GetModelEventGuidedTaskProgressData(guidedTask, oldProgress, progress));
        }

        public void OnModelEventLoginRewardClaimed(ModelEventLoginRewardClaimedData eventData)
        {
            ModelEventLoginRewardClaimed?.Invoke(eventData);
        }

        /// <summary>
        /// Adds delta battle-pass points and tells the view; fromContext names the source.
        /// </summary>
        public void ModifyBattlePassPoints(int delta, string fromContext)
        {
            int oldValue = battlePassManager.battlePassPoints;
            battlePassManager.battlePassPoints += delta;
            ModelEventBattlePassPointsUpdated?.Invoke(EventDataPool.instance.GetModelEventBattlePassPointsUpdatedData(oldValue, battlePassManager.battlePassPoints));
        }

        public void ClearQuests()
        {
            questManager.quests.Clear();
        }

        public void AddQuest(Quest quest)
        {
            questManager.quests.Add(quest);
            ModelEventNewQuest?.Invoke(EventDataPool.instance.GetModelEventNewQuestData(quest));
        }

        /// <summary>
        /// Counts delta more towards every unfinished quest of the type (up to its target).
        /// </summary>
        public void ProgressQuest(QuestType questType, int delta)
        {
            foreach (Quest quest in questManager.quests)
            {
                if (quest.questType == questType && quest.count < quest.target)
                {
                    quest.count = Math.Min(quest.count + delta, quest.target);
                    ModelEventQuestProgressed?.Invoke(EventDataPool.instance.GetModelEventQuestProgressedData(quest));
                }
            }
        }

        /// <summary>
        /// The special guest's visit was used (its game played or its offer taken).
        /// </summary>
        public void UsedSpecialUnit(Unit unit)
        {
            ModelEventSpecialUnitUsed?.Invoke(EventDataPool.instance.GetModelEventSpecialUnitUsedData(unit));
        }

        public void SetLastCompletedStoryChapter(int mainChapter, int subChapter)
        {
            storyManager.lastCompletedMainChapter = mainChapter;
            storyManager.lastCompletedSubChapter = subChapter;
        }

        public void GetLastCompletedStoryChapter(out int mainChapter, out int subChapter)
        {
            mainChapter = storyManager.lastCompletedMainChapter;
            subChapter = storyManager.lastCompletedSubChapter;
        }

        public void ModifyPlayStats(PlayStats playStats, long delta, string fromContext = null)
        {
            playerStatsManager.ModifyStats(playStats, delta);
            ModelEventPlayStatsUpdated?.Invoke(EventDataPool.instance.GetModelEventPlayStatsUpdatedData(playStats, delta));
        }

        /// <summary>
        /// The battle pass opens at the configured star count (the rule of BattlePassAISubControllerExt).
        /// </summary>
        public bool IsBattlePassUnlocked()
        {
            return ConfigUtil.GetBattlePassUnlockStars() <= CountPerkValue(SpecType.Star).RoundToLong();
        }
    }
}
