/*
 * Widget for one locked floor's unlock offer. It stores the game, the view and the floor id, and
 * forwards its button click and two model events to UIFloorUnlockWidgetExt, passing itself and the
 * floor id. Initialize must run before any handler fires, because each handler passes the stored
 * game and view. OnDestroy detaches the handlers that Initialize attached.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A locked floor's unlock offer: its crop and gold cost; it hides once the floor opens.
    /// </summary>
    public partial class UIFloorUnlockWidget : UIWidget
    {
        public CropInfo cropInfo;
        public UIResourceInfo uiCost;
        public UIButton unlockButton;
        public string FloorId;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string floorId)
        {
            this.game = game;
            this.gameView = gameView;
            FloorId = floorId;
            // Each handler is removed before it is added, so running Initialize again on the same
            // widget leaves one subscription per event and a level-up or resource update is
            // handled once.
            game.ModelEventFloorLvlUp -= OnModelEventFloorLvlUp;
            game.ModelEventFloorLvlUp += OnModelEventFloorLvlUp;
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            UIFloorUnlockWidgetExt.Initialize(game, gameView, this, floorId);
        }

        void OnDestroy()
        {
            // The null check covers a widget destroyed before Initialize ever ran, when there is
            // nothing to unsubscribe from.
            if (game != null)
            {
                game.ModelEventFloorLvlUp -= OnModelEventFloorLvlUp;
                game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            }
        }

        public void OnUnlockButtonClick() => UIFloorUnlockWidgetExt.OnUnlockButtonClick(game, gameView, this, FloorId);
        public void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData) => UIFloorUnlockWidgetExt.OnModelEventFloorLvlUp(game, gameView, this, eventData);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIFloorUnlockWidgetExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
