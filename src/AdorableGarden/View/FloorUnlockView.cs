using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The overlay that offers to unlock a floor: its unlock widget shows the crop and cost.
    /// </summary>
    public class FloorUnlockView : UIOverlay
    {
        public UIFloorUnlockWidget unlockWidget;
        public string FloorId;

        public void Initialize(GardenGame game, GardenGameView gameView, string floorId)
        {
            FloorId = floorId;
            unlockWidget?.Initialize(game, gameView, floorId);
        }
    }
}
