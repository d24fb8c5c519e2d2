/*
 * Plain field-only classes deriving from EventData. The ModelEvent types are the payloads
 * ConnectModelEvent routes to the AI and view handlers; the ViewEvent types are the ones
 * ConnectViewEvent routes to the AI. Their values are filled in by the EventDataPool factories. A
 * type reaches its handlers when CoreGame or CoreGameView exposes a public Action field of it.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventDecorSlotTipsUpdatedData : EventData
    {
        public DecorSlot decorSlot;
        public LootData.Chest tips;
    }

    public class ModelEventFairyEggHatchedData : EventData
    {
        public string decorSlotId;
        public string eggId;
        /// <summary>
        /// Two separate reward arrays, both held by reference, so a handler sees the same arrays
        /// the sender passed.
        /// </summary>
        public LootData.Chest[] rewards;
        public LootData.Chest[] bonusRewards;
    }

    public class ModelEventFairyShardUpdatedData : EventData
    {
        public string fairyId;
        /// <summary>
        /// The value before and after the change, so a handler can work out the difference. For
        /// example, 3 to 5 is a gain of 2.
        /// </summary>
        public int oldValue;
        public int newValue;
    }

    public class ModelEventFairyUnlockedData : EventData
    {
        public string fairyId;
    }

    public class ModelEventFairyUpgradedData : EventData
    {
        public string fairyId;
        public int oldLvl;
        public int newLvl;
    }

    public class ModelEventGuestQueuedData : EventData
    {
        public bool isManualPromote;
        /// <summary>
        /// Two independent flags, both set by GetModelEventGuestQueuedData.
        /// </summary>
        public bool isNewGuestQueued;
    }

    public class ModelEventGuestServedData : EventData
    {
        public Unit unit;
        public bool isNew;
    }

    public class ModelEventNewGuestServedData : EventData
    {
        public Unit unit;
    }

    public class ModelEventPetUnlockedData : EventData
    {
        public string petId;
        public long unlockedUntil;
    }

    public class ModelEventPlayerUsedStaffData : EventData
    {
        public string staffId;
    }

    public class ModelEventPromoteStateChangedData : EventData
    {
        public bool isLocked;
    }

    public class ModelEventRecipeUnlockedData : EventData
    {
        public string recipeId;
    }

    public class ModelEventSkinEquippedData : EventData
    {
        public string staffId;
        /// <summary>
        /// Both ids are carried, so a handler knows which skin was replaced as well as which one
        /// took its place.
        /// </summary>
        public string oldSkinId;
        public string newSkinId;
    }

    public class ModelEventSkinShardUpdatedData : EventData
    {
        public string skinId;
        public int oldValue;
        public int newValue;
    }

    public class ModelEventSkinUnlockedData : EventData
    {
        public string skinId;
        public string fromContext;
    }

    public class ModelEventSkinUpgradedData : EventData
    {
        public string skinId;
        public int oldLvl;
        public int newLvl;
    }

    public class ModelEventStaffGainedXPData : EventData
    {
        public string staffTemplateId;
        public int oldLvl;
        public int newLvl;
    }

    public class ModelEventStaffUnlockedData : EventData
    {
        public Staff staff;
        public bool isTriggeredByPlayer;
    }

    public class ViewEventDecorTipsClaimData : EventData
    {
        public DecorSlot decorSlot;
        public bool isWatchedAd;
    }

    /// <summary>
    /// No fields: the type alone is the message, as with the other empty ViewEvent classes below.
    /// </summary>
    public class ViewEventPromoteClickedData : EventData
    {
    }

    public class ViewEventRecipeUnlockRequestedData : EventData
    {
        public string recipeId;
    }

    public class ViewEventSanctuaryBarnSellItemRequestedData : EventData
    {
        public string barnItemId;
        public int sellCount;
    }

    public class ViewEventSanctuaryHatchEggRequestedData : EventData
    {
        public string decorSlotId;
    }

    public class ViewEventSanctuaryMakerClaimItemRequestedData : EventData
    {
        public string decorSlotId;
        public int craftSlotIndex;
        /// <summary>
        /// Nullable: null means no world position was given, and the factories pass it through as
        /// is.
        /// </summary>
        public Vector2? flyUpWorldPosition;
        /// <summary>
        /// GetViewEventSanctuaryMakerClaimItemRequestedData defaults this to true when its caller
        /// omits it.
        /// </summary>
        public bool isVerifyBarnFull;
    }

    public class ViewEventSanctuaryMakerQueueItemRequestedData : EventData
    {
        public string decorSlotId;
        public string craftItemId;
    }

    public class ViewEventSanctuaryMakerSpeedUpRequestedData : EventData
    {
        public string decorSlotId;
        public int craftSlotIndex;
        public Vector2? flyUpWorldPosition;
    }

    public class ViewEventSanctuaryMakerUnlockSlotRequestedData : EventData
    {
        public string decorSlotId;
        public int craftSlotIndex;
    }

    public class ViewEventSanctuaryPotGrowItemRequestedData : EventData
    {
        public string decorSlotId;
        public string growItemId;
    }

    public class ViewEventSanctuaryRefillIngredientsRequestedData : EventData
    {
        /// <summary>
        /// An array of costs held by reference, alongside requestDecorSlotId.
        /// </summary>
        public LootData.Chest[] costs;
        public string requestDecorSlotId;
    }

    public class ViewEventSellResourceData : EventData
    {
        public SpecType resource;
        public int sellCount;
    }

    public class ViewEventStaffFeedBreadData : EventData
    {
        public string staffId;
        /// <summary>
        /// Both an index and the Bread itself are carried. The factory takes each from its caller
        /// as given.
        /// </summary>
        public int breadIndex;
        public Bread bread;
    }

    public class ViewEventStaffIAPToPromoteData : EventData
    {
    }

    public class ViewEventStaffPromoterAutoPromoteClickedData : EventData
    {
    }

    public class ViewEventStaffUnlockedData : EventData
    {
        public string staffTemplateId;
    }

    public class ViewEventStaffWatchAdToPromoteData : EventData
    {
    }

    public class ViewEventUnlockStaffClickedData : EventData
    {
        public string staffId;
    }
}
