using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// A catalog decor was unlocked, with the reward it gave.
    /// </summary>
    public partial class ModelEventHouseDecorCatalogUnlockedData : EventData
    {
        public string decorTemplateId;
        public LootChest reward;
    }
}
