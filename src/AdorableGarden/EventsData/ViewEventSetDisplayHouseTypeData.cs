using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// The house (type) to show on screen.
    /// </summary>
    public partial class ViewEventSetDisplayHouseTypeData : EventData
    {
        public HouseType houseType;
        /// <summary>
        /// Loads the house view first when it is not loaded yet.
        /// </summary>
        public bool isMakeSureLoaded;
        /// <summary>
        /// Shows the house even while its category is locked.
        /// </summary>
        public bool ignoreLock;
    }
}
