using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class GrowItemMenuOverlay
    {
        /// <summary>
        /// The button that plants the selected item.
        /// </summary>
        public UIButton growButton;
    }
}
