/*
 * An overlay for one neighbour couple. Initialize subscribes to neighbour updates and lets
 * NeighborInfoViewExt build the dressing room view and the buttons or the timer. OnClose
 * unsubscribes before the extension's close. Timer updates, invite and extend clicks, and avatar
 * lookups go through the extension.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A neighbour couple in the dressing room, with the invite buttons, or the visit's time left
    /// and the button to extend it.
    /// </summary>
    public partial class NeighborInfoView : UIOverlay
    {
        public UIAnchor anchorDressingRoom;
        public GameObject buttonsPanel;
        public UIButton buttonFree;
        public UICostButton buttonCost;
        public UICostButton buttonAds;
        public UICostButton buttonExtend;
        public GameObject timerPanel;
        public TMP_Text activeTimerText;
        public Neighbor Neighbor;
        /// <summary>
        /// Set by whoever opens the overlay.
        /// </summary>
        public Action onInviteRequested;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, Neighbor neighbor)
        {
            this.game = game;
            this.gameView = gameView;
            Neighbor = neighbor;
            // Remove then add, so opening the overlay again leaves only one subscription.
            game.ModelEventNeighborUpdated -= OnModelEventNeighborUpdated;
            game.ModelEventNeighborUpdated += OnModelEventNeighborUpdated;
            NeighborInfoViewExt.Initialize(game, gameView, this, neighbor);
        }

        public override void OnClose()
        {
            // Unsubscribing comes first, so a closed overlay stops receiving neighbour updates.
            game.ModelEventNeighborUpdated -= OnModelEventNeighborUpdated;
            NeighborInfoViewExt.OnClose(game, gameView, this);
        }

        public void OnUpdateFourFPS() => NeighborInfoViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnInviteButtonClick() => NeighborInfoViewExt.OnInviteButtonClick(game, gameView, this);
        public void OnExtendButtonClick() => NeighborInfoViewExt.OnExtendButtonClick(game, gameView, this);
        public void OnModelEventNeighborUpdated(ModelEventNeighborUpdatedData eventData) => NeighborInfoViewExt.OnModelEventNeighborUpdated(game, gameView, this, eventData);
        /// <summary>
        /// Returns whatever the extension finds for the given index; this class does not check the
        /// range.
        /// </summary>
        public Avatar GetAvatarByIndex(int avatarIndex) => NeighborInfoViewExt.GetAvatarByIndex(game, gameView, this, avatarIndex);
    }
}
