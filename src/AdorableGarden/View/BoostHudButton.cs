using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button shown while a speed-boost guest visits; it opens the boost dialog.
    /// </summary>
    public class BoostHudButton : MonoBehaviour
    {
        public BoostConfirmDialog.BoostType boostType;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void OnButtonClick() => BoostHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
