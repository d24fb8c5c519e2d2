using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public partial class BarnItemMenuCellView : EnhancedScrollerCellView
    {
        public UIAnchor anchorAlert;
        public BarnItemInfo itemInfo;
        public Action<string> onBarnItemClicked;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string itemId, bool isUnlocked)
        {
            Game = game;
            GameView = gameView;
            BarnItemMenuCellViewController.OnInitialize(game, gameView, this, itemId, isUnlocked);
        }

        public void SetIsSelected(string itemId, bool isSelected) => BarnItemMenuCellViewController.SetIsSelected(Game, GameView, this, itemId, isSelected);
        public void OnButtonClick(string itemId) => BarnItemMenuCellViewController.OnButtonClick(Game, GameView, this, itemId);
    }
}
