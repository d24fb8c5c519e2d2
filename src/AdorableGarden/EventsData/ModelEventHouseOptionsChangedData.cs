using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ModelEventHouseOptionsChangedData
    /// </summary>
    public partial class ModelEventHouseOptionsChangedData : EventData
    {


    }
}
