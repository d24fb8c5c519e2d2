/*
 * Adds a public close button field to StaffInfoView.
 */
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class StaffInfoView
    {
        public UIButton closeButton;
    }
}
