using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseChangedData
    /// </summary>
    public partial class ModelEventHouseChangedData : EventData
    {


    }
}
