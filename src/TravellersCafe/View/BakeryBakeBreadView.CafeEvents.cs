/*
 * Declares the close button of the bakery oven view.
 */
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class BakeryBakeBreadView
    {
        public UIButton closeButton;
    }
}
