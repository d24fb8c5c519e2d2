/*
 * Drives the neighbor selection overlay, which either lists offered neighbors or shows an invite
 * cooldown. Initialize picks the panel: with choices it enables reroll and fills the scroller,
 * during a running cooldown it shows the countdown, and otherwise it shows an empty selection with
 * reroll disabled. Picking a neighbor and rerolling are sent out as view events. New choices from
 * the model rebuild the panels, and any neighbor update closes the view.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class NeighborSelectViewExt
    {
        /// <summary>
        /// isDelayLoad is passed through to the scroller, and refreshes driven by the model pass
        /// false. The click handler is reset before subscribing, so repeated Initialize calls
        /// forward each click once.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, NeighborSelectView selectView, Neighbor[] neighbors, bool isDelayLoad)
        {
            if (neighbors != null && neighbors.Length > 0)
            {
                selectView.selectionPanel.SetActive(true);
                selectView.cooldownPanel.SetActive(false);
                selectView.rerollButton.buttonState = ButtonState.INTERACTABLE;
                
                selectView.adsInfo.Initialize(game, gameView);
                
                selectView.scroller.Initialize(game, gameView, neighbors, isDelayLoad);
                selectView.scroller.onNeighborClick = null;
                selectView.scroller.onNeighborClick += (long neighborId) =>
                {
                    OnNeighborClick(game, gameView, neighborId);
                };
            }
            else if (game.avatarManager.neighborInvCD > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
            {
                selectView.selectionPanel.SetActive(false);
                selectView.cooldownPanel.SetActive(true);
                UpdateTimer(game, gameView, selectView);
            }
            else
            {
                selectView.selectionPanel.SetActive(true);
                selectView.cooldownPanel.SetActive(false);
                selectView.rerollButton.buttonState = ButtonState.DISABLE;
            }
        }
        
        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, NeighborSelectView selectView)
        {
            UpdateTimer(game, gameView, selectView);
        }
        
        public static void OnRerollButtonClick(GardenGame game, GardenGameView gameView, NeighborSelectView selectView)
        {
            // Reroll is disabled at once so that repeated taps send a single request. It only
            // becomes interactable again when Initialize runs with a non-empty choice list.
            selectView.rerollButton.buttonState = ButtonState.DISABLE;
            gameView.ViewEventNeighborRerollRequested?.Invoke(EventDataPool.instance.GetViewEventNeighborRerollRequestedData());
        }

        public static void OnModelEventNeighborsChoiceUpdated(GardenGame game, GardenGameView gameView, NeighborSelectView selectView, ModelEventNeighborsChoiceUpdatedData eventData)
        {
            if (selectView != null)
            {
                // A null choices container gives a null list, which falls to the cooldown branch
                // or the empty branch.
                var neighbors = eventData.newNeighborChoices?.choices;
                Initialize(game, gameView, selectView, neighbors, false);
            }
        }

        public static void OnModelEventNeighborUpdated(GardenGame game, GardenGameView gameView, NeighborSelectView selectView, ModelEventNeighborUpdatedData eventData)
        {
            selectView.RequestClose();
        }

        private static void OnNeighborClick(GardenGame game, GardenGameView gameView, long neighborId)
        {
            gameView.ViewEventNeighborInviteRequested?.Invoke(EventDataPool.instance.GetViewEventNeighborInviteRequestedData(neighborId));
        }
        
        /// <summary>
        /// Nothing is written once the cooldown has passed, so the text keeps its last value.
        /// Example: a cooldown 3700 seconds ahead gives a span of 1 hour, 1 minute and 40 seconds,
        /// shown in hours and minutes.
        /// </summary>
        private static void UpdateTimer(GardenGame game, GardenGameView gameView, NeighborSelectView selectView)
        {
            var avatarManager = game.avatarManager;
            var waitUtil = avatarManager.neighborInvCD;
            var curTimestamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            
            if (waitUtil > curTimestamp)
            {
                var waitingLeftTimeSpan = System.TimeSpan.FromSeconds(waitUtil - curTimestamp);
                selectView.cdTimerText.SetText(waitingLeftTimeSpan.GetTimeSpanString(TimeUtil.TimeSpanFormat.HM), true);
            }
        }
    }
}
