/*
 * A HUD button that stores the game and view and lets StaffManageButtonViewController set it up
 * and handle its clicks and its OnUpdateFourFPS tick. It opens the staff list overlay from its
 * prefab.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD button to the staff list, locked until the stars it needs.
    /// </summary>
    public partial class StaffManageButtonView : MonoBehaviour
    {
        public SkyAssetPrefab staffManageViewPrefab;
        public GameObject lockedIcon;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            StaffManageButtonViewController.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Opens the staff list.
        /// </summary>
        public void OpenStaffManageView()
        {
            // The shared overlay controller makes the overlay from the prefab. It is given this
            // button's game and view before Open, so it has them when it opens.
            StaffManageView manageView = UIOverlayController.instance.CreateOverlay<StaffManageView>(staffManageViewPrefab);
            manageView.Initialize(Game, GameView);
            manageView.Open();
        }

        /// <summary>
        /// Passes GameView before Game, the reverse of the other forwards.
        /// </summary>
        public void OnUpdateFourFPS() => StaffManageButtonViewController.OnUpdateFourFPS(GameView, Game, this);
        public void OnButtonClick() => StaffManageButtonViewController.OnButtonClick(Game, GameView, this);
    }
}
