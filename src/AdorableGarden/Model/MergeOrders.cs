using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// An order on the merge board: the items a unit wants, its rewards, and which of the items
    /// the board holds right now (their uuids by item position, 0 when missing).
    /// </summary>
    public partial class MergeOrder
    {
        public uint orderId;
        public List<string> itemIds = new List<string>();
        public LootChest[] rewards = new LootChest[0];
        public string orderSymbol;
        public string unitTemplateId;
        public List<uint> foundItemUuids = new List<uint>();

        /// <summary>
        /// Bit i is set while item i is on the board.
        /// </summary>
        public int statusFlag
        {
            get
            {
                int status = 0;
                for (int i = 0; i < foundItemUuids.Count; i++)
                {
                    if (foundItemUuids[i] != 0)
                    {
                        status |= 1 << i;
                    }
                }
                return status;
            }
        }

        public void SetItemOrderCompleted(List<uint> foundItems)
        {
            foundItemUuids = new List<uint>(foundItems);
        }

        public int CountOrderItemCompleted()
        {
            return foundItemUuids.Count(uuid => uuid != 0);
        }
    }

    /// <summary>
    /// The merge event's open orders and how many of each symbol were completed.
    /// </summary>
    public class MergeOrders
    {
        public List<MergeOrder> orders = new List<MergeOrder>();
        public uint orderUUID;
        public Dictionary<char, int> numOrdersCompleted = new Dictionary<char, int>();
        public MergeOrderItemGeneratorData orderItemGen = new MergeOrderItemGeneratorData();
        public MergeOrderSizeData orderSize = new MergeOrderSizeData();
        public MergeOrderCharges orderCharges = new MergeOrderCharges();

        public MergeOrder GetMergeOrder(uint orderId)
        {
            return orders.FirstOrDefault(order => order.orderId == orderId);
        }

        public MergeOrder GetMergeOrderByIndex(int index)
        {
            return orders[index];
        }

        public int GetMergeOrdersCount()
        {
            return orders.Count;
        }

        /// <summary>
        /// Orders whose symbol is not the filtered one.
        /// </summary>
        public int GetMergeOrdersCountWithFilter(char filteredSymbol)
        {
            return orders.Count(order => order.orderSymbol[0] != filteredSymbol);
        }

        public void RemoveMergeOrder(uint orderId)
        {
            orders.RemoveAll(order => order.orderId == orderId);
        }

        public bool IsNeedItem(string itemId)
        {
            return orders.Any(order => order.itemIds.Contains(itemId));
        }

        /// <summary>
        /// Whether an open order asks for the same items, in any order.
        /// </summary>
        public bool IsHaveSameOrder(IEnumerable<string> itemIds)
        {
            List<string> sorted = itemIds.OrderBy(id => id).ToList();
            return orders.Any(order => order.itemIds.OrderBy(id => id).SequenceEqual(sorted));
        }

        /// <summary>
        /// The furthest item of the series that an open order asks for, or null.
        /// </summary>
        public string GetHighestTierOrderItemInSeries(MBItemSeriesTemplate series)
        {
            return orders.SelectMany(order => order.itemIds).Where(id => series.GetItemIndex(id) >= 0)
                .OrderByDescending(id => series.GetItemIndex(id)).FirstOrDefault();
        }

        public int GetNumOrdersCompleted(char orderSymbol)
        {
            int count;
            return numOrdersCompleted.TryGetValue(orderSymbol, out count) ? count : 0;
        }

        public void IncNumOrdersCompleted(char orderSymbol)
        {
            numOrdersCompleted[orderSymbol] = GetNumOrdersCompleted(orderSymbol) + 1;
        }
    }

    /// <summary>
    /// Order charges: new orders cost one; they refill over time from chargeCdStartAt (Unix
    /// seconds; -1 while full).
    /// </summary>
    public class MergeOrderCharges
    {
        public int charges;
        public long chargeCdStartAt = -1;

        public void IncCharges(int count)
        {
            charges += count;
        }
    }

    /// <summary>
    /// Orders come in sets that follow a symbol pattern and end on a boss ('B'); the very first
    /// set opens with the tutorial order ('T').
    /// </summary>
    public class MergeOrderSizeData
    {
        private const string ORDER_SET = "SMMCLMCXB";
        public int numOrderSets;
        public int indexInSet;

        public char GetNextOrderSymbol(BaseGame game)
        {
            if (numOrderSets == 0 && indexInSet == 0 && game.mergeEventManager.orders.GetNumOrdersCompleted('T') == 0)
            {
                indexInSet++;
                return 'T';
            }
            char symbol = ORDER_SET[indexInSet % ORDER_SET.Length];
            indexInSet++;
            if (symbol == 'B')
            {
                numOrderSets++;
                indexInSet = 0;
            }
            return symbol;
        }
    }

    /// <summary>
    /// What the order generator knows: each series' simulated share of the board and energy cost
    /// factor, the furthest item of each series seen (a further one makes the data dirty), and
    /// the series ordered so far.
    /// </summary>
    public class MergeOrderItemGeneratorData
    {
        public Dictionary<string, float> simulatedSeriesWeights;
        public Dictionary<string, float> seriesEnergyCostMul = new Dictionary<string, float>();
        public Dictionary<string, int> highestSeriesIndex = new Dictionary<string, int>();
        public MergeOrderCostMemory orderSeriesMemory = new MergeOrderCostMemory();
        private bool isDirty = true;

        public bool IsDirty()
        {
            return isDirty;
        }

        public void Init(Dictionary<string, float> seriesWeight, Dictionary<string, float> energyMul, Dictionary<string, int> highestSeriesIndex)
        {
            simulatedSeriesWeights = seriesWeight;
            seriesEnergyCostMul = energyMul;
            this.highestSeriesIndex = highestSeriesIndex;
            isDirty = false;
        }

        public void OnItemCreatedOrQueued(string itemId)
        {
            MBItemTemplate template = itemId == null ? null : MBItemTemplate.GetById(itemId);
            if (template == null)
            {
                return;
            }
            int index = MBItemSeriesTemplate.GetById(template.mbSeriesId).GetItemIndex(itemId);
            int known;
            if (!highestSeriesIndex.TryGetValue(template.mbSeriesId, out known) || index > known)
            {
                isDirty = true;
            }
        }

        public void OnOrdererdItems(string[] itemIds, float memoryKept)
        {
            orderSeriesMemory.OnOrdererdItems(itemIds, seriesEnergyCostMul, memoryKept);
        }

        public float GetEnergyMul(string seriesId)
        {
            float mul;
            return seriesEnergyCostMul.TryGetValue(seriesId, out mul) ? mul : 1f;
        }

        public float GetHistoricSeriesOrdered(string seriesId)
        {
            float cost;
            return orderSeriesMemory.seriesCost.TryGetValue(seriesId, out cost) ? cost : 0f;
        }
    }

    /// <summary>
    /// The energy cost ordered per series: an item k merges up its series costs 2^k base items
    /// times the series' energy factor. Each new order first keeps only memoryKept of the past.
    /// </summary>
    public class MergeOrderCostMemory
    {
        public Dictionary<string, float> seriesCost = new Dictionary<string, float>();

        public MergeOrderCostMemory()
        {
        }

        public MergeOrderCostMemory(MergeOrderCostMemory other)
        {
            seriesCost = new Dictionary<string, float>(other.seriesCost);
        }

        public void OnOrdererdItems(string[] itemIds, Dictionary<string, float> seriesEnergyMul, float memoryKept)
        {
            foreach (string seriesId in seriesCost.Keys.ToList())
            {
                seriesCost[seriesId] *= memoryKept;
            }
            foreach (string itemId in itemIds)
            {
                string seriesId = MBItemTemplate.GetById(itemId).mbSeriesId;
                float mul;
                float cost = (1 << MBItemSeriesTemplate.GetById(seriesId).GetItemIndex(itemId)) * (seriesEnergyMul.TryGetValue(seriesId, out mul) ? mul : 1f);
                float old;
                seriesCost[seriesId] = (seriesCost.TryGetValue(seriesId, out old) ? old : 0f) + cost;
            }
        }

        /// <summary>
        /// Each series' share of all ordered cost.
        /// </summary>
        public Dictionary<string, float> GetNormalizedWeights()
        {
            float total = seriesCost.Values.Sum();
            return seriesCost.ToDictionary(kv => kv.Key, kv => total > 0f ? kv.Value / total : 0f);
        }
    }
}
