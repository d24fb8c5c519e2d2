using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One row of a featured loot box's shard counts: a count and its chance, striped by row.
    /// </summary>
    public class LootBoxShardCountCell : EnhancedGridCell
    {
        public GameObject background;
        public TMP_Text shardCountText;
        public TMP_Text chanceText;
    }
}
