using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class BarnItemMenuCellView
    {
        /// <summary>
        /// The cell's tap area (it selects the item).
        /// </summary>
        public UIButton button;
    }
}
