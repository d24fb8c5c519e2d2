using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseDecorCatalogUnlockedData
    /// </summary>
    public partial class ModelEventHouseDecorCatalogUnlockedData : EventData
    {


    }
}
