using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One tab of the gear customize view: the gear grid of its slot.
    /// </summary>
    public class GearSlotWidget : UIWidget
    {
        public GearScroller scroller;
        public bool IsInitialized { get; private set; }

        public void Initialize(GardenGame game, GardenGameView gameView, GearSlot gearSlot)
        {
            scroller.Initialize(game, gameView, gearSlot, true);
            IsInitialized = true;
        }

        public void Refresh()
        {
            scroller.Refresh();
        }
    }
}
