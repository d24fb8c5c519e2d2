using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// An order on the merge board: the items a unit wants, its rewards, and which of the items
    /// the board holds right now (their uuids by item position, 0 when missing).
    /// </summary>
    public class MergeOrder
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
                int flag = 0;
                for (int i = 0; i < foundItemUuids.Count; i++)
                {
                    if (foundItemUuids[i] != 0)
                    {
                        flag |= 1 << i;
                    }
                }
                return flag;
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
}
