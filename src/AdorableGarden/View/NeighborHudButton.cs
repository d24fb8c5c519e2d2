/*
 * HUD button for neighbours. OnInitialize takes the current choices from the avatar manager and
 * subscribes to the two neighbour model events. NeighborHudButtonExt then draws the state. After
 * that, timer updates, clicks and model events are forwarded to the extension.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button for neighbours: the visit's time left, the cooldown before new choices, or the
    /// ad that brings them now.
    /// </summary>
    public class NeighborHudButton : MonoBehaviour
    {
        public UIButton button;
        public UIAnchor anchorAlert;
        public GameObject timerTextPanel;
        public TMP_Text activeTimerText;
        public TMP_Text inactiveTimerText;
        public GameObject adsPanel;
        public UIAdsInfo adsInfo;
        public TMP_Text adsTimerText;
        /// <summary>
        /// The neighbours on offer; null or empty when there are none.
        /// </summary>
        public Neighbor[] Neighbors;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Keeps a reference to the manager's array, not a copy.
            Neighbors = game.avatarManager.neighborChoices;
            // Removing before adding keeps a repeated OnInitialize from subscribing twice.
            // Removing a handler that is not subscribed does nothing.
            game.ModelEventNeighborUpdated -= OnModelEventNeighborUpdated;
            game.ModelEventNeighborUpdated += OnModelEventNeighborUpdated;
            game.ModelEventNeighborsChoiceUpdated -= OnModelEventNeighborsChoiceUpdated;
            game.ModelEventNeighborsChoiceUpdated += OnModelEventNeighborsChoiceUpdated;
            // Runs after the subscriptions, so an event raised during setup still reaches the
            // handlers.
            NeighborHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => NeighborHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        public void OnButtonClick() => NeighborHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventNeighborUpdated(ModelEventNeighborUpdatedData eventData) => NeighborHudButtonExt.OnModelEventNeighborUpdated(game, gameView, this, eventData);
        public void OnModelEventNeighborsChoiceUpdated(ModelEventNeighborsChoiceUpdatedData eventData) => NeighborHudButtonExt.OnModelEventNeighborsChoiceUpdated(game, gameView, this, eventData);
    }
}
