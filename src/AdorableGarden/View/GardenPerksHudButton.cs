/*
 * Runs the HUD button for garden perks. OnInitialize stores the game and view and subscribes to
 * resource updates, then leaves the rest of setup to GardenPerksHudButtonExt. Clicks, resource
 * updates and perk level-ups are all passed to that same Ext class, together with the stored game
 * and view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that opens the garden perks; its alert shows when a perk is affordable.
    /// </summary>
    public class GardenPerksHudButton : HeadsUpDisplayButton
    {
        public UIAnchor anchorAlert;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Removing the handler before adding it means a second OnInitialize still leaves
            // exactly one subscription, not two handlers firing on each update. Removing a handler
            // that was never added does nothing.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            GardenPerksHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => GardenPerksHudButtonExt.OnButtonClick(game, gameView, this);
        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => GardenPerksHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        /// <summary>
        /// This handler is public and is not subscribed here, so perk level-ups reach the button
        /// only when other code calls it directly.
        /// </summary>
        public void OnModelEventFloorPerkLvlUp(ModelEventFloorPerkLvlUpData eventData) => GardenPerksHudButtonExt.OnModelEventFloorPerkLvlUp(game, gameView, this, eventData);
    }
}
