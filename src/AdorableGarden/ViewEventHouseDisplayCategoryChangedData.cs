using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// ViewEventHouseDisplayCategoryChangedData
    /// </summary>
    public partial class ViewEventHouseDisplayCategoryChangedData : EventData
    {


    }
}
