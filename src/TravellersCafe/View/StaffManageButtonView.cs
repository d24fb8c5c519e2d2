using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class StaffManageButtonView : MonoBehaviour
    {
        public GameObject lockedIcon;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            StaffManageButtonViewController.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => StaffManageButtonViewController.OnUpdateFourFPS(GameView, Game, this);
        public void OnButtonClick() => StaffManageButtonViewController.OnButtonClick(Game, GameView, this);
    }
}
