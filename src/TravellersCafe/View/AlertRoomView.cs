using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The alert at a room's edge pointing at the rooms that way (roomDir): locked, unlockable or
    /// having something to do. States remember which alerts the player has dismissed.
    /// </summary>
    public class AlertRoomView : AlertView
    {
        public UIAnchor anchorAlert;
        public RoomData.RoomDir roomDir;
        public string curRoomId;

        readonly Dictionary<string, bool> states = new Dictionary<string, bool>();

        public bool GetState(string state)
        {
            return states.TryGetValue(state, out bool value) && value;
        }

        public void SetState(string state, bool value)
        {
            states[state] = value;
        }

        public override void OnUpdateFourFPS()
        {
            AlertRoomViewController.OnUpdateFourFPS(Game, GameView, this);
            base.OnUpdateFourFPS();
        }

        public override bool IsShowAlert(CoreGame game, CoreGameView gameView) => AlertRoomViewController.IsShowAlert(game, gameView, this);

        public override void ShowAlert(CoreGame game, CoreGameView gameView) => AlertRoomViewController.ShowAlert(game, gameView, this);

        public override void HideAlert(CoreGame game, CoreGameView gameView) => AlertRoomViewController.HideAlert(game, gameView, this);
    }
}
