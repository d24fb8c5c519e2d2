using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class BreadCellView
    {
        /// <summary>
        /// The cell's tap area (it feeds the bread).
        /// </summary>
        public UIButton button;
    }
}
