/*
 * A scroller cell that stores the game and view and lets SkinManageCellViewController set its
 * panels, grayscale, canvas group and skin info from the given SkinData. Its button is left to the
 * owning scroller, which rebinds it each time the cell is reused.
 */
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One skin in a staff's skin list: locked, unlocked or equipped.
    /// </summary>
    public class SkinManageCellView : EnhancedScrollerCellView
    {
        public UIAnchor anchorAlertSkin;
        public UIButton button;
        public GameObject equippedPanel;
        public CanvasGroup lockedCanvasGroup;
        public UIGrayscale lockedGrayscale;
        public GameObject[] lockedPanels;
        public SkinInfo skinInfo;
        public GameObject[] unlockedPanels;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, SkinData skinData)
        {
            Game = game;
            GameView = gameView;
            SkinManageCellViewController.OnInitialize(game, gameView, this, skinData);
        }
    }
}
