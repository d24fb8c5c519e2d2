using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public partial class StaffManageButtonView
    {
        /// <summary>
        /// The badge shown when a staff member needs the player (a promotion ...).
        /// </summary>
        public UIAnchor anchorAlert;
        /// <summary>
        /// The badge shown when a staff member can be fed bread.
        /// </summary>
        public UIAnchor anchorFeedBread;

        /// <summary>
        /// The HUD sets its buttons up with the view first.
        /// </summary>
        public void Initialize(CoreGameView gameView, CoreGame game) => Initialize(game, gameView);
    }
}
