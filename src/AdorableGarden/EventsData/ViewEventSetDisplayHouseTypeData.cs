using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ViewEventSetDisplayHouseTypeData
    /// </summary>
    public partial class ViewEventSetDisplayHouseTypeData : EventData
    {


    }
}
