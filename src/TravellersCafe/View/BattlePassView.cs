/*
 * The battle pass panel holds the tier list, the season timer, the purchase button and the
 * pass-point counter. It stores the game and game view, routes the scroller's tier requests into
 * its own handlers and forwards everything else to BattlePassViewController. The shown points are
 * eased toward TargetBattlePassPoints each frame through OnUpdate, which the owning overlay calls.
 * The loot-receive handlers follow points flying into pointReceiver from start through each gain
 * to the end.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The tier list of the battle pass, its timer and purchase button; the shown points count up
    /// smoothly to the target points.
    /// </summary>
    public partial class BattlePassView : MonoBehaviour
    {
        public BattlePassScroller scroller;
        public LootGainReceiver pointReceiver;
        public UITimer battlePassTimer;
        public GameObject battlePassPurchasedPanel;
        public UIButton battlePassPurchaseButton;
        /// <summary>
        /// Time in seconds for the shown points to ease toward the target; 0.3 by default.
        /// </summary>
        public float pointUpdateSmoothTime = 0.3f;

        /// <summary>
        /// The SmoothDamp velocity of the shown points.
        /// </summary>
        public float CurPointUpdateSpeed;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        /// <summary>
        /// The points the counter moves toward; DisplayBattlePassPoints is the value shown now.
        /// </summary>
        public int TargetBattlePassPoints { get; set; }
        public int DisplayBattlePassPoints { get; set; }
        /// <summary>
        /// True while the shown points are still easing toward the target.
        /// </summary>
        public bool IsUpdatingBattlePassPointDisplay { get; set; }

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            // The scroller's actions are wired before OnInitialize, so tier requests from cells
            // made during setup already reach this view.
            scroller.onUnlockTierRequested = OnUnlockTierRequested;
            // Free and premium claims share one handler and differ only by the isPremium flag.
            scroller.onFreeRewardClaimRequested = tierIndex => OnRewardClaimRequested(tierIndex, false);
            scroller.onPremRewardClaimRequested = tierIndex => OnRewardClaimRequested(tierIndex, true);
            OnInitialize();
        }

        public void Unload() => OnUnload();

        public void OnInitialize() => BattlePassViewController.OnInitialize(Game, GameView, this);
        public void OnUnload() => BattlePassViewController.OnUnload(Game, GameView, this);
        /// <summary>
        /// Takes the overlay as well, so the controller can check that screen, for example whether
        /// it is in focus.
        /// </summary>
        public void OnUpdate(BattlePassOverlay overlay, float deltaTime) => BattlePassViewController.OnUpdate(Game, GameView, overlay, this, deltaTime);
        public void OnUpdateFourFPS(float deltaTime) => BattlePassViewController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public void OnBattlePassPurchaseButtonClick() => BattlePassViewController.OnBattlePassPurchaseButtonClick(Game, GameView, this);
        public void OnUnlockTierRequested(int tierIndex) => BattlePassViewController.OnUnlockTierRequested(Game, GameView, this, tierIndex);
        public void OnRewardClaimRequested(int tierIndex, bool isPremium) => BattlePassViewController.OnRewardClaimRequested(Game, GameView, this, tierIndex, isPremium);
        public void OnLootReceiveStart() => BattlePassViewController.OnLootReceiveStart(Game, GameView, this);
        public void OnLootReceived(int gainCount) => BattlePassViewController.OnLootReceived(Game, GameView, this, gainCount);
        /// <summary>
        /// The end count may be null; the controller receives it unchanged.
        /// </summary>
        public void OnLootReceiveEnd(long? endCount) => BattlePassViewController.OnLootReceiveEnd(Game, GameView, this, endCount);
        public void OnModelEventGeneralStorePurchaseDone(ModelEventGeneralStorePurchaseDoneData eventData) => BattlePassViewController.OnModelEventGeneralStorePurchaseDone(Game, GameView, this, eventData);
        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassViewController.OnModelEventBattlePassTierRewardsClaimed(Game, GameView, this, eventData);
        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassViewController.OnModelEventBattlePassPointsUpdated(Game, GameView, this, eventData);
    }
}
