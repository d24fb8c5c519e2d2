/*
 * Shows or hides a HUD button. OnInitialize stores the game and game view and then sets the button
 * active according to PetTowerHudButtonAnchorExt.IsDisplayButton. The unit entered and unit exited
 * handlers forward to the same Ext class.
 */
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// PetTowerHudButtonAnchorExt holds its logic.
    /// </summary>
    public class PetTowerHudButtonAnchor : MonoBehaviour
    {
        public PetTowerHudButton hudButton;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Runs after the fields are assigned, because IsDisplayButton passes them to the Ext
            // check.
            CheckAndUpdateButtonDisplay();
        }

        public void CheckAndUpdateButtonDisplay()
        {
            // This toggles the whole GameObject, so a hidden button also stops its own Unity
            // updates and coroutines.
            hudButton.gameObject.SetActive(IsDisplayButton());
        }

        public bool IsDisplayButton() => PetTowerHudButtonAnchorExt.IsDisplayButton(game, gameView, this);
        public void OnModelEventUnitEntered(ModelEventUnitEnteredData eventData) => PetTowerHudButtonAnchorExt.OnModelEventUnitEntered(game, gameView, this, eventData);
        public void OnModelEventUnitExited(ModelEventUnitExitedData eventData) => PetTowerHudButtonAnchorExt.OnModelEventUnitExited(game, gameView, this, eventData);
    }
}
