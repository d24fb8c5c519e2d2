using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The template of an item that can lie in a room or sit in the barn.
    /// </summary>
    public class ItemData
    {
        static Dictionary<string, ItemData> templateIdToItem = new Dictionary<string, ItemData>();

        public string templateId;
        public string name;
        public LootData.Chest sellPrice;

        public ItemData(string templateId)
        {
            this.templateId = templateId;
            name = templateId;
        }

        public static void Add(ItemData item)
        {
            templateIdToItem[item.templateId] = item;
        }

        public static ItemData GetItemById(string templateId)
        {
            if (templateId == null)
            {
                return null;
            }
            templateIdToItem.TryGetValue(templateId, out ItemData item);
            return item;
        }

        static List<T> GetAll<T>() where T : ItemData
        {
            var items = new List<T>();
            foreach (ItemData item in templateIdToItem.Values)
            {
                if (item is T t)
                {
                    items.Add(t);
                }
            }
            return items;
        }

        public static List<CraftItemData> GetCraftItems() => GetAll<CraftItemData>();
        public static List<CandyItemData> GetCandyItems() => GetAll<CandyItemData>();
        public static List<ChocItemData> GetChocItems() => GetAll<ChocItemData>();
        public static List<GrowItemData> GetGrowItems() => GetAll<GrowItemData>();
    }

    /// <summary>
    /// An item kept in the sanctuary barn, sold for sellPrice each.
    /// </summary>
    public class BarnItemData : ItemData
    {
        public int starsReq;
        public SkyAssetPrefab iconPrefab;

        public BarnItemData(string templateId, LootData.Chest sellPrice, int starsReq) : base(templateId)
        {
            this.sellPrice = sellPrice;
            this.starsReq = starsReq;
        }
    }

    /// <summary>
    /// An item a maker crafts in craftSec from the cost items; decorIdReq, if set, is the maker decor it needs.
    /// </summary>
    public class CraftItemData : BarnItemData
    {
        public int craftSec;
        public LootData.Chest[] cost;
        public string decorIdReq;

        public CraftItemData(string templateId, LootData.Chest sellPrice, int starsReq, int craftSec, LootData.Chest[] cost, string decorIdReq = null) : base(templateId, sellPrice, starsReq)
        {
            this.craftSec = craftSec;
            this.cost = cost;
            this.decorIdReq = decorIdReq;
        }
    }

    /// <summary>
    /// A sweet from the candy maker.
    /// </summary>
    public class CandyItemData : CraftItemData
    {
        public CandyItemData(string templateId, LootData.Chest sellPrice, int starsReq, int craftSec, LootData.Chest[] cost, string decorIdReq = null) : base(templateId, sellPrice, starsReq, craftSec, cost, decorIdReq)
        {
        }
    }

    /// <summary>
    /// A chocolate from the chocolate maker.
    /// </summary>
    public class ChocItemData : CraftItemData
    {
        public ChocItemData(string templateId, LootData.Chest sellPrice, int starsReq, int craftSec, LootData.Chest[] cost, string decorIdReq = null) : base(templateId, sellPrice, starsReq, craftSec, cost, decorIdReq)
        {
        }
    }

    /// <summary>
    /// A seed grown in a pot for growSec; planting it takes plantCost.
    /// </summary>
    public partial class GrowItemData : BarnItemData
    {
        public int growSec;
        public LootData.Chest plantCost;

        public GrowItemData(string templateId, LootData.Chest sellPrice, int starsReq, int growSec, LootData.Chest plantCost) : base(templateId, sellPrice, starsReq)
        {
            this.growSec = growSec;
            this.plantCost = plantCost;
        }
    }
}
