using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The items lying in the rooms, by instance id: gives out fresh ids and finds items by group or room.
    /// </summary>
    public class ItemsManager
    {
        public Dictionary<long, Item> items = new Dictionary<long, Item>();

        long nextItemInstanceId = 1;

        public Item Add(Item item)
        {
            item.instanceId = nextItemInstanceId++;
            items.Add(item.instanceId, item);
            return item;
        }

        public Item GetItemById(long instanceId)
        {
            items.TryGetValue(instanceId, out Item item);
            return item;
        }

        public List<Item> GetItemsByGroupId(string groupId)
        {
            List<Item> result = new List<Item>();
            foreach (Item item in items.Values)
            {
                if (item.groupId == groupId)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public int CountItemsByGroupId(string groupId)
        {
            return GetItemsByGroupId(groupId).Count;
        }

        public List<Item> GetItemsByRoomId(string roomTemplateId)
        {
            List<Item> result = new List<Item>();
            foreach (Item item in items.Values)
            {
                if (item.roomTemplateId == roomTemplateId)
                {
                    result.Add(item);
                }
            }
            return result;
        }
    }
}
