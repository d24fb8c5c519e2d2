using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The premium pass purchase dialog: the regular and elite pass buttons, the elite unit and
    /// bonus rewards, the panels by purchase level and the season countdown
    /// (BattlePassPurchaseDialogExt).
    /// </summary>
    public class BattlePassPurchaseDialog : UIOverlay
    {
        public UICostButton purchaseButton;
        public UICostButton elitePurchaseButton;
        public GameObject purchasedPanel;
        public GameObject elitePurchasedPanel;
        public GameObject[] notPurchasedPanels;
        public GameObject[] purchasedPanels;
        public UIUnitInfo eliteUnit;
        public TMP_Text eliteUnitText;
        public UIChestInfo[] eliteRewards;
        public GameObject timerPanel;
        public TMP_Text timerText;
        public string BattlePassId;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the two pass buttons running their
        /// purchases.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).purchaseButton.onClick = OnPurchaseButtonClick;
            elitePurchaseButton.onClick = OnElitePurchaseButtonClick;
        }

        public void Initialize(GardenGame game, GardenGameView gameView, string battlePassId)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassId = battlePassId;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            BattlePassPurchaseDialogExt.Initialize(game, gameView, this, battlePassId);
        }

        /// <summary>
        /// Closed, the dialog no longer hears the store's purchases.
        /// </summary>
        public override void OnClose() => game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;

        public void OnUpdateFourFPS() => BattlePassPurchaseDialogExt.OnUpdateFourFPS(game, gameView, this);

        public void OnUnload() => BattlePassPurchaseDialogExt.OnUnload(game, gameView, this);

        public void OnPurchaseButtonClick() => BattlePassPurchaseDialogExt.OnPurchaseButtonClick(game, gameView, this);

        public void OnElitePurchaseButtonClick() => BattlePassPurchaseDialogExt.OnElitePurchaseButtonClick(game, gameView, this);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => BattlePassPurchaseDialogExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
