using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The festival event view is asked to open; isLastChance opens it in its last-chance state.
    /// </summary>
    public class ViewEventFestivalEventViewOpenData : EventData
    {
        public bool isLastChance;
    }

    /// <summary>
    /// The player claims the festival bear's idle reward.
    /// </summary>
    public class ViewEventFestivalAFKRewardClaimRequestedData : EventData
    {
    }

    /// <summary>
    /// The merge event view is asked to open.
    /// </summary>
    public class ViewEventMergeEventViewOpenData : EventData
    {
    }

    /// <summary>
    /// The player hands in the merge order with this id.
    /// </summary>
    public class ViewEventMergeOrderCompleteRequestedData : EventData
    {
        public uint orderId;
    }

    /// <summary>
    /// The player deletes the merge item at board cell x, y.
    /// </summary>
    public class ViewEventMergeDeleteItemData : EventData
    {
        public int x;
        public int y;
        public MergeItem item;
    }

    /// <summary>
    /// The player uses the consumable merge item at board cell x, y.
    /// </summary>
    public class ViewEventMergeClaimConsumableData : EventData
    {
        public int x;
        public int y;
        public MergeItem item;
    }

    /// <summary>
    /// The player sells the merge item at board cell x, y.
    /// </summary>
    public class ViewEventMergeSellItemData : EventData
    {
        public int x;
        public int y;
        public MergeItem item;
    }

    /// <summary>
    /// The player pays to evolve the merge item at board cell x, y.
    /// </summary>
    public class ViewEventMergeEvolveItemData : EventData
    {
        public int x;
        public int y;
        public MergeItem item;
    }

    /// <summary>
    /// The player unlocks the bubble at board cell x, y, paying with costSpec.
    /// </summary>
    public class ViewEventMergeUnlockBubbleData : EventData
    {
        public int x;
        public int y;
        public MergeItem item;
        public SpecType costSpec;
    }

    /// <summary>
    /// The player resets a generator's cooldown, paying with costType.
    /// </summary>
    public class ViewEventMergeResetGenCdData : EventData
    {
        public MergeGenItem item;
        public SpecType costType;
    }

    /// <summary>
    /// The player adopts the event pet.
    /// </summary>
    public class ViewEventPetAdoptRequestedData : EventData
    {
    }

    /// <summary>
    /// The player evolves the event pet one step.
    /// </summary>
    public class ViewEventPetEvolveRequestedData : EventData
    {
    }

    /// <summary>
    /// The player feeds the event pet this much food.
    /// </summary>
    public class ViewEventPetFeedRequestedData : EventData
    {
        public IdleNum amt;
    }

    /// <summary>
    /// The player renames a pet; isEventPet tells the event pet from an owned one.
    /// </summary>
    public class ViewEventPetNameChangeRequestedData : EventData
    {
        public string templateId;
        public string name;
        public bool isEventPet;
    }

    /// <summary>
    /// The player rerolls the current loot choice of the event pet.
    /// </summary>
    public class ViewEventPetLootChoiceRerollData : EventData
    {
        public string petTemplateId;
    }

    /// <summary>
    /// The player taps the pet event's bear.
    /// </summary>
    public class ViewEventPetBearClickedData : EventData
    {
    }

    /// <summary>
    /// The pet incubator view was opened.
    /// </summary>
    public class ViewEventPetIncubatorOpenedData : EventData
    {
    }
}
