using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public partial class HeadsUpDisplaySubView
    {
        /// <summary>
        /// A staff changed skin or gained XP: the staff button shows the new state at once, not at its next tick; an open
        /// staff info shows its staff's level, bonuses and the breads left.
        /// </summary>
        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData)
        {
            staffManageButton?.OnUpdateFourFPS();
        }

        public void OnModelEventStaffGainedXp(ModelEventStaffGainedXPData eventData)
        {
            staffManageButton?.OnUpdateFourFPS();
            StaffInfoView staffInfoView = UIOverlayController.instance.GetFrontOverlay() as StaffInfoView;
            staffInfoView?.OnModelEventStaffGainedXp(staffInfoView.StaffId, eventData);
        }
    }
}
