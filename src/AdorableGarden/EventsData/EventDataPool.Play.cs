/*
 * Fills payloads for the idle-garden side: floor and perk levels, item boxes, quests, boosts,
 * crops, perks and the requests the view raises for them. Every method takes an instance of one
 * event-data type from the class's generic Get<T>() and writes its arguments into that instance's
 * fields. The parameterless getters return the instance with no field written, so the event type
 * alone carries the meaning. Lists and arrays are kept by reference, while Unity vectors are
 * structs and are copied on assignment. No method checks ranges or ids.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// The rewards array is shared, not copied. The old and new levels are not compared, so a
        /// jump from level 3 to level 6 is reported as one payload, not three.
        /// </summary>
        public ModelEventFloorLvlUpData GetModelEventFloorLvlUpData(string floorId, int oldLvl, int newLvl, LootChest[] rewards)
        {
            ModelEventFloorLvlUpData data = Get<ModelEventFloorLvlUpData>();
            data.floorId = floorId;
            data.oldLvl = oldLvl;
            data.newLvl = newLvl;
            data.rewards = rewards;
            return data;
        }

        /// <summary>
        /// This method returns a ModelEventFloorPerkLvlUpData. The spec type and both perk levels
        /// are stored exactly as passed.
        /// </summary>
        public ModelEventFloorPerkLvlUpData GetModelEventFloorPerkLvlData(string floorId, SpecType perkSpecType, int oldPerkLvl, int newPerkLvl)
        {
            ModelEventFloorPerkLvlUpData data = Get<ModelEventFloorPerkLvlUpData>();
            data.floorId = floorId;
            data.perkSpecType = perkSpecType;
            data.oldPerkLvl = oldPerkLvl;
            data.newPerkLvl = newPerkLvl;
            return data;
        }

        /// <summary>
        /// The choices array is kept by reference, so refilling it later changes this payload too.
        /// </summary>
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

        /// <summary>
        /// The source position here is a Vector2, while the multi-drop payload below takes a
        /// Vector3. Both are structs, so the payload holds its own copy.
        /// </summary>
        public ModelEventItemBoxOverflowData GetModelEventItemBoxOverflowData(string floorId, Vector2 fromWorldPos, string itemBoxId, long itemInstanceId)
        {
            ModelEventItemBoxOverflowData data = Get<ModelEventItemBoxOverflowData>();
            data.floorId = floorId;
            data.fromWorldPos = fromWorldPos;
            data.itemBoxId = itemBoxId;
            data.itemInstanceId = itemInstanceId;
            return data;
        }

        /// <summary>
        /// The instance-id list and the room-position list are two separate lists stored by
        /// reference. Nothing checks that they are the same length, so pairing them by index
        /// depends on the caller keeping them aligned.
        /// </summary>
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

        /// <summary>
        /// Both IdleNum values are stored so a listener can work out the progress made. For
        /// example, 40 to 100 against a goal leaves the arithmetic to the listener.
        /// </summary>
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

        /// <summary>
        /// The ad context string is stored as given, and null or empty is not rejected.
        /// </summary>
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

        /// <summary>
        /// Only the type of the changed stat is carried, so a listener must look up the new value
        /// itself.
        /// </summary>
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

        /// <summary>
        /// The counts are stored without checking that newNum is larger, so a decrease can be
        /// reported the same way.
        /// </summary>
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

        /// <summary>
        /// The choice index is stored without a range check against any list of choices.
        /// </summary>
        public ViewEventQuestClaimData GetViewEventQuestClaimData(int choiceIndex)
        {
            ViewEventQuestClaimData data = Get<ViewEventQuestClaimData>();
            data.choiceIndex = choiceIndex;
            return data;
        }

        /// <summary>
        /// The boost type comes from a type nested inside View.BoostConfirmDialog, so this payload
        /// depends on that view class.
        /// </summary>
        public ViewEventBoostDialogOpenData GetViewEventBoostDialogOpenData(View.BoostConfirmDialog.BoostType boostType)
        {
            ViewEventBoostDialogOpenData data = Get<ViewEventBoostDialogOpenData>();
            data.boostType = boostType;
            return data;
        }

        /// <summary>
        /// The claim state is an int that is passed through without being interpreted here. The
        /// speed-boost and investor-reward requests below carry the same kind of field.
        /// </summary>
        public ViewEventAfkRewardsClaimRequestedData GetViewEventAfkRewardsClaimRequestedData(int claimState)
        {
            ViewEventAfkRewardsClaimRequestedData data = Get<ViewEventAfkRewardsClaimRequestedData>();
            data.claimState = claimState;
            return data;
        }

        public ViewEventWatchAdBoostRequestedData GetViewEventWatchAdBoostRequestedData()
        {
            return Get<ViewEventWatchAdBoostRequestedData>();
        }

        public ViewEventHarvestSpdBoostRequestedData GetViewEventHarvestSpdBoostRequestedData(int claimState)
        {
            ViewEventHarvestSpdBoostRequestedData data = Get<ViewEventHarvestSpdBoostRequestedData>();
            data.claimState = claimState;
            return data;
        }

        public ViewEventMvSpdBoostRequestedData GetViewEventMvSpdBoostRequestedData(int claimState)
        {
            ViewEventMvSpdBoostRequestedData data = Get<ViewEventMvSpdBoostRequestedData>();
            data.claimState = claimState;
            return data;
        }

        public ViewEventInvestorRewardDialogOpenData GetViewEventInvestorRewardDialogOpenData()
        {
            return Get<ViewEventInvestorRewardDialogOpenData>();
        }

        public ViewEventInvestorRewardClaimRequestedData GetViewEventInvestorRewardClaimRequestedData(int claimState)
        {
            ViewEventInvestorRewardClaimRequestedData data = Get<ViewEventInvestorRewardClaimRequestedData>();
            data.claimState = claimState;
            return data;
        }

        /// <summary>
        /// The level delta is relative, not a target level, and it is not checked to be positive.
        /// For example, a delta of 5 asks for five levels on the given floor.
        /// </summary>
        public ViewEventFloorLevelUpRequestedData GetViewEventFloorLevelUpRequestedData(string floorId, int lvlDelta)
        {
            ViewEventFloorLevelUpRequestedData data = Get<ViewEventFloorLevelUpRequestedData>();
            data.floorId = floorId;
            data.lvlDelta = lvlDelta;
            return data;
        }

        public ViewEventFloorUnlockRequestedData GetViewEventFloorUnlockRequestedData(string floorId)
        {
            ViewEventFloorUnlockRequestedData data = Get<ViewEventFloorUnlockRequestedData>();
            data.floorId = floorId;
            return data;
        }

        public ViewEventAutoUpgradeRequestedData GetViewEventAutoUpgradeRequestedData()
        {
            return Get<ViewEventAutoUpgradeRequestedData>();
        }

        public ViewEventManualPerkPurchaseRequestedData GetViewEventManualPerkPurchaseRequestedData(AutoUpgradeOption perk)
        {
            ViewEventManualPerkPurchaseRequestedData data = Get<ViewEventManualPerkPurchaseRequestedData>();
            data.perk = perk;
            return data;
        }

        public ViewEventCropUnlockRequestedData GetViewEventCropUnlockRequestedData(string cropTemplateId)
        {
            ViewEventCropUnlockRequestedData data = Get<ViewEventCropUnlockRequestedData>();
            data.cropTemplateId = cropTemplateId;
            return data;
        }

        public ViewEventCropLevelUpRequestedData GetViewEventCropLevelUpRequestedData(string cropTemplateId)
        {
            ViewEventCropLevelUpRequestedData data = Get<ViewEventCropLevelUpRequestedData>();
            data.cropTemplateId = cropTemplateId;
            return data;
        }

        public ViewEventGuaranteedKeysClaimClickedData GetViewEventGuaranteedKeysClaimClickedData()
        {
            return Get<ViewEventGuaranteedKeysClaimClickedData>();
        }

        /// <summary>
        /// The unit is identified only by its long instance id; no unit object is carried.
        /// </summary>
        public ViewEventUnitClickedData GetViewEventUnitClickedData(long unitInstanceId)
        {
            ViewEventUnitClickedData data = Get<ViewEventUnitClickedData>();
            data.unitInstanceId = unitInstanceId;
            return data;
        }

        /// <summary>
        /// The perk id and the index are both stored, and nothing checks that they refer to the
        /// same perk.
        /// </summary>
        public ViewEventPerkSelectedData GetViewEventPerkSelectedData(string perkId, int perkIndex)
        {
            ViewEventPerkSelectedData data = Get<ViewEventPerkSelectedData>();
            data.perkId = perkId;
            data.perkIndex = perkIndex;
            return data;
        }

        public ViewEventPerkUnlockRequestedData GetViewEventPerkUnlockRequestedData(string perkId)
        {
            ViewEventPerkUnlockRequestedData data = Get<ViewEventPerkUnlockRequestedData>();
            data.perkId = perkId;
            return data;
        }

        /// <summary>
        /// The chosen staff id is stored next to the floor id as given.
        /// </summary>
        public ModelEventFloorChoosenGardenerData GetModelEventFloorChoosenGardenerData(string floorId, string staffId)
        {
            ModelEventFloorChoosenGardenerData data = Get<ModelEventFloorChoosenGardenerData>();
            data.floorId = floorId;
            data.staffId = staffId;
            return data;
        }

        public ViewEventHeartLvlUpRequestedData GetViewEventHeartLvlUpRequestedData()
        {
            return Get<ViewEventHeartLvlUpRequestedData>();
        }
    }
}
