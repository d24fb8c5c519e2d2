/*
 * Event payload naming the house decor template whose ad-watch unlock count has changed.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseWatchAdUnlockCountChangedData
    /// </summary>
    public partial class ModelEventHouseWatchAdUnlockCountChangedData : EventData
    {
        public string houseDecorTemplateId;
    }
}
