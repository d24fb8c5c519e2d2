/*
 * Keeps the neighbor HUD button in step with the avatar manager's invitation state and opens the
 * matching overlay when tapped. OnInitialize picks one display state in priority order: an invited
 * neighbor, a waiting one, offered choices on hand, a running invite cooldown, or none, which
 * hides the button. The four-times-per-second tick and both neighbor model events rerun that same
 * selection, and UpdateTimer then fills whichever timer text the chosen state left active. Choices
 * reach the button only through the choices-updated event, which stores them for the select view.
 */
using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class NeighborHudButtonExt
    {
        /// <summary>
        /// Order matters: an invited neighbor beats a waiting one, which beats offered choices,
        /// which beat the cooldown, so a later branch never overrides an earlier state. The choices
        /// branch shows the alert and hides the timer panel, leaving the timer texts and ads panel
        /// as they were.
        /// </summary>
        public static void OnInitialize(GardenGame game, GardenGameView gameView, NeighborHudButton hudButton)
        {
            var avatarManager = game.avatarManager;
            
            if (avatarManager.invNeighbor != null)
            {
                hudButton.button.gameObject.SetActive(true);
                hudButton.anchorAlert.RemoveChild();
                
                hudButton.timerTextPanel.SetActive(true);
                hudButton.activeTimerText.gameObject.SetActive(true);
                hudButton.inactiveTimerText.gameObject.SetActive(false);
                
                hudButton.adsPanel.SetActive(false);
            }
            else if (avatarManager.waitingNeighbor != null)
            {
                hudButton.button.gameObject.SetActive(true);
                hudButton.anchorAlert.AddChild();
                
                hudButton.timerTextPanel.SetActive(true);
                hudButton.activeTimerText.gameObject.SetActive(false);
                hudButton.inactiveTimerText.gameObject.SetActive(false);
                
                hudButton.adsPanel.SetActive(true);
                hudButton.adsInfo.Initialize(game, gameView);
            }
            else if (hudButton.Neighbors != null && hudButton.Neighbors.Length > 0)
            {
                hudButton.button.gameObject.SetActive(true);
                hudButton.anchorAlert.AddChild();
                
                hudButton.timerTextPanel.SetActive(false);
            }
            else if (avatarManager.neighborInvCD > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
            {
                hudButton.button.gameObject.SetActive(true);
                hudButton.anchorAlert.RemoveChild();
                
                hudButton.timerTextPanel.SetActive(true);
                hudButton.activeTimerText.gameObject.SetActive(false);
                hudButton.inactiveTimerText.gameObject.SetActive(true);
                
                hudButton.adsPanel.SetActive(false);
            }
            else
            {
                hudButton.button.gameObject.SetActive(false);
                hudButton.anchorAlert.RemoveChild();
            }
            
            UpdateTimer(game, gameView, hudButton);
        }
        
        /// <summary>
        /// Rebuilds the whole state on every tick, so the countdowns advance and the clock-based
        /// cooldown check is re-evaluated without waiting for an event.
        /// </summary>
        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, NeighborHudButton hudButton)
        {
            OnInitialize(game, gameView, hudButton);
        }
        
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, NeighborHudButton hudButton)
        {
            var avatarManager = game.avatarManager;

            // An invited neighbor takes precedence over a waiting one when both are set. Otherwise
            // the select view receives the stored choices, which may be null.
            if (avatarManager.invNeighbor != null || avatarManager.waitingNeighbor != null)
            {
                OpenNeighborInfoView(game, gameView, avatarManager.invNeighbor ?? avatarManager.waitingNeighbor);
            }
            else
            {
                var assetPrefab = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/neighbor/prefabs", "NeighborSelectView");
                var subView = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var view = subView.Create<NeighborSelectView>(assetPrefab);
                
                view.Initialize(game, gameView, hudButton.Neighbors, true);
                subView.Open(view);
            }
        }
        
        public static void OnModelEventNeighborUpdated(GardenGame game, GardenGameView gameView, NeighborHudButton hudButton, ModelEventNeighborUpdatedData eventData)
        {
            OnInitialize(game, gameView, hudButton);
        }

        public static void OnModelEventNeighborsChoiceUpdated(GardenGame game, GardenGameView gameView, NeighborHudButton hudButton, ModelEventNeighborsChoiceUpdatedData eventData)
        {
            // A null choices container leaves Neighbors null, which OnInitialize treats the same
            // as an empty list.
            hudButton.Neighbors = eventData.newNeighborChoices?.choices;
            OnInitialize(game, gameView, hudButton);
        }

        /// <summary>
        /// The first active text decides which countdown is written, so OnInitialize has to set the
        /// active flags first. Example: a cooldown 90 seconds ahead of the server clock shows a
        /// 90-second span in hours and minutes, and a past timestamp gives a negative difference
        /// that Mathf.Max clamps to 0.
        /// </summary>
        private static void UpdateTimer(BaseGame game, BaseGameView gameView, NeighborHudButton hudButton)
        {
            var avatarManager = game.avatarManager;
            
            if (hudButton.activeTimerText.gameObject.activeSelf)
            {
                var invLeftTimeSpan = TimeSpan.FromSeconds(avatarManager.invNeighborUntil.GetSecLeft());
                hudButton.activeTimerText.SetText(invLeftTimeSpan.GetTimeSpanString(TimeUtil.TimeSpanFormat.HM), true);
            }
            else if (hudButton.inactiveTimerText.gameObject.activeSelf)
            {
                var curTimestamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                var dtNextAvailableInviteSec = avatarManager.neighborInvCD - curTimestamp;

                var waitTimeSpan = TimeSpan.FromSeconds(Mathf.Max(0f, dtNextAvailableInviteSec));
                hudButton.inactiveTimerText.SetText(waitTimeSpan.GetTimeSpanString(TimeUtil.TimeSpanFormat.HM), true);
            }
            else if (hudButton.adsPanel.activeSelf)
            {
                var waitingLeftTimeSpan = TimeSpan.FromSeconds(avatarManager.invNeighborWaitUntil.GetSecLeft());
                hudButton.adsTimerText.SetText(waitingLeftTimeSpan.GetTimeSpanString(TimeUtil.TimeSpanFormat.HM), true);
            }
        }
        
        /// <summary>
        /// The view variant follows the outfit gear config. The view is initialized with the
        /// neighbor, opened on the overlay and returned so the caller can keep working with it.
        /// </summary>
        public static NeighborInfoView OpenNeighborInfoView(GardenGame game, GardenGameView gameView, Neighbor neighbor)
        {
            SkyAssetPrefab assetPrefab = null;
            if (ConfigUtilExt.IsGear_Outfit())
            {
                assetPrefab = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/neighbor/prefabs", "NeighborInfoView_Outfit");
            }
            else
            {
                assetPrefab = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/neighbor/prefabs", "NeighborInfoView");
            }

            var subView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var view = subView.Create<NeighborInfoView>(assetPrefab);
            
            view.Initialize(game, gameView, neighbor);
            subView.Open(view);
            return view;
        }
    }
}
