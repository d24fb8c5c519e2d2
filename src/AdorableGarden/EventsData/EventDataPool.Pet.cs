/*
 * Fills payloads for pet events: adoption, currency drops, event id changes, evolution, loot
 * rerolls, level rewards and renaming. Each method takes an instance from the class's generic
 * Get<T>(), copies every argument into the matching field and returns it. Arrays and loot chests
 * are kept by reference. No method depends on another or on any call order.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventPetAdoptedData GetModelEventPetAdoptedData(string templateId)
        {
            ModelEventPetAdoptedData data = Get<ModelEventPetAdoptedData>();
            data.templateId = templateId;
            return data;
        }

        /// <summary>
        /// The drop count is stored without a range check, so a zero or negative count reaches
        /// listeners as it was passed.
        /// </summary>
        public ModelEventPetEventBearDropCurrencyData GetModelEventPetEventBearDropCurrencyData(int dropCount)
        {
            ModelEventPetEventBearDropCurrencyData data = Get<ModelEventPetEventBearDropCurrencyData>();
            data.dropCount = dropCount;
            return data;
        }

        /// <summary>
        /// The old and new event ids are not compared, so passing the same id twice still yields a
        /// payload.
        /// </summary>
        public ModelEventPetEventIdChangedData GetModelEventPetEventIdChangedData(string oldEventId, string newEventId)
        {
            ModelEventPetEventIdChangedData data = Get<ModelEventPetEventIdChangedData>();
            data.oldEventId = oldEventId;
            data.newEventId = newEventId;
            return data;
        }

        /// <summary>
        /// The evoChoices array is kept by reference, so changing its elements after this call
        /// changes what listeners read.
        /// </summary>
        public ModelEventPetEvolvedData GetModelEventPetEvolvedData(string templateId, int tier, LootChoice[] evoChoices)
        {
            ModelEventPetEvolvedData data = Get<ModelEventPetEvolvedData>();
            data.templateId = templateId;
            data.tier = tier;
            data.evoChoices = evoChoices;
            return data;
        }

        /// <summary>
        /// Only the pet template id and the slot are recorded; the rerolled choices themselves are
        /// not part of this payload.
        /// </summary>
        public ModelEventPetLootChoiceRerolledData GetModelEventPetLootChoiceRerolledData(string petTemplateId, PetOutfitSlot slot)
        {
            ModelEventPetLootChoiceRerolledData data = Get<ModelEventPetLootChoiceRerolledData>();
            data.petTemplateId = petTemplateId;
            data.slot = slot;
            return data;
        }

        /// <summary>
        /// The reward chest is stored by reference together with the level it belongs to, and the
        /// level is not checked against the template.
        /// </summary>
        public ModelEventPetLvlRewardClaimedData GetModelEventPetLvlRewardClaimedData(string templateId, int level, LootChest reward)
        {
            ModelEventPetLvlRewardClaimedData data = Get<ModelEventPetLvlRewardClaimedData>();
            data.templateId = templateId;
            data.level = level;
            data.reward = reward;
            return data;
        }

        public ModelEventPetNameChangedData GetModelEventPetNameChangedData(string templateId, string newName)
        {
            ModelEventPetNameChangedData data = Get<ModelEventPetNameChangedData>();
            data.templateId = templateId;
            data.newName = newName;
            return data;
        }
    }
}
