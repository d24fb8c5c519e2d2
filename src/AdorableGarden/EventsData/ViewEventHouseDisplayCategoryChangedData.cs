using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The house category on screen changed.
    /// </summary>
    public partial class ViewEventHouseDisplayCategoryChangedData : EventData
    {
        public HouseCategory oldCategory;
        public HouseCategory newCategory;
    }
}
