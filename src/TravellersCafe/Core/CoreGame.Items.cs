/*
 * Items are removed from itemsManager.items by instance id, and an item's room is found through
 * its room template id, with null returned for a null item.
 */
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public ItemsManager itemsManager;

        public void RemoveItem(Item item)
        {
            itemsManager.items.Remove(item.instanceId);
        }

        public Room GetRoomByItem(Item item)
        {
            return item == null ? null : GetRoomByTemplateId(item.roomTemplateId);
        }
    }
}
