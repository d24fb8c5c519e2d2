using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class StaffManageButtonView
    {
        /// <summary>
        /// The HUD button that opens the staff list (OnButtonClick).
        /// </summary>
        public UIButton button;
    }
}
