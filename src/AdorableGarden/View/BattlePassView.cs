/*
 * Runs the battle pass overlay. Initialize stores the game, the view and the pass id. OnOpen
 * subscribes six model events, and OnClose removes the same six before unloading. Once the game is
 * set, Update ticks the screen every frame and about four times a second. Every handler forwards
 * to BattlePassViewExt with the stored game and view. Initialize must come before OnOpen, which
 * dereferences game and would throw on null.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The battle pass screen: the task widget (questView) and the tier widget, to which
    /// BattlePassViewExt routes the model's events.
    /// </summary>
    public partial class BattlePassView : UIOverlay
    {
        public BattlePassTaskWidget questView;
        public BattlePassWidget battlePassWidget;
        public string BattlePassId;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string battlePassId)
        {
            this.game = game;
            this.gameView = gameView;
            // BattlePassId is set on the view before BattlePassViewExt.Initialize runs, so it can
            // be read there as well as from the argument.
            BattlePassId = battlePassId;
            BattlePassViewExt.Initialize(game, gameView, this, battlePassId);
        }

        /// <summary>
        /// Counts down to the next quarter-second tick. It starts at 0, so the first Update after
        /// Initialize runs OnUpdateFourFPS at once.
        /// </summary>
        float fourFPSTimer;

        /// <summary>
        /// Once set up, the screen updates every frame and four times a second.
        /// </summary>
        void Update()
        {
            // Unity can call Update before Initialize. Until game is set, nothing is forwarded and
            // the timer does not move.
            if (game == null)
                return;
            OnUpdate(Time.deltaTime);
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                // The timer is reset to 0.25 instead of having 0.25 added, so a long frame gives
                // only one tick and any overshoot is dropped. At 60 fps (deltaTime about 0.0167)
                // that is one call every 15 frames. A 0.6 s stall gives one call, not two.
                fourFPSTimer = 0.25f;
                OnUpdateFourFPS();
            }
        }

        /// <summary>
        /// While open, the screen follows the pass's tasks, purchase, claims and points.
        /// </summary>
        public override void OnOpen()
        {
            // Each += must be matched by the -= in OnClose. Opening twice without closing would
            // call each handler twice per event.
            game.ModelEventBattlePassTaskAdded += OnModelEventBattlePassTaskAdded;
            game.ModelEventBattlePassTaskProgressed += OnModelEventBattlePassTaskProgressed;
            game.ModelEventBattlePassTaskCompleted += OnModelEventBattlePassTaskCompleted;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            game.ModelEventBattlePassTierRewardsClaimed += OnModelEventBattlePassTierRewardsClaimed;
            game.ModelEventBattlePassPointsUpdated += OnModelEventBattlePassPointsUpdated;
        }

        /// <summary>
        /// Once closed it no longer follows them, and releases what it filled.
        /// </summary>
        public override void OnClose()
        {
            // Removing a method-group handler works because delegates with the same target and
            // method compare equal, so these lines undo the subscriptions made in OnOpen.
            game.ModelEventBattlePassTaskAdded -= OnModelEventBattlePassTaskAdded;
            game.ModelEventBattlePassTaskProgressed -= OnModelEventBattlePassTaskProgressed;
            game.ModelEventBattlePassTaskCompleted -= OnModelEventBattlePassTaskCompleted;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            game.ModelEventBattlePassTierRewardsClaimed -= OnModelEventBattlePassTierRewardsClaimed;
            game.ModelEventBattlePassPointsUpdated -= OnModelEventBattlePassPointsUpdated;
            // Unloading comes after unsubscribing, so no model event can reach the view once what
            // it filled is released.
            OnUnload();
        }

        public void OnUpdate(float deltaTime) => BattlePassViewExt.OnUpdate(game, gameView, this, deltaTime);

        public void OnUpdateFourFPS() => BattlePassViewExt.OnUpdateFourFPS(game, gameView, this);

        public void OnUnload() => BattlePassViewExt.OnUnload(game, gameView, this);

        public void OnModelEventBattlePassTaskAdded(ModelEventBattlePassTaskAddedData eventData) => BattlePassViewExt.OnModelEventBattlePassTaskAdded(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskProgressed(ModelEventBattlePassTaskProgressedData eventData) => BattlePassViewExt.OnModelEventBattlePassTaskProgressed(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskCompleted(ModelEventBattlePassTaskCompletedData eventData) => BattlePassViewExt.OnModelEventBattlePassTaskCompleted(game, gameView, this, eventData);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => BattlePassViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);

        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassViewExt.OnModelEventBattlePassTierRewardsClaimed(game, gameView, this, eventData);

        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassViewExt.OnModelEventBattlePassPointsUpdated(game, gameView, this, eventData);
    }
}
