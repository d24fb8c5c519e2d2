using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public partial class HeadsUpDisplaySubView
    {
        /// <summary>
        /// A staff changed skin or gained XP: the staff button shows the new state at once, not at its next tick; a skin
        /// equipped closes the open skin info, staff info and staff list; an open staff info shows its staff's level,
        /// bonuses and the breads left.
        /// </summary>
        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData)
        {
            staffManageButton?.OnUpdateFourFPS();
            UIOverlayController.instance.GetOpenedOverlay<SkinInfoView>()?.OnModelEventSkinEquipped(eventData);
            StaffInfoView staffInfoView = UIOverlayController.instance.GetOpenedOverlay<StaffInfoView>();
            staffInfoView?.OnModelEventSkinEquipped(staffInfoView.StaffId, eventData);
            UIOverlayController.instance.GetOpenedOverlay<StaffManageView>()?.OnModelEventSkinEquipped(eventData);
        }

        public void OnModelEventStaffGainedXp(ModelEventStaffGainedXPData eventData)
        {
            staffManageButton?.OnUpdateFourFPS();
            StaffInfoView staffInfoView = UIOverlayController.instance.GetFrontOverlay() as StaffInfoView;
            staffInfoView?.OnModelEventStaffGainedXp(staffInfoView.StaffId, eventData);
        }
    }
}
