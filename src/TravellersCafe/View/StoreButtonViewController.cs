/*
 * Opens the store overlay through StoreOverlayController when the store button is clicked.
 */
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    public static class StoreButtonViewController
    {
        public static void OnButtonClick(CoreGame game, CoreGameView gameView, StoreButtonView buttonView)
        {
            StoreOverlayController.OpenStore(game, gameView);
        }
    }
}
