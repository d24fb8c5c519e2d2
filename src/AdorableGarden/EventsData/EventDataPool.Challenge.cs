/*
 * Builds the challenge gacha item-update payload from an instance returned by Get; the LootChest
 * array is stored by reference and is not copied.
 */
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventChallengeGachaItemsUpdatedData GetModelEventChallengeGachaItemsUpdatedData(LootChest[] items)
        {
            ModelEventChallengeGachaItemsUpdatedData data = Get<ModelEventChallengeGachaItemsUpdatedData>();
            data.items = items;
            return data;
        }
    }
}
