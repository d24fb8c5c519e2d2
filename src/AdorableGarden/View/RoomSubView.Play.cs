using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenSubView
    {
        /// <summary>
        /// The open floor unlock overlay (automatic upgrade mode), or null.
        /// </summary>
        public FloorUnlockView FloorUnlockView;
        /// <summary>
        /// The floor unlock widget shown over a locked floor (manual upgrade mode), or null.
        /// </summary>
        public UIFloorUnlockWidget FloorUnlockHoverWidget;
        /// <summary>
        /// The level-up widget shown over a crop floor (manual upgrade mode), or null.
        /// </summary>
        public UIFloorLevelUpWidget FloorLevelUpWidget;
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Builds the garden's room from its template.
        /// </summary>
        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            GardenSubViewExt.OnInitialize(game, gameView, this);
        }

        public void OnPostInitialize() => GardenSubViewExt.OnPostInitialize(game, gameView, this);
    }
}
