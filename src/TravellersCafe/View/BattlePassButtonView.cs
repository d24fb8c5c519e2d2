/*
 * The HUD button of the battle pass stores the game and game view and forwards initialization, a
 * four-per-second tick, clicks and three model events to BattlePassButtonViewController. The
 * controller switches between the expired, no-claim and has-claim panels and drives the season
 * timer. It also records the season it last set up in BattlePassId, so a change of season can be
 * noticed. The class does not subscribe to the model events itself; its owner must call these
 * handlers.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD button of the battle pass: its season timer and the claim/no-claim/expired panels.
    /// </summary>
    public class BattlePassButtonView : MonoBehaviour
    {
        public UITimer uiTimer;
        public GameObject expiredPanel;
        public GameObject noClaimPanel;
        public GameObject hasClaimPanel;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        /// <summary>
        /// The season the button was last set up for.
        /// </summary>
        public string BattlePassId { get; set; }

        /// <summary>
        /// The parameter order here is the game view first, then the game, unlike the other views.
        /// </summary>
        public void Initialize(CoreGameView gameView, CoreGame game)
        {
            Game = game;
            GameView = gameView;
            OnInitialize();
        }

        /// <summary>
        /// Public so the button can be set up again for a new season without storing the references
        /// again.
        /// </summary>
        public void OnInitialize() => BattlePassButtonViewController.OnInitialize(Game, GameView, this);
        /// <summary>
        /// Meant to be called about four times a second by the owner; the class has no Update of
        /// its own.
        /// </summary>
        public void OnUpdateFourFPS() => BattlePassButtonViewController.OnUpdateFourFPS(Game, GameView, this);
        public void OnButtonClick() => BattlePassButtonViewController.OnButtonClick(Game, GameView, this);
        public void OnModelEventGeneralStorePurchaseDone(ModelEventGeneralStorePurchaseDoneData eventData) => BattlePassButtonViewController.OnModelEventGeneralStorePurchaseDone(Game, GameView, this, eventData);
        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassButtonViewController.OnModelEventBattlePassTierRewardsClaimed(Game, GameView, this, eventData);
        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassButtonViewController.OnModelEventBattlePassPointsUpdated(Game, GameView, this, eventData);
    }
}
