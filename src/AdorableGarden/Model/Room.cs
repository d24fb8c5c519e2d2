using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The room a game scene plays in, named by its room template.
    /// </summary>
    public class Room
    {
        public string templateId;
        public Action<ModelEventItemDroppedData> ModelEventItemDropped;

        /// <summary>
        /// Puts an item of the room's items at a placement and reports the drop.
        /// </summary>
        public void ItemDrop(Item item, PlacementSettings placementSettings)
        {
            item.pos = placementSettings.roomPos;
            ModelEventItemDropped?.Invoke(new ModelEventItemDroppedData { placementSettings = placementSettings, itemInstanceId = item.instanceId });
        }
    }
}
