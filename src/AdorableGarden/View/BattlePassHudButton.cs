using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button of the battle pass: the season countdown, a marker for a new season and an
    /// alert while a tier can be claimed (BattlePassHudButtonExt).
    /// </summary>
    public class BattlePassHudButton : MonoBehaviour
    {
        public TMP_Text timerText;
        public UIAnchor anchorAlert;
        public UIAnchor anchorNew;
        public Animator alertAnim;
        public string BattlePassId;

        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => BattlePassHudButtonExt.OnUpdateFourFPS(game, gameView, this);

        public void OnButtonClick() => BattlePassHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
