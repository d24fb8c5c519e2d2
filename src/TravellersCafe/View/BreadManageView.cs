using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The player's breads, to look at and feed to staff.
    /// </summary>
    public class BreadManageView : UIOverlay
    {
        public BreadScroller breadScroller;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            breadScroller?.Initialize(game, gameView);
        }
    }
}
