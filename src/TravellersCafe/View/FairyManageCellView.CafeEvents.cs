using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class FairyManageCellView
    {
        /// <summary>
        /// The cell's tap area (it opens the fairy).
        /// </summary>
        public UIButton button;
    }
}
