using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseDecorSlotWidget
    {
        /// <summary>
        /// Readies the scroller for a house category before its data loads.
        /// </summary>
        public void PreInitialize(HouseCategory houseCategory)
        {
            scroller.HouseCategory = houseCategory;
            scroller.PreInitialize(houseCategory);
        }
    }
}
