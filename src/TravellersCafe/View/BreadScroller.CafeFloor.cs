using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class BreadScroller
    {
        /// <summary>
        /// Reloads the breads; keepPosition false goes back to the first line (a staff's info after it gains xp).
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, bool keepPosition)
        {
            Initialize(game, gameView);
            if (!keepPosition)
            {
                scroller.JumpToDataIndex(0);
            }
        }
    }
}
