/*
 * Part of the HUD sub view that holds its buttons and the game and view it is bound to. Initialize
 * stores both and runs the controller's setup. After that, Update forwards every frame and also
 * runs a slower update four times a second, while the model event handlers pass their event data
 * to the same controller. Display and Hide forward only the view.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Joins HeadsUpDisplayViewController to the HUD: its buttons, and the calls that forward to the controller.
    /// </summary>
    public partial class HeadsUpDisplaySubView
    {
        public PromoteButtonView promoteButton;
        public UpgradeButtonView upgradeButton;
        public StaffManageButtonView staffManageButton;
        public GuestManageButtonView guestManageButton;
        public GuidedTaskButtonView guidedTaskButton;
        public BattlePassButtonView battlePassButton;
        public StoreButtonView storeButton;

        CoreGame game;
        CoreGameView gameView;
        /// <summary>
        /// A countdown in seconds. It starts at 0, so the first Update after Initialize runs the
        /// slow update at once.
        /// </summary>
        float fourFPSTimer;

        public void Initialize(CoreGameView gameView, CoreGame game)
        {
            this.gameView = gameView;
            this.game = game;
            HeadsUpDisplayViewController.OnInitialize(gameView, game, this);
        }

        public void Display() => HeadsUpDisplayViewController.Display(this);

        public void Hide() => HeadsUpDisplayViewController.Hide(this);

        void Update()
        {
            // Unity calls Update before Initialize too. Until a game is set, the controller is not
            // called.
            if (game == null)
            {
                return;
            }
            HeadsUpDisplayViewController.OnUpdate(gameView, game, this, Time.deltaTime);
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                // The timer is reset to 0.25 rather than having 0.25 added to it, so a long frame
                // triggers one slow update, not a burst. For example, a 0.4 s frame from 0.1
                // reaches -0.3, runs one call, and the timer goes back to 0.25.
                fourFPSTimer = 0.25f;
                HeadsUpDisplayViewController.OnUpdateFourFPS(gameView, game, this);
            }
        }

        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) =>
            HeadsUpDisplayViewController.OnModelEventResourceUpdated(gameView, game, this, eventData);

        public void OnModelEventDecorShardUpdated(ModelEventDecorShardUpdatedData eventData) =>
            HeadsUpDisplayViewController.OnModelEventDecorShardUpdated(gameView, game, this, eventData);

        public void OnModelEventDecorUnlocked(ModelEventDecorUnlockedData eventData) =>
            HeadsUpDisplayViewController.OnModelEventDecorUnlocked(gameView, game, this, eventData);
    }
}
