using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The yard's decor upgrade choices changed.
    /// </summary>
    public partial class ModelEventDecorUpgradeChoiceChangedData : EventData
    {
        public LootChoice[] newChoices;
    }
}
