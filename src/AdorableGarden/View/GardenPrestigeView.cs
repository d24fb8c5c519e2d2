using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The prestige overlay: the chapter's sub-chapters, from which the garden is renovated or moved.
    /// </summary>
    public partial class GardenPrestigeView : UIOverlay
    {
        public GardenPrestigeScroller scroller;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            scroller.Initialize(game, gameView);
        }
    }
}
