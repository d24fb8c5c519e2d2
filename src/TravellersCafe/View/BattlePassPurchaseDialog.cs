/*
 * The purchase dialog offers the battle pass and its elite version. It stores the game and game
 * view and passes setup, a four-per-second tick, the purchase buttons and the store's
 * purchase-done event to BattlePassPurchaseDialogController. Initialize sets the dialog up and
 * then subscribes to the purchase-done event, and OnClose removes that subscription and unloads.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Offers the battle pass (and its elite version): featured rewards, the prices and the
    /// purchased/not-purchased panels; the pass's purchase done closes it.
    /// </summary>
    public partial class BattlePassPurchaseDialog : UIOverlay
    {
        /// <summary>
        /// Seconds between slow ticks, about four a second.
        /// </summary>
        const float FOUR_FPS_INTERVAL = 0.25f;

        public UIButton purchaseButton;
        public UIButton elitePurchaseButton;
        public GameObject purchasedPanel;
        public GameObject elitePurchasedPanel;
        /// <summary>
        /// Paired arrays of panels shown before and after purchase; the controller switches them.
        /// </summary>
        public GameObject[] notPurchasedPanels;
        public GameObject[] purchasedPanels;
        public UIChest featuredUnit;
        public UIChest[] featuredItems;
        public UIChest[] uiEliteRewards;
        public UIChest elitePerkInfo;
        public UIChest uiCost;
        public UIChest uiEliteCost;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Time gathered since the last slow tick.
        /// </summary>
        float fourFpsDelta;

        public void Initialize(CoreGame game, CoreGameView gameView)
        {
            Game = game;
            GameView = gameView;
            OnInitialize();
            // The handler is removed before it is added, so calling Initialize again does not
            // subscribe twice.
            game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
            game.ModelEventGeneralStorePurchaseDone += OnModelEventGeneralStorePurchaseDone;
        }

        /// <summary>
        /// Unlike the battle pass screen, this dialog has only the slow tick and no per-frame
        /// controller update.
        /// </summary>
        void Update()
        {
            if (Game == null)
            {
                return;
            }
            fourFpsDelta += Time.deltaTime;
            // The gathered time, not the fixed interval, is passed on, and the counter restarts at
            // zero each time. With 0.2 s frames, 0.4 s is passed on the second frame.
            if (fourFpsDelta >= FOUR_FPS_INTERVAL)
            {
                OnUpdateFourFPS(fourFpsDelta);
                fourFpsDelta = 0f;
            }
        }

        public override void OnClose()
        {
            // Skipped when Initialize never ran, since then nothing was subscribed.
            if (Game != null)
            {
                Game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
                OnUnload();
            }
        }

        public void OnUpdateFourFPS(float deltaTime) => BattlePassPurchaseDialogController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public void OnInitialize() => BattlePassPurchaseDialogController.OnInitialize(Game, GameView, this);
        public void OnUnload() => BattlePassPurchaseDialogController.OnUnload(Game, GameView, this);
        public void OnPurchaseButtonClick() => BattlePassPurchaseDialogController.OnPurchaseButtonClick(Game, GameView, this);
        public void OnElitePurchaseButtonClick() => BattlePassPurchaseDialogController.OnElitePurchaseButtonClick(Game, GameView, this);
        public void OnModelEventGeneralStorePurchaseDone(ModelEventGeneralStorePurchaseDoneData eventData) => BattlePassPurchaseDialogController.OnModelEventGeneralStorePurchaseDone(Game, GameView, this, eventData);
    }
}
