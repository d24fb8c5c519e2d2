using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// ViewEventHouseDisplayCategoryChangedData
    /// </summary>
    public partial class ViewEventHouseDisplayCategoryChangedData : EventData
    {


    }
}
