/*
 * The battle pass screen holds the quest panel and the tier list. It relays six game model events,
 * the per-frame update and a four-per-second tick to BattlePassOverlayController. Initialize
 * stores the game, runs the controller's setup and then subscribes to the events. OnClose removes
 * the subscriptions and unloads, so events stop reaching a closed screen. Update does nothing
 * until Initialize has stored a game.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The battle pass screen: the quest panel beside the tier list; ticks both while open, and both follow the game's
    /// quest, pass point, tier claim and pass purchase events.
    /// </summary>
    public partial class BattlePassOverlay : UIOverlay
    {
        /// <summary>
        /// Seconds between slow ticks: 0.25 s, that is four ticks a second.
        /// </summary>
        const float FOUR_FPS_INTERVAL = 0.25f;

        public BattlePassQuestView questView;
        public BattlePassView battlePassView;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// True only while the overlay is open and is the front overlay of the overlay sub-view, so
        /// an overlay that is open but covered counts as out of focus.
        /// </summary>
        public bool isInFocus => IsOpen && MetaManager.MetaView.GetSubView<OverlaySubView>().IsFrontOverlay(this);

        /// <summary>
        /// Seconds gathered since the last slow tick.
        /// </summary>
        float fourFpsDelta;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            // The controller is set up before the subscriptions are made, so model events raised
            // during setup are not handled here.
            OnInitialize();
            // Each handler is removed before it is added, so calling Initialize again leaves one
            // subscription per event instead of doubling the calls.
            game.ModelEventNewQuest -= OnModelEventNewQuest;
            game.ModelEventNewQuest += OnModelEventNewQuest;
            game.ModelEventQuestProgressed -= OnModelEventQuestProgressed;
            game.ModelEventQuestProgressed += OnModelEventQuestProgressed;
            game.ModelEventQuestCompleted -= OnModelEventQuestCompleted;
            game.ModelEventQuestCompleted += OnModelEventQuestCompleted;
            game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
            game.ModelEventGeneralStorePurchaseDone += OnModelEventGeneralStorePurchaseDone;
            game.ModelEventBattlePassTierRewardsClaimed -= OnModelEventBattlePassTierRewardsClaimed;
            game.ModelEventBattlePassTierRewardsClaimed += OnModelEventBattlePassTierRewardsClaimed;
            game.ModelEventBattlePassPointsUpdated -= OnModelEventBattlePassPointsUpdated;
            game.ModelEventBattlePassPointsUpdated += OnModelEventBattlePassPointsUpdated;
        }

        void Update()
        {
            // Unity may call Update before Initialize; without a game the controller would be
            // called with null.
            if (Game == null)
            {
                return;
            }
            OnUpdate(Time.deltaTime);
            fourFpsDelta += Time.deltaTime;
            // The tick receives the whole gathered time, and any excess over the interval is
            // dropped. With 0.1 s frames, the sum reaches 0.3 on the third frame, so 0.3 is passed
            // and the counter returns to zero.
            if (fourFpsDelta >= FOUR_FPS_INTERVAL)
            {
                OnUpdateFourFPS(fourFpsDelta);
                fourFpsDelta = 0f;
            }
        }

        /// <summary>
        /// A closed screen is not shown again (each open makes a new one), so it stops following the game's events.
        /// </summary>
        public override void OnClose()
        {
            // An overlay closed without being initialized has no subscriptions and nothing to
            // unload.
            if (Game != null)
            {
                Game.ModelEventNewQuest -= OnModelEventNewQuest;
                Game.ModelEventQuestProgressed -= OnModelEventQuestProgressed;
                Game.ModelEventQuestCompleted -= OnModelEventQuestCompleted;
                Game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
                Game.ModelEventBattlePassTierRewardsClaimed -= OnModelEventBattlePassTierRewardsClaimed;
                Game.ModelEventBattlePassPointsUpdated -= OnModelEventBattlePassPointsUpdated;
                OnUnload();
            }
        }

        public void OnInitialize() => BattlePassOverlayController.OnInitialize(Game, GameView, this);
        public void OnUnload() => BattlePassOverlayController.OnUnload(Game, GameView, this);
        public void OnUpdate(float deltaTime) => BattlePassOverlayController.OnUpdate(Game, GameView, this, deltaTime);
        public void OnUpdateFourFPS(float deltaTime) => BattlePassOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public void OnModelEventNewQuest(ModelEventNewQuestData eventData) => BattlePassOverlayController.OnModelEventNewQuest(Game, GameView, this, eventData);
        public void OnModelEventQuestProgressed(ModelEventQuestProgressedData eventData) => BattlePassOverlayController.OnModelEventQuestProgressed(Game, GameView, this, eventData);
        public void OnModelEventQuestCompleted(ModelEventQuestCompletedData eventData) => BattlePassOverlayController.OnModelEventQuestCompleted(Game, GameView, this, eventData);
        public void OnModelEventGeneralStorePurchaseDone(ModelEventGeneralStorePurchaseDoneData eventData) => BattlePassOverlayController.OnModelEventGeneralStorePurchaseDone(Game, GameView, this, eventData);
        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassOverlayController.OnModelEventBattlePassTierRewardsClaimed(Game, GameView, this, eventData);
        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassOverlayController.OnModelEventBattlePassPointsUpdated(Game, GameView, this, eventData);
    }
}
