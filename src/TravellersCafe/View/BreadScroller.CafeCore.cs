using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public partial class BreadScroller
    {
        /// <summary>
        /// Lists the breads; isKeepScrollPosition false scrolls back to the first line.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, bool isKeepScrollPosition)
        {
            Initialize(game, gameView);
            if (!isKeepScrollPosition)
            {
                scroller.ReloadData(false);
            }
        }
    }
}
