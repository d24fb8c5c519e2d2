/*
 * Keeps items in one dictionary keyed by the instance id that Add stamps on them from the game's
 * counter. Lookups by id take constant time. Lookups by group or room scan every item and return a
 * new list each call.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The items lying in the rooms, by instance id (the game gives out fresh ids): adds and finds items by group or room.
    /// </summary>
    public class ItemsManager
    {
        /// <summary>
        /// This field is public, so entries put in directly skip the fresh id that Add assigns.
        /// </summary>
        public Dictionary<long, Item> items = new Dictionary<long, Item>();

        CoreGame game;

        public ItemsManager(CoreGame game)
        {
            this.game = game;
        }

        public Item Add(Item item)
        {
            // Overwrites any instanceId the item already had. If that id were already in the
            // dictionary, Dictionary.Add would throw ArgumentException.
            item.instanceId = game.NewInstanceId();
            items.Add(item.instanceId, item);
            return item;
        }

        public Item GetItemById(long instanceId)
        {
            // An unknown id gives the default value rather than throwing.
            items.TryGetValue(instanceId, out Item item);
            return item;
        }

        public List<Item> GetItemsByGroupId(string groupId)
        {
            List<Item> result = new List<Item>();
            foreach (Item item in items.Values)
            {
                // String == compares ordinally, and a null groupId matches items whose groupId is
                // null.
                if (item.groupId == groupId)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public int CountItemsByGroupId(string groupId)
        {
            // Builds the full list only to count it.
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
