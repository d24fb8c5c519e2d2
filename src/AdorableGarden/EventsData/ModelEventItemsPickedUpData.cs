using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The items the player picked up together, already granted and removed from the ground.
    /// </summary>
    public class ModelEventItemsPickedUpData : EventData
    {
        public Item[] items;
    }

    public partial class EventDataPool
    {
        public ModelEventItemsPickedUpData GetModelEventItemsPickedUpData(Item[] items)
        {
            ModelEventItemsPickedUpData data = Get<ModelEventItemsPickedUpData>();
            data.items = items;
            return data;
        }
    }
}
