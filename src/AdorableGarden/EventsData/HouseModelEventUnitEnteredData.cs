using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// HouseModelEventUnitEnteredData
    /// </summary>
    public partial class HouseModelEventUnitEnteredData : EventData
    {


    }
}
