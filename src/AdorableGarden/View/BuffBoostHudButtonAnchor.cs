/*
 * Shows or hides its boost button on every quarter-second tick, as
 * BuffBoostHudButtonAnchorExt.IsDisplayButton decides, and refreshes the button only while it is
 * shown.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Holds an active-boost HUD button and shows it while that boost's perk has time left.
    /// </summary>
    public class BuffBoostHudButtonAnchor : MonoBehaviour
    {
        public BoostConfirmDialog.BoostType boostType;
        public BuffBoostHudButton hudButton;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // The button is initialised before the first visibility check, so it already has the
            // game and view if it is refreshed straight away.
            hudButton.OnInitialize(game, gameView);
            // Running the check once here sets the correct visibility at once, without waiting for
            // the first tick.
            OnUpdateFourFPS();
        }

        public void OnUpdateFourFPS()
        {
            bool isDisplay = BuffBoostHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
            hudButton.gameObject.SetActive(isDisplay);
            if (isDisplay)
            {
                hudButton.OnUpdateFourFPS();
            }
        }
    }
}
