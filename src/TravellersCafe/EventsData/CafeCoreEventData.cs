using System.Collections.Generic;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    /// <summary>
    /// A room was unlocked: its template id.
    /// </summary>
    public class ModelEventRoomUnlockedData : EventData
    {
        public string roomTemplateId;
    }

    /// <summary>
    /// The popup offer changed: the old and new offer set (either may be null).
    /// </summary>
    public class ModelEventPopupOfferUpdatedData : EventData
    {
        public SkySpecialOfferSetBase oldOfferSet;
        public SkySpecialOfferSetBase newOfferSet;
    }

    /// <summary>
    /// The permanent store shelf was rebuilt: the offer sets now on it.
    /// </summary>
    public class ModelEventPermanentOffersUpdatedData : EventData
    {
        public List<SkySpecialOfferSetBase> permanentOffers;
    }

    /// <summary>
    /// The player buys a live event offer, paid or by watching an ad.
    /// </summary>
    public class ViewEventLiveEventOfferPurchaseData : EventData
    {
        public string offerId;
        public bool isWatchAd;
        public bool isAutoShowLootGain;
        public bool isLastChance;
    }

    /// <summary>
    /// The player buys an item of the live event store, paid or by watching an ad.
    /// </summary>
    public class ViewEventLiveEventStorePurchaseData : EventData
    {
        public string offerId;
        public bool isWatchAd;
        public bool isLastChance;
    }

    /// <summary>
    /// The player changed the data-sale opt-out.
    /// </summary>
    public class ViewEventCCPAOptOutChangedData : EventData
    {
        public bool isOptOut;
    }

    /// <summary>
    /// The player claims a day of a login reward.
    /// </summary>
    public class ViewEventLoginRewardClaimRequestedData : EventData
    {
        public string loginRewardId;
        public int rewardIndex;
    }

    /// <summary>
    /// The player claims the finished guided task.
    /// </summary>
    public class ViewEventGuidedTaskCompleteRequestedData : EventData
    {
        public GuidedTask guidedTask;
    }

    /// <summary>
    /// The player buys a store offer, paid or by watching an ad.
    /// </summary>
    public class ViewEventGeneralStorePurchaseRequestedData : EventData
    {
        public string offerId;
        public bool isWatchAd;
    }

    /// <summary>
    /// The player claims a finished quest.
    /// </summary>
    public class ViewEventRequestQuestCompleteData : EventData
    {
        public QuestType questType;
    }

    /// <summary>
    /// The player taps a locked room's unlock button.
    /// </summary>
    public class ViewEventUnlockRoomClickedData : EventData
    {
        public string roomTemplateId;
    }

    /// <summary>
    /// The player taps a dropped item.
    /// </summary>
    public class ViewEventItemClickedData : EventData
    {
        public Item item;
    }

    /// <summary>
    /// The player presses a dropped item to pick it up.
    /// </summary>
    public class ViewEventItemPressedData : EventData
    {
        public Item item;
    }

    /// <summary>
    /// The player taps the HUD's build button.
    /// </summary>
    public class ViewEventDecorUpgradeButtonClickedData : EventData
    {
    }

    /// <summary>
    /// The player opens the stork's gift.
    /// </summary>
    public class ViewEventSpecialGuestStorkGiftRequestedData : EventData
    {
    }

    /// <summary>
    /// The player buys the battle pass (isElite: the elite one).
    /// </summary>
    public class ViewEventBattlePassPurchaseData : EventData
    {
        public bool isElite;
    }

    /// <summary>
    /// The player opens the battle pass.
    /// </summary>
    public class ViewEventBattlePassOpenRequestedData : EventData
    {
    }

    /// <summary>
    /// The player claims a battle pass tier's free or premium rewards.
    /// </summary>
    public class ViewEventBattlePassClaimTierRewardsData : EventData
    {
        public int tierIndex;
        public bool isPremium;
    }

    /// <summary>
    /// The player buys a battle pass tier.
    /// </summary>
    public class ViewEventBattlePassUnlockTierData : EventData
    {
        public int tierToUnlock;
    }

    /// <summary>
    /// An item left its room.
    /// </summary>
    public class ModelEventItemRemovedData : EventData
    {
        public Item item;
        public Room room;
    }

    /// <summary>
    /// An item was dropped in a room, by originator (null: it just appears).
    /// </summary>
    public class ModelEventItemDroppedData : EventData
    {
        public Item item;
        public Room room;
        public TemplateObject originator;
    }

    /// <summary>
    /// Items were picked up together.
    /// </summary>
    public class ModelEventItemPickedUpData : EventData
    {
        public Item[] items;
    }

    /// <summary>
    /// A decor slot's decor changed, in its room.
    /// </summary>
    public class ModelEventDecorUpdatedData : EventData
    {
        public DecorSlot decorSlot;
        public Room room;
    }
}
