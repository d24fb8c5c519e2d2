using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// An item lying in a room (a coin, a crate...): what it grants when picked up (chest), what
    /// it was worth before bonuses (originalChest) and the group it is picked up with.
    /// </summary>
    public class Item
    {
        public long instanceId;
        public string templateId;
        public string groupId;
        public LootChest chest;
        public LootChest originalChest;
        public Vector2 pos;
    }

    /// <summary>
    /// The items of a room by instance id; ids are unique across every manager.
    /// </summary>
    public class ItemsManager
    {
        private static long lastInstanceId;

        public Dictionary<long, Item> items = new Dictionary<long, Item>();

        public Item Create(string templateId, string groupId = null, LootChest chestTemplate = null, LootChest originalChest = null)
        {
            Item item = new Item { instanceId = ++lastInstanceId, templateId = templateId, groupId = groupId, chest = chestTemplate, originalChest = originalChest };
            items.Add(item.instanceId, item);
            return item;
        }

        public Item Get(long instanceId)
        {
            Item item;
            return items.TryGetValue(instanceId, out item) ? item : null;
        }

        public void RemoveItem(long instanceId)
        {
            items.Remove(instanceId);
        }

        public int Count(string templateId)
        {
            return items.Values.Count(item => item.templateId == templateId);
        }

        public List<Item> GetItemsByGroupId(string groupId)
        {
            return items.Values.Where(item => item.groupId == groupId).ToList();
        }
    }

    /// <summary>
    /// A pile that coins drop into until it is claimed: how many and their total worth.
    /// </summary>
    public class ItemBox
    {
        public string itemBoxId;
        public int numItems;
        public IdleNum totalItemValue = IdleNum.zero;
    }

    public class ItemBoxManager
    {
        public Dictionary<string, ItemBox> itemBoxes = new Dictionary<string, ItemBox>();

        public ItemBox GetOrAddItemBox(string itemBoxId)
        {
            ItemBox itemBox;
            if (!itemBoxes.TryGetValue(itemBoxId, out itemBox))
            {
                itemBox = new ItemBox { itemBoxId = itemBoxId };
                itemBoxes.Add(itemBoxId, itemBox);
            }
            return itemBox;
        }
    }
}
