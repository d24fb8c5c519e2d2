using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// HouseModelEventUnitExitedData
    /// </summary>
    public partial class HouseModelEventUnitExitedData : EventData
    {


    }
}
