/*
 * Payloads for pets, merge energy and the merge queue, the sky store, and a floor gardener choice.
 * Each is a plain set of public fields that a sender fills and handlers read.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventEquippedPetChangedData : EventData
    {
        /// <summary>
        /// avatarIndex selects the slot, and the old and new pet ids give both sides of the swap;
        /// the type itself checks none of these values.
        /// </summary>
        public int avatarIndex;
        public string newPetId;
        public string oldPetId;
    }

    public partial class ModelEventFloorChoosenGardenerData : EventData
    {
        public string floorId;
    }

    /// <summary>
    /// This class and the next have no fields; their type alone is the message.
    /// </summary>
    public class ModelEventMergeEnergyChangedData : EventData
    {
    }

    public class ModelEventMergeQueueUpdatedData : EventData
    {
    }

    public class ModelEventPetAdoptedData : EventData
    {
        public string templateId;
    }

    public class ModelEventPetEventBearDropCurrencyData : EventData
    {
        public int dropCount;
    }

    public class ModelEventPetEventIdChangedData : EventData
    {
        public string oldEventId;
        public string newEventId;
    }

    public class ModelEventPetEvolvedData : EventData
    {
        public string templateId;
        public int tier;
        /// <summary>
        /// evoChoices, and the lootResults list further down, are references shared with the
        /// sender, not copies.
        /// </summary>
        public LootChoice[] evoChoices;
    }

    public class ModelEventPetLootChoiceRerolledData : EventData
    {
        public string petTemplateId;
        public PetOutfitSlot slot;
    }

    public class ModelEventPetLvlRewardClaimedData : EventData
    {
        public string templateId;
        public int level;
        public LootChest reward;
    }

    public class ModelEventPetNameChangedData : EventData
    {
        public string templateId;
        public string newName;
    }

    public class ModelEventSkyStorePurchasedData : EventData
    {
        public List<LootResult> lootResults;
        public string offerId;
    }

    public class ModelEventSkyStoreUpdatedData : EventData
    {
    }
}
