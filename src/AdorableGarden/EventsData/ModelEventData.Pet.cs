using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventEquippedPetChangedData : EventData
    {
    }

    public class ModelEventFloorChoosenGardenerData : EventData
    {
    }

    public class ModelEventMergeEnergyChangedData : EventData
    {
    }

    public class ModelEventMergeQueueUpdatedData : EventData
    {
    }

    public class ModelEventPetAdoptedData : EventData
    {
    }

    public class ModelEventPetEventBearDropCurrencyData : EventData
    {
    }

    public class ModelEventPetEventIdChangedData : EventData
    {
    }

    public class ModelEventPetEvolvedData : EventData
    {
    }

    public class ModelEventPetLootChoiceRerolledData : EventData
    {
    }

    public class ModelEventPetLvlRewardClaimedData : EventData
    {
    }

    public class ModelEventPetNameChangedData : EventData
    {
    }

    public class ModelEventSkyStorePurchasedData : EventData
    {
    }

    public class ModelEventSkyStoreUpdatedData : EventData
    {
    }
}
