using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class SpecialGuestPlaneFoxOverlay : UIOverlay
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, UnitStatePlaneFoxGame unitState)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestPlaneFoxOverlayController.OnInitialize(game, gameView, this, unitState);
        }

        public override void OnOpen() => SpecialGuestPlaneFoxOverlayController.OnOpen(Game, GameView, this);
    }
}
