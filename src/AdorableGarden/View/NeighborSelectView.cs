/*
 * An overlay for choosing a neighbour couple or rerolling the offer. Initialize subscribes to the
 * neighbour and choice model events and hands the neighbours and the delay flag to
 * NeighborSelectViewExt. OnClose only unsubscribes. Timer updates, reroll clicks and both model
 * events are forwarded to the extension.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Picks a neighbour couple to invite, or rerolls the choice for an ad; while on cooldown it
    /// shows the time left.
    /// </summary>
    public partial class NeighborSelectView : UIOverlay
    {
        /// <summary>
        /// The list inside the overlay; the extension decides how it is filled.
        /// </summary>
        public NeighborScroller scroller;
        public GameObject selectionPanel;
        public GameObject cooldownPanel;
        public TMP_Text cdTimerText;
        public UIButton rerollButton;
        public UIAdsInfo adsInfo;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, Neighbor[] neighbors, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            // Both events use remove-then-add, so reopening the overlay never subscribes twice.
            game.ModelEventNeighborsChoiceUpdated -= OnModelEventNeighborsChoiceUpdated;
            game.ModelEventNeighborsChoiceUpdated += OnModelEventNeighborsChoiceUpdated;
            game.ModelEventNeighborUpdated -= OnModelEventNeighborUpdated;
            game.ModelEventNeighborUpdated += OnModelEventNeighborUpdated;
            // The neighbours and the delay flag are passed through untouched.
            NeighborSelectViewExt.Initialize(game, gameView, this, neighbors, isDelayLoad);
        }

        public override void OnClose()
        {
            // Both handlers are removed, so a closed overlay gets no further model updates.
            game.ModelEventNeighborsChoiceUpdated -= OnModelEventNeighborsChoiceUpdated;
            game.ModelEventNeighborUpdated -= OnModelEventNeighborUpdated;
        }

        public void OnUpdateFourFPS() => NeighborSelectViewExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// The reroll request goes to the extension with the stored garden context.
        /// </summary>
        public void OnRerollButtonClick() => NeighborSelectViewExt.OnRerollButtonClick(game, gameView, this);
        public void OnModelEventNeighborsChoiceUpdated(ModelEventNeighborsChoiceUpdatedData eventData) => NeighborSelectViewExt.OnModelEventNeighborsChoiceUpdated(game, gameView, this, eventData);
        public void OnModelEventNeighborUpdated(ModelEventNeighborUpdatedData eventData) => NeighborSelectViewExt.OnModelEventNeighborUpdated(game, gameView, this, eventData);
    }
}
