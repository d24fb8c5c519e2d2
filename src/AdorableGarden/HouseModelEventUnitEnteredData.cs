using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// HouseModelEventUnitEnteredData
    /// </summary>
    public partial class HouseModelEventUnitEnteredData : EventData
    {


    }
}
