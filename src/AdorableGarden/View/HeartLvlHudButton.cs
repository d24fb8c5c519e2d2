/*
 * Runs the HUD button that opens the heart-level view, using BaseGame and BaseGameView.
 * OnInitialize subscribes to resource updates and passes setup to HeartLvlHudButtonExt. The click,
 * resource updates and heart level-ups go to that same Ext class to drive the alert and open the
 * view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that opens the heart-level view; its alert shows when the next level is affordable.
    /// </summary>
    public class HeartLvlHudButton : MonoBehaviour
    {
        public UIAnchor anchorAlert;
        public HeartLvlView viewPrefab;
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Removing the handler before adding it stops repeated initialization from firing the
            // update handler twice.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            HeartLvlHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => HeartLvlHudButtonExt.OnButtonClick(game, gameView, this);
        void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => HeartLvlHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        /// <summary>
        /// Heart level-ups are not subscribed here, so this runs only when other code calls it.
        /// </summary>
        public void OnModelEventHeartLvlUp(ModelEventHeartLvlUpData eventData) => HeartLvlHudButtonExt.OnModelEventHeartLvlUp(game, gameView, this, eventData);
    }
}
