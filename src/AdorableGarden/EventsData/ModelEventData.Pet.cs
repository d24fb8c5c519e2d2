using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventEquippedPetChangedData : EventData
    {
        public int avatarIndex;
        public string newPetId;
        public string oldPetId;
    }

    public class ModelEventFloorChoosenGardenerData : EventData
    {
        public string floorId;
    }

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
    }

    public class ModelEventPetEvolvedData : EventData
    {
        public string[] evoChoices;
    }

    public class ModelEventPetLootChoiceRerolledData : EventData
    {
        public string petTemplateId;
    }

    public class ModelEventPetLvlRewardClaimedData : EventData
    {
        public int level;
        public LootChest reward;
    }

    public class ModelEventPetNameChangedData : EventData
    {
        public string templateId;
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
