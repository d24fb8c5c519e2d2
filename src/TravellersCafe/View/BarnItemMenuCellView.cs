/*
 * A scroller cell for one barn item whose behaviour lives in BarnItemMenuCellViewController.
 * Initialize stores the game, view and item id, then hands setup to the controller. Selection and
 * clicks forward the stored game and view to that controller, so they depend on Initialize having
 * run first.
 */
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One item of a barn item list: its info, an alert when there are enough of it, and a tap that picks it.
    /// </summary>
    public partial class BarnItemMenuCellView : EnhancedScrollerCellView
    {
        public UIAnchor anchorAlert;
        public BarnItemInfo itemInfo;
        public Action<string> onBarnItemClicked;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public string ItemId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string itemId, bool isUnlocked)
        {
            Game = game;
            GameView = gameView;
            ItemId = itemId;
            // The properties are set before this call, so the controller can already read them
            // from the cell.
            BarnItemMenuCellViewController.OnInitialize(game, gameView, this, itemId, isUnlocked);
        }

        public void SetIsSelected(string itemId, bool isSelected) => BarnItemMenuCellViewController.SetIsSelected(Game, GameView, this, itemId, isSelected);

        /// <summary>
        /// Uses the item id stored by Initialize.
        /// </summary>
        public void SetIsSelected(bool isSelected) => SetIsSelected(ItemId, isSelected);

        public void OnButtonClick(string itemId) => BarnItemMenuCellViewController.OnButtonClick(Game, GameView, this, itemId);

        public void OnButtonClick() => OnButtonClick(ItemId);
    }
}
