/*
 * Gacha screen of a live event, built on LiveEventOverlay. Awake builds any part the prefab lacks
 * and wires the roll and collection buttons. Initialize, the four-per-second update, offer
 * selection, the live event model events, close and refresh are all sent to
 * LiveEventGachaOverlayController with the base's Game and GameView.
 */
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using TMPro;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A gacha event's screen: single and multi rolls with their costs, and the collection of rewards.
    /// </summary>
    public class LiveEventGachaOverlay : LiveEventOverlay
    {
        public TMP_Text descText;
        public UIChest uiCostSingle;
        public UIButton rollSingleButton;
        public UIAnchor anchorAlertSingle;
        public UIChest uiCostMulti;
        public UIButton rollMultiButton;
        public UIAnchor anchorAlertMulti;
        public UIButton collectionButton;
        public SkyAssetPrefab chestOpenBonusPrefab;

        /// <summary>
        /// A blank prefab has no parts: they are made here, the roll buttons roll and the collection button shows the rewards.
        /// </summary>
        protected override void Awake()
        {
            // The base's Awake runs first, so its setup is in place before these parts are added.
            base.Awake();
            // Each ??= assigns only when the field is null, so parts already set in a prefab are
            // kept and only missing ones are made.
            descText ??= AddPart<TextMeshProUGUI>("DescText");
            uiCostSingle ??= AddPart<UIChest>("CostSingle");
            // AddPart returns the Button, and the UIButton is added beside it on the same child.
            rollSingleButton ??= AddPart<Button>("RollSingleButton").gameObject.AddComponent<UIButton>();
            // When the button has no text yet, its text is made as a separate child.
            rollSingleButton.buttonText ??= AddPart<TextMeshProUGUI>("RollSingleText");
            anchorAlertSingle ??= AddPart<UIAnchor>("AnchorAlertSingle");
            uiCostMulti ??= AddPart<UIChest>("CostMulti");
            rollMultiButton ??= AddPart<Button>("RollMultiButton").gameObject.AddComponent<UIButton>();
            rollMultiButton.buttonText ??= AddPart<TextMeshProUGUI>("RollMultiText");
            anchorAlertMulti ??= AddPart<UIAnchor>("AnchorAlertMulti");
            // When no prefab is assigned, the bonus rewards view falls back to one loaded from an
            // asset bundle.
            chestOpenBonusPrefab ??= new SkyAssetPrefab(AssetLoadType.Assetbundle, "ui/prefabs", "UIChestOpeningBonusRewardsView");
            // Listeners are added whether the buttons came from the prefab or were just built, so
            // both kinds send clicks to the controller.
            rollSingleButton.onClick.AddListener(OnRollSingleButtonClick);
            rollMultiButton.onClick.AddListener(OnRollMultiButtonClick);
            collectionButton ??= AddPart<Button>("CollectionButton").gameObject.AddComponent<UIButton>();
            collectionButton.onClick.AddListener(OnCollectionButtonClick);
        }

        /// <summary>
        /// isLastChance is passed to the controller unchanged.
        /// </summary>
        public override void OnInitialize(LiveEventSeasonData seasonData, bool isLastChance) => LiveEventGachaOverlayController.OnInitialize(Game, GameView, this, seasonData, isLastChance);
        public override void OnUpdateFourFPS(float deltaTime) => LiveEventGachaOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public override void OnOfferSelected(string offerId) => LiveEventGachaOverlayController.OnOfferSelected(Game, GameView, this, offerId);
        public override void OnModelEventLiveEventUpdated(ModelEventLiveEventUpdatedData eventData) => LiveEventGachaOverlayController.OnModelEventLiveEventUpdated(Game, GameView, this, eventData);
        public override void OnModelEventLiveEventPurchased(ModelEventLiveEventPurchasedData eventData) => LiveEventGachaOverlayController.OnModelEventLiveEventPurchased(Game, GameView, this, eventData);
        public override void OnModelEventLiveEventTokenUpdated(ModelEventLiveEventTokenUpdatedData eventData) => LiveEventGachaOverlayController.OnModelEventLiveEventTokenUpdated(Game, GameView, this, eventData);
        public void OnRollSingleButtonClick() => LiveEventGachaOverlayController.OnRollSingleButtonClick(Game, GameView, this);
        public void OnRollMultiButtonClick() => LiveEventGachaOverlayController.OnRollMultiButtonClick(Game, GameView, this);
        public void OnCollectionButtonClick() => LiveEventGachaOverlayController.OnCollectionButtonClick(Game, GameView, this);
        /// <summary>
        /// This override does not call the base, so the controller's close handling replaces the
        /// base's.
        /// </summary>
        public override void OnCloseButtonClick() => LiveEventGachaOverlayController.OnCloseButtonClick(Game, GameView, this);
        public override void Refresh() => LiveEventGachaOverlayController.Refresh(Game, GameView, this);
    }
}
