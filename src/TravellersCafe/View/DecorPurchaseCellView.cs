/*
 * One decor cell in a slot's purchase list. Initialize stores the game and view, then OnInitialize
 * gives the slot and decor data to DecorPurchaseCellViewController. The panel arrays are grouped
 * by purchase state (purchased and in use, purchased but not in use, not purchased), with a lock
 * panel and an upgradeable panel beside them.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One decor of a slot's list: its info, locked/upgradeable panels and the panels of its purchase state.
    /// </summary>
    public partial class DecorPurchaseCellView : MonoBehaviour
    {
        public UIButton button;
        public DecorInfo decorInfo;
        public CanvasGroup lockCanvasGroup;
        public GameObject lockPanel;
        public GameObject upgradeablePanel;
        public GameObject[] purchasedInUsePanels;
        public GameObject[] purchasedNotInUsePanels;
        public GameObject[] notPurchasedPanels;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, DecorSlot decorSlot, DecorData decorData)
        {
            Game = game;
            GameView = gameView;
            OnInitialize(decorSlot, decorData);
        }

        /// <summary>
        /// Public and callable again on a reused cell, but it relies on the Game and GameView set
        /// by an earlier Initialize.
        /// </summary>
        public void OnInitialize(DecorSlot decorSlot, DecorData decorData) => DecorPurchaseCellViewController.OnInitialize(Game, GameView, this, decorSlot, decorData);
    }
}
