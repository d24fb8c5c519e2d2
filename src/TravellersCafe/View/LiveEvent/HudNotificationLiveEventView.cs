using Miraren.TravellersCafe.Core;
using Miraren.UI;

namespace Miraren.TravellersCafe.View.LiveEvent
{
    /// <summary>
    /// The HUD notice of the running live event: locked until the event unlocks, with an alert when there
    /// is something to do.
    /// </summary>
    public class HudNotificationLiveEventView : HudNotificationView
    {
        public UIAnchor anchorAlert;

        CoreGame game;
        CoreGameView gameView;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            HudNotificationLiveEventViewController.OnInitialize(game, gameView, this);
        }

        public void SetIsLocked(bool isLocked) => SetIsLocked(game, gameView, isLocked);

        public void OnUpdateFourFPS() => HudNotificationLiveEventViewController.OnUpdateFourFPS(game, gameView, this);
    }
}
