/*
 * Carries claimed, the loot results of a decor series purchase, as a list shared with whoever
 * filled it.
 */
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventDecorSeriesPurchasedData
    /// </summary>
    public partial class ModelEventDecorSeriesPurchasedData : EventData
    {
        public List<LootResult> claimed;
    }
}
