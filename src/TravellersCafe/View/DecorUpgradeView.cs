/*
 * The upgrade list, by room. Initialize stores the game and view and gives the room to open, with
 * a recommended slot and decor, to DecorUpgradeViewController. The four-FPS update, tab changes,
 * scrolling to a slot and opening a DecorPurchaseView for a slot and decor all go to the same
 * controller with this view.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The decor upgrade list: one tab a room, each a list of its upgradeable decor slots.
    /// </summary>
    public partial class DecorUpgradeView : UIOverlay
    {
        public UIAnchor[] anchorUpgradeables;
        public GameObject[] lockIcons;
        public SkyAssetPrefab purchaseViewPrefab;
        public GameObject recommendView;
        public DecorUpgradeRoomScroller roomScroller;
        public UITabWidget roomTabBar;
        public string[] roomTemplateIds;

        /// <summary>
        /// Starts at -1, which no real tab index equals, so no tab counts as current before the
        /// first change.
        /// </summary>
        public int CurTabIndex { get; set; } = -1;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string selectedRoomId, string recommendedDecorSlotId, string recommendedDecorId)
        {
            Game = game;
            GameView = gameView;
            DecorUpgradeViewController.OnInitialize(game, gameView, this, selectedRoomId, recommendedDecorSlotId, recommendedDecorId);
        }

        /// <summary>
        /// Like every handler here, this passes the Game and GameView from Initialize, which are
        /// null until it runs.
        /// </summary>
        public void OnUpdateFourFPS() => DecorUpgradeViewController.OnUpdateFourFPS(Game, GameView, this);
        /// <summary>
        /// isDelayLoad is passed to the controller unchanged.
        /// </summary>
        public void OnTabChanged(int tabIndex, bool isOn, bool isDelayLoad) => DecorUpgradeViewController.OnTabChanged(Game, GameView, this, tabIndex, isOn, isDelayLoad);
        public DecorUpgradeCellView ScrollTo(string decorSlotId) => DecorUpgradeViewController.ScrollTo(Game, GameView, this, decorSlotId);
        public DecorPurchaseView OpenDecorPurchaseView(string decorSlotId, string selectedDecorId) => DecorUpgradeViewController.OpenDecorPurchaseView(Game, GameView, this, decorSlotId, selectedDecorId);
    }
}
