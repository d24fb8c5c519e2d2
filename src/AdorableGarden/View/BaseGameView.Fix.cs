using System;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class BaseGameView
    {
        /// <summary>
        /// Finds the house view of a house type; null while no house view is loaded. The house game view
        /// sets it to its own lookup when it initializes.
        /// </summary>
        public Func<HouseType, HouseView> GetHouseView;
    }
}
