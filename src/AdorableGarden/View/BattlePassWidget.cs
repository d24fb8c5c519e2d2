/*
 * Drives the tier list of the pass. Initialize wires the scroller's three request callbacks and
 * the point receiver's two UnityEvents back to this widget. Unload removes the receiver listeners,
 * but the scroller callbacks stay assigned. Every entry point forwards to BattlePassWidgetExt with
 * the stored game and view. Only OnUpdate also carries the owning BattlePassView, which is passed
 * on each call and not stored.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The tier list of the battle pass: premium status, season timer, tier claims and unlocks,
    /// and the points counting up to the target as they arrive (BattlePassWidgetExt).
    /// </summary>
    public class BattlePassWidget : MonoBehaviour
    {
        public BattlePassScroller scroller;
        public UIButton battlePassPurchaseButton;
        public GameObject battlePassPurchasedPanel;
        public TMP_Text purchasedPassText;
        public UITimer battlePassTimer;
        public LootFlyUpReceiver pointReceiver;
        /// <summary>
        /// How long, in seconds, the shown points take to catch up with the target (SmoothDamp).
        /// </summary>
        public float pointUpdateSmoothTime;
        public string BattlePassId;
        public int TargetBattlePassPoints;
        public int DisplayBattlePassPoints;
        public float CurPointUpdateSpeed;
        public bool IsUpdatingBattlePassPointDisplay;
        public bool IsUpdatePurchaseStatus;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Shows the pass battlePassId; the cells' claim and unlock requests and the point
        /// receiver's arrivals come back to this widget.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, string battlePassId)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassId = battlePassId;
            // The two lambdas tell the tracks apart for the same tier index. A free-track request
            // reaches OnRewardClaimRequested with isPremium false, and a premium request with
            // true.
            scroller.onFreeRewardClaimRequested = tierIndex => OnRewardClaimRequested(tierIndex, false);
            scroller.onPremRewardClaimRequested = tierIndex => OnRewardClaimRequested(tierIndex, true);
            // These are plain assignments, so calling Initialize again replaces the scroller
            // callbacks instead of stacking them.
            scroller.onUnlockTierRequested = OnUnlockTierRequested;
            // UnityEvent.AddListener accepts duplicates, so Initialize and Unload must alternate.
            // A second Initialize without Unload would run each handler twice per loot event.
            pointReceiver.onLootSendStart.AddListener(OnLootSendStart);
            pointReceiver.onLootReceived.AddListener(OnLootReceived);
            BattlePassWidgetExt.OnInitialize(game, gameView, this);
        }

        public void Unload()
        {
            // RemoveListener matches by target and method, so these lines undo exactly the two
            // listeners added in Initialize.
            pointReceiver.onLootSendStart.RemoveListener(OnLootSendStart);
            pointReceiver.onLootReceived.RemoveListener(OnLootReceived);
            BattlePassWidgetExt.OnUnload(game, gameView, this);
        }

        /// <summary>
        /// Unlike the other forwarders, this one needs the owning overlay, and it takes the overlay
        /// as an argument instead of from a field.
        /// </summary>
        public void OnUpdate(BattlePassView overlay, float deltaTime) => BattlePassWidgetExt.OnUpdate(game, gameView, overlay, this, deltaTime);

        public void OnUpdateFourFPS() => BattlePassWidgetExt.OnUpdateFourFPS(game, gameView, this);

        public void OnBattlePassPurchaseButtonClick() => BattlePassWidgetExt.OnBattlePassPurchaseButtonClick(game, gameView, this);

        public void OnUnlockTierRequested(int tierIndex) => BattlePassWidgetExt.OnUnlockTierRequested(game, gameView, this, tierIndex);

        public void OnRewardClaimRequested(int tierIndex, bool isPremium) => BattlePassWidgetExt.OnRewardClaimRequested(game, gameView, this, tierIndex, isPremium);

        public void OnLootSendStart() => BattlePassWidgetExt.OnLootSendStart(game, gameView, this);

        public void OnLootReceived() => BattlePassWidgetExt.OnLootReceived(game, gameView, this);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => BattlePassWidgetExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);

        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassWidgetExt.OnModelEventBattlePassTierRewardsClaimed(game, gameView, this, eventData);

        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassWidgetExt.OnModelEventBattlePassPointsUpdated(game, gameView, this, eventData);
    }
}
