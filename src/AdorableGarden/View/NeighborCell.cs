/*
 * A grid cell showing one neighbour couple. Initialize stores the garden context and the
 * neighbour, then lets NeighborCellExt fill the avatars, gear, level and buttons. The info, free,
 * cost and ads clicks forward to the extension.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One neighbour couple on offer: both avatars, their gear or bonus, and the ways to invite
    /// them (free, for a cost or for an ad).
    /// </summary>
    public partial class NeighborCell : EnhancedGridCell
    {
        /// <summary>
        /// The suffixes 0 and 1 pair each avatar anchor with its own gear slot array.
        /// </summary>
        public RenderToUITargetAnchor anchorAvatar0;
        public RenderToUITargetAnchor anchorAvatar1;
        public NeighborGearSlotView[] gearSlots0;
        public NeighborGearSlotView[] gearSlots1;
        public TMP_Text totalLvlText;
        public UIButton buttonFree;
        public UICostButton buttonCost;
        public UICostButton buttonAds;
        public Neighbor Neighbor;
        public NeighborInfoView InfoView;
        /// <summary>
        /// Set by the owner of the cell.
        /// </summary>
        public Action onClick;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, Neighbor neighbor)
        {
            this.game = game;
            this.gameView = gameView;
            // Stored before the extension runs, so the click handlers can use the same neighbour
            // later.
            Neighbor = neighbor;
            NeighborCellExt.Initialize(game, gameView, this, neighbor);
        }

        public void OnInfoButtonClick() => NeighborCellExt.OnInfoButtonClick(game, gameView, this);
        public void OnFreeButtonClick() => NeighborCellExt.OnFreeButtonClick(game, gameView, this);
        public void OnCostButtonClick() => NeighborCellExt.OnCostButtonClick(game, gameView, this);
        public void OnAdsButtonClick() => NeighborCellExt.OnAdsButtonClick(game, gameView, this);
    }
}
