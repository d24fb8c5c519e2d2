using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Holds a speed-boost HUD button and shows it while that boost's guest is in the garden.
    /// </summary>
    public class BoostHudButtonAnchor : MonoBehaviour
    {
        public BoostConfirmDialog.BoostType boostType;
        public BoostHudButton hudButton;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            hudButton.OnInitialize(game, gameView);
            BoostHudButtonAnchorExt.OnInitialize(game, gameView, this);
        }

        public void CheckAndUpdateButtonDisplay()
        {
            hudButton.gameObject.SetActive(BoostHudButtonAnchorExt.IsDisplayButton(game, gameView, this));
        }
    }
}
