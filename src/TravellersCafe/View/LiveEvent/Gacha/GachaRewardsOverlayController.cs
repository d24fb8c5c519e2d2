/*
 * Initializes the gacha rewards overlay by handing the game, view, overlay and season data on to
 * its scroller.
 */
namespace Miraren.TravellersCafe.View.LiveEvent.Gacha
{
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.Template;
    using Miraren.TravellersCafe.View;

    public static class GachaRewardsOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, GachaRewardsOverlay overlay, LiveEventSeasonData seasonData)
        {
            overlay.scroller.Initialize(game, gameView, overlay, seasonData);
        }
    }
}
