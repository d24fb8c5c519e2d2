using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The challenge gacha's items changed (rolled, bought or rerolled).
    /// </summary>
    public partial class ModelEventChallengeGachaItemsUpdatedData : EventData
    {
        public LootChest[] items;
    }
}
