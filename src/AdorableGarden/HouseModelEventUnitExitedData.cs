using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// HouseModelEventUnitExitedData
    /// </summary>
    public partial class HouseModelEventUnitExitedData : EventData
    {


    }
}
