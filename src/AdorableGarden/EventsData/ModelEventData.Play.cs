/*
 * Payloads for the main idle loop. The ModelEvent classes report changes such as floor and perk
 * levels, item box drops, quests and the heart level, often as old and new values. The ViewEvent
 * classes carry a player request and its options, such as a floor id with a level delta or an int
 * claimState. All are plain field holders, so each int code only works if the sender and the
 * handler use the same values.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventFloorLvlUpData : EventData
    {
        public string floorId;
        public int oldLvl;
        public int newLvl;
        public LootChest[] rewards;
    }

    public class ModelEventFloorPerkLvlUpData : EventData
    {
        public string floorId;
        public SpecType perkSpecType;
        public int oldPerkLvl;
        public int newPerkLvl;
    }

    public class ModelEventFloorStaffChoicesChangedData : EventData
    {
        public string floorId;
        public LootChoice[] choices;
    }

    public class ModelEventItemRemovedData : EventData
    {
        public Item item;
    }

    public class ModelEventItemBoxOverflowData : EventData
    {
        public string floorId;
        /// <summary>
        /// The overflow event gives a Vector2 world position, while the multi-drop event below uses
        /// a Vector3.
        /// </summary>
        public Vector2 fromWorldPos;
        public string itemBoxId;
        public long itemInstanceId;
    }

    public class ModelEventItemBoxMultiDropData : EventData
    {
        public string floorId;
        public string itemBoxId;
        /// <summary>
        /// itemInstanceIds and toRoomPosList are separate lists. Nothing in the type keeps their
        /// lengths equal, so a handler that pairs them by index relies on the sender.
        /// </summary>
        public List<long> itemInstanceIds;
        public Vector3 fromWorldPos;
        public List<Vector2> toRoomPosList;
    }

    public class ModelEventQuestNewData : EventData
    {
    }

    public class ModelEventQuestProgressUpdatedData : EventData
    {
        public IdleNum oldProgress;
        public IdleNum newProgress;
    }

    public class ModelEventRaceJournalUpdatedData : EventData
    {
        public string eventId;
    }

    /// <summary>
    /// A rewarded ad was watched to the end; adViewContext names what it was shown for.
    /// </summary>
    public class ModelEventAdViewSuccess : EventData
    {
        public string adViewContext;
    }

    public class ModelEventAfkRewardsClaimedData : EventData
    {
        public LootChest reward;
    }

    public class ModelEventCachedAutoUpgradeOptionChangedData : EventData
    {
        /// <summary>
        /// option is an AutoUpgradeOption, the same type the manual perk request below carries as
        /// perk.
        /// </summary>
        public AutoUpgradeOption option;
    }

    public class ModelEventHeartLvlUpData : EventData
    {
        public int oldLvl;
        public int newLvl;
    }

    public class ModelEventIdleStatChangedData : EventData
    {
        /// <summary>
        /// Names which idle stat changed; it carries no value for it.
        /// </summary>
        public IdleStatsType type;
    }

    public class ModelEventQuestCompletedData : EventData
    {
        public LootChest reward;
    }

    public class ModelEventNumQuestCompletedUpdatedData : EventData
    {
        /// <summary>
        /// Completed quest counts before and after, e.g. 4 and 5 after one more completion.
        /// </summary>
        public int oldNum;
        public int newNum;
    }

    public class ViewEventGardenPrestigeRequestedData : EventData
    {
    }

    /// <summary>
    /// The player claims the current quest; choiceIndex picks the reward (0 as is, 1 by ad).
    /// </summary>
    public class ViewEventQuestClaimData : EventData
    {
        public int choiceIndex;
    }

    /// <summary>
    /// Opens the boost dialog of boostType.
    /// </summary>
    public class ViewEventBoostDialogOpenData : EventData
    {
        public View.BoostConfirmDialog.BoostType boostType;
    }

    /// <summary>
    /// Claims the offline gold; claimState 0 as is, 1 by ad, 2 by gems.
    /// </summary>
    public class ViewEventAfkRewardsClaimRequestedData : EventData
    {
        public int claimState;
    }

    public class ViewEventWatchAdBoostRequestedData : EventData
    {
    }

    public class ViewEventHarvestSpdBoostRequestedData : EventData
    {
        /// <summary>
        /// Like the AFK claim request, this carries claimState as a plain int; the type does not
        /// limit its range.
        /// </summary>
        public int claimState;
    }

    public class ViewEventMvSpdBoostRequestedData : EventData
    {
        public int claimState;
    }

    public class ViewEventInvestorRewardDialogOpenData : EventData
    {
    }

    public class ViewEventInvestorRewardClaimRequestedData : EventData
    {
        /// <summary>
        /// Uses the same int claimState field as the boost requests above.
        /// </summary>
        public int claimState;
    }

    /// <summary>
    /// Raises the floor by lvlDelta levels.
    /// </summary>
    public class ViewEventFloorLevelUpRequestedData : EventData
    {
        public string floorId;
        /// <summary>
        /// lvlDelta is relative, so 1 asks for one level and 10 for ten; the type does not reject
        /// zero or negative values.
        /// </summary>
        public int lvlDelta;
    }

    public class ViewEventFloorUnlockRequestedData : EventData
    {
        public string floorId;
    }

    /// <summary>
    /// Buys the cached auto-upgrade option.
    /// </summary>
    public class ViewEventAutoUpgradeRequestedData : EventData
    {
    }

    public class ViewEventManualPerkPurchaseRequestedData : EventData
    {
        public AutoUpgradeOption perk;
    }

    public class ViewEventCropUnlockRequestedData : EventData
    {
        public string cropTemplateId;
    }

    public class ViewEventCropLevelUpRequestedData : EventData
    {
        public string cropTemplateId;
    }

    public class ViewEventGuaranteedKeysClaimClickedData : EventData
    {
    }

    public class ViewEventUnitClickedData : EventData
    {
        /// <summary>
        /// Identifies the clicked unit by its long instance id, not by a Unit reference as the
        /// model unit events do.
        /// </summary>
        public long unitInstanceId;
    }

    public class ViewEventPerkSelectedData : EventData
    {
        public string perkId;
        /// <summary>
        /// perkIndex travels with perkId, so a handler can use either the id or the position.
        /// </summary>
        public int perkIndex;
    }

    public class ViewEventPerkUnlockRequestedData : EventData
    {
        public string perkId;
    }

    /// <summary>
    /// The player asks to raise the heart level.
    /// </summary>
    public class ViewEventHeartLvlUpRequestedData : EventData
    {
    }
}
