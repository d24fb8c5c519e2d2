/*
 * HUD button for one active boost. After OnInitialize stores the game and view, its quarter-second
 * refresh and its click both forward to BuffBoostHudButtonExt.
 */
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button showing an active speed boost's multiplier and time left.
    /// </summary>
    public class BuffBoostHudButton : MonoBehaviour
    {
        /// <summary>
        /// Uses the same enum as BoostConfirmDialog, so an alias such as MoveSpd selects the same
        /// boost as MvSpd.
        /// </summary>
        public BoostConfirmDialog.BoostType boostType;
        public TMP_Text multText;
        public TMP_Text timeText;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            BuffBoostHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => BuffBoostHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => BuffBoostHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
