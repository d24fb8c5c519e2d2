/*
 * Payloads for shop, loot, battle-pass, daily-streak, settings and floor events. The view events
 * carry what the player asked for, and the last two model events report an offer shown or a
 * lootbox opened. Each class only holds fields, and classes with no fields signal by their type
 * alone.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventItemPressedData : EventData
    {
        public long itemInstanceId;
    }

    public class ViewEventItemDropCompleteData : EventData
    {
        public long itemInstanceId;
        public bool isSingleFlyUp;
    }

    public class ViewEventItemBoxClaimData : EventData
    {
        public string itemBoxId;
    }

    public class ViewEventLootBoxOpenRequestedData : EventData
    {
        /// <summary>
        /// LootChest entries handed to the open request; nothing here guards against a null or
        /// empty list.
        /// </summary>
        public List<LootChest> keys;
    }

    public class ViewEventSkyStoreUpdateRequestedData : EventData
    {
    }

    public class ViewEventSkyStorePurchaseRequestedData : EventData
    {
        public string offerId;
    }

    public class ViewEventEndlessOfferPurchaseRequestedData : EventData
    {
        /// <summary>
        /// A position in the endless offer, not an id like offerId on the sky-store request.
        /// </summary>
        public int offerIndex;
    }

    public class ViewEventBattlePassOpenRequestedData : EventData
    {
    }

    public class ViewEventBattlePassGuestInviteData : EventData
    {
    }

    public class ViewEventBattlePassPurchaseData : EventData
    {
        public bool isElite;
    }

    /// <summary>
    /// tierIndex here and in the claim event is a position, not an id.
    /// </summary>
    public class ViewEventBattlePassUnlockTierData : EventData
    {
        public int tierIndex;
    }

    public class ViewEventBattlePassClaimTierRewardsData : EventData
    {
        public int tierIndex;
        public bool isPremium;
    }

    public class ViewEventBattlePassRequestTaskCompleteData : EventData
    {
        /// <summary>
        /// One of the BPTaskType values declared with BPTask.
        /// </summary>
        public BPTaskType taskType;
    }

    /// <summary>
    /// The three daily-streak requests carry no fields, so the handler tells them apart only by
    /// type.
    /// </summary>
    public class ViewEventDailyStreakRepairRequestedData : EventData
    {
    }

    public class ViewEventDailyStreakRepairWithChargeRequestedData : EventData
    {
    }

    public class ViewEventDailyStreakStartOverRequestedData : EventData
    {
    }

    public class ViewEventVibrationChangedData : EventData
    {
        public bool isOn;
    }

    public class ViewEventFloorRerollGardenerData : EventData
    {
        public string floorId;
    }

    /// <summary>
    /// Model events report what the model did, unlike the view requests above.
    /// </summary>
    public class ModelEventOfferShownData : EventData
    {
        public string offerId;
    }

    public class ModelEventLootBoxOpenedOnlyData : EventData
    {
        public string lootboxTemplateId;
    }
}
