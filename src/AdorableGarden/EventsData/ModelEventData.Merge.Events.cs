using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class ModelEventMergeGenCdRefreshedData
    {
        /// <summary>
        /// The refreshed generator's board id.
        /// </summary>
        public uint uuid => item.uuid;
    }

    public partial class ModelEventMergeOrderCompleteData
    {
        /// <summary>
        /// The board items the order used up (template id, board cell): the deleted items.
        /// </summary>
        public List<Tuple<string, Vector2Int>> usedItems => deletedItems;
    }

    public partial class ModelEventMergeOrderDetailChangedData
    {
        public int oldItemsCompleted => oldCompletedCount;
        public int newItemsCompleted => newCompletedCount;
    }

    public partial class ModelEventMergeEventIdChangedData
    {
        public string newId => newEventId;
    }
}
