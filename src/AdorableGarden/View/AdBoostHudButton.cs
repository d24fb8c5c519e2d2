/*
 * Wires the ad boost button to the garden game. OnInitialize stores the game and view, subscribes
 * to resource updates and hands setup to AdBoostHudButtonExt. The click, periodic update and event
 * handlers then forward with the stored references, so OnInitialize must run before any of them.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that watches an ad for the shared income boost and shows its time left.
    /// </summary>
    public class AdBoostHudButton : MonoBehaviour
    {
        public UIButton button;
        public UIAdsInfo adsInfo;
        public TMP_Text boostText;
        public TMP_Text durationText;
        public GameObject boostActivePanel;
        public TMP_Text activeTimeText;
        public UIProgressBar activeTimeBar;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Removing before adding stops a repeated OnInitialize from attaching the handler
            // twice, because removing a handler that is not attached does nothing.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            AdBoostHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => AdBoostHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => AdBoostHudButtonExt.OnButtonClick(game, gameView, this);
        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => AdBoostHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        /// <summary>
        /// This handler is public and is not attached in OnInitialize, unlike the resource handler.
        /// </summary>
        public void OnModelEventHeartLvlUp(ModelEventHeartLvlUpData eventData) => AdBoostHudButtonExt.OnModelEventHeartLvlUp(game, gameView, this, eventData);
    }
}
