using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventFloorLvlUpData GetModelEventFloorLvlUpData(string floorId, int oldLvl, int newLvl, LootChest[] rewards)
        {
            ModelEventFloorLvlUpData data = Get<ModelEventFloorLvlUpData>();
            data.floorId = floorId;
            data.oldLvl = oldLvl;
            data.newLvl = newLvl;
            data.rewards = rewards;
            return data;
        }

        public ModelEventFloorPerkLvlUpData GetModelEventFloorPerkLvlData(string floorId, SpecType perkSpecType, int oldPerkLvl, int newPerkLvl)
        {
            ModelEventFloorPerkLvlUpData data = Get<ModelEventFloorPerkLvlUpData>();
            data.floorId = floorId;
            data.perkSpecType = perkSpecType;
            data.oldPerkLvl = oldPerkLvl;
            data.newPerkLvl = newPerkLvl;
            return data;
        }

        public ModelEventFloorStaffChoicesChangedData GetModelEventFloorStaffChoicesChangedData(string floorId, LootChoice[] choices)
        {
            ModelEventFloorStaffChoicesChangedData data = Get<ModelEventFloorStaffChoicesChangedData>();
            data.floorId = floorId;
            data.choices = choices;
            return data;
        }

        public ModelEventItemRemovedData GetModelEventItemRemovedData(Item item)
        {
            ModelEventItemRemovedData data = Get<ModelEventItemRemovedData>();
            data.item = item;
            return data;
        }

        public ModelEventItemBoxOverflowData GetModelEventItemBoxOverflowData(string floorId, Vector2 fromWorldPos, string itemBoxId, long itemInstanceId)
        {
            ModelEventItemBoxOverflowData data = Get<ModelEventItemBoxOverflowData>();
            data.floorId = floorId;
            data.fromWorldPos = fromWorldPos;
            data.itemBoxId = itemBoxId;
            data.itemInstanceId = itemInstanceId;
            return data;
        }

        public ModelEventItemBoxMultiDropData GetModelEventItemBoxMultiDropData(string floorId, string itemBoxId, List<long> itemInstanceIds, Vector3 fromWorldPos, List<Vector2> toRoomPosList)
        {
            ModelEventItemBoxMultiDropData data = Get<ModelEventItemBoxMultiDropData>();
            data.floorId = floorId;
            data.itemBoxId = itemBoxId;
            data.itemInstanceIds = itemInstanceIds;
            data.fromWorldPos = fromWorldPos;
            data.toRoomPosList = toRoomPosList;
            return data;
        }

        public ModelEventQuestNewData GetModelEventQuestNewData()
        {
            return Get<ModelEventQuestNewData>();
        }

        public ModelEventQuestProgressUpdatedData GetModelEventQuestProgressUpdatedData(IdleNum oldProgress, IdleNum newProgress)
        {
            ModelEventQuestProgressUpdatedData data = Get<ModelEventQuestProgressUpdatedData>();
            data.oldProgress = oldProgress;
            data.newProgress = newProgress;
            return data;
        }

        public ModelEventRaceJournalUpdatedData GetModelEventRaceJournalUpdatedData(string eventId)
        {
            ModelEventRaceJournalUpdatedData data = Get<ModelEventRaceJournalUpdatedData>();
            data.eventId = eventId;
            return data;
        }

        public ModelEventAdViewSuccess GetModelEventAdViewSuccess(string adViewContext)
        {
            ModelEventAdViewSuccess data = Get<ModelEventAdViewSuccess>();
            data.adViewContext = adViewContext;
            return data;
        }

        public ModelEventAfkRewardsClaimedData GetModelEventAfkRewardsClaimedData(LootChest reward)
        {
            ModelEventAfkRewardsClaimedData data = Get<ModelEventAfkRewardsClaimedData>();
            data.reward = reward;
            return data;
        }

        public ModelEventCachedAutoUpgradeOptionChangedData GetModelEventCachedAutoUpgradeOptionChangedData(AutoUpgradeOption option)
        {
            ModelEventCachedAutoUpgradeOptionChangedData data = Get<ModelEventCachedAutoUpgradeOptionChangedData>();
            data.option = option;
            return data;
        }

        public ModelEventHeartLvlUpData GetModelEventHeartLvlUpData(int oldLvl, int newLvl)
        {
            ModelEventHeartLvlUpData data = Get<ModelEventHeartLvlUpData>();
            data.oldLvl = oldLvl;
            data.newLvl = newLvl;
            return data;
        }

        public ModelEventIdleStatChangedData GetModelEventIdleStatChangedData(IdleStatsType type)
        {
            ModelEventIdleStatChangedData data = Get<ModelEventIdleStatChangedData>();
            data.type = type;
            return data;
        }

        public ModelEventQuestCompletedData GetModelEventQuestCompletedData(LootChest reward)
        {
            ModelEventQuestCompletedData data = Get<ModelEventQuestCompletedData>();
            data.reward = reward;
            return data;
        }

        public ModelEventNumQuestCompletedUpdatedData GetModelEventNumQuestCompletedUpdatedData(int oldNum, int newNum)
        {
            ModelEventNumQuestCompletedUpdatedData data = Get<ModelEventNumQuestCompletedUpdatedData>();
            data.oldNum = oldNum;
            data.newNum = newNum;
            return data;
        }

        public ViewEventGardenPrestigeRequestedData GetViewEventPrestigeRequestedData()
        {
            return Get<ViewEventGardenPrestigeRequestedData>();
        }
    }
}
