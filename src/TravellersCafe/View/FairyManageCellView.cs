/*
 * One row in the fairy list. Initialize stores the game and view, rebinds the row's button to
 * report this fairy id, then lets FairyManageCellViewController set up the row. Refresh and taps
 * go to the same controller.
 */
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One fairy in the fairy list: its info, locked or unlocked look, and a tap that picks it.
    /// </summary>
    public partial class FairyManageCellView : EnhancedScrollerCellView
    {
        public UIAnchor anchorAlert;
        public FairyUnitInfo fairyInfo;
        public GameObject[] lockedPanels;
        public Action<string> onFairySelected;
        public TMP_Text unlockReqText;
        public GameObject[] unlockedPanels;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string fairyId)
        {
            Game = game;
            GameView = gameView;
            // A recycled row keeps its button, so old listeners are removed first. Otherwise one
            // tap would report every fairy the row had shown.
            button.onClick.RemoveAllListeners();
            // The lambda captures fairyId from this call, so a tap reports the fairy the row was
            // last set to.
            button.onClick.AddListener(() => OnButtonClick(fairyId));
            FairyManageCellViewController.OnInitialize(game, gameView, this, fairyId);
        }

        public void Refresh(string fairyId) => FairyManageCellViewController.Refresh(Game, GameView, this, fairyId);
        public void OnButtonClick(string fairyId) => FairyManageCellViewController.OnButtonClick(Game, GameView, this, fairyId);
    }
}
