using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public partial class HeadsUpDisplaySubView
    {
        /// <summary>
        /// A staff changed skin or gained XP: the staff button shows the new state at once, not at its next tick.
        /// </summary>
        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData)
        {
            staffManageButton?.OnUpdateFourFPS();
        }

        public void OnModelEventStaffGainedXp(ModelEventStaffGainedXPData eventData)
        {
            staffManageButton?.OnUpdateFourFPS();
        }
    }
}
