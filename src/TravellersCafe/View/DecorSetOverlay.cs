/*
 * Browses decor sets by room. roomTabBar, roomTemplateIds and lockIcons are the room tab parts.
 * Initialize stores the game and view and gives the room to open, and optionally a set, to
 * DecorSetOverlayController. Tab changes go to the same controller, and CurTabIndex is settable
 * state kept on the overlay.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The decor sets: one tab a room, its set's view and the reward for completing it.
    /// </summary>
    public partial class DecorSetOverlay : UIOverlay
    {
        public UIAnchor anchorCompleteReward;
        public UIAnchor anchorDecorSetView;
        public GameObject[] lockIcons;
        public UITabBar roomTabBar;
        public string[] roomTemplateIds;

        public int CurTabIndex { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// selectedDecorSetId defaults to null when the caller picks only a room.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, string selectedRoomId, string selectedDecorSetId = null)
        {
            Game = game;
            GameView = gameView;
            DecorSetOverlayController.OnInitialize(game, gameView, this, selectedRoomId, selectedDecorSetId);
        }

        public void OnTabChanged(int tabIndex, bool isOn) => DecorSetOverlayController.OnTabChanged(Game, GameView, this, tabIndex, isOn);
    }
}
