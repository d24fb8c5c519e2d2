/*
 * Closes the staff management view as soon as a skin-equipped model event arrives, so equipping a
 * skin takes the player back out of the view.
 */
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using Miraren.Util;

namespace Miraren.TravellersCafe.View
{
    public static class StaffManageViewController
    {
        public static void OnModelEventSkinEquipped(CoreGame game, StaffManageView manageView, ModelEventSkinEquippedData eventData)
        {
            manageView.Close();
        }
    }
}
