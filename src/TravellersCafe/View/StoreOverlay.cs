using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The general store: one tab per offer type, each page a StoreScroller, with an alert anchor per tab.
    /// </summary>
    public partial class StoreOverlay : UIOverlay
    {
        const float FOUR_FPS_INTERVAL = 0.25f;

        public UITabWidget tabWidget;
        public UIAnchor[] anchorPageAlerts;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public int CurTabIndex { get; set; } = -1;
        /// <summary>
        /// A refresh is owed for when the overlay is in front again.
        /// </summary>
        public bool IsDirty { get; set; }
        public List<string> SeenOfferSets { get; set; }

        public bool isInFocus => IsOpen && MetaManager.MetaView.GetSubView<OverlaySubView>().IsFrontOverlay(this);

        bool wasInFocus;
        float fourFpsDelta;

        /// <summary>
        /// A blank prefab has no parts: the tab bar with a toggle (its tap shows its page) and a StoreScroller page per
        /// offer type, in the enum's order (the controller reads tab index as offer type), are made here; its alert list
        /// stays empty.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).tabWidget);
            if (tabWidget.tabWidgets.Count == 0)
            {
                foreach (SkySpecialOfferType offerType in EnumUtil.GetValues<SkySpecialOfferType>())
                {
                    UIToggle tabToggle = AddPart<UIToggle>(tabWidget.tabBar.transform, offerType + "Tab");
                    tabToggle.gameObject.AddComponent<Button>().onClick.AddListener(() => SetTab(offerType));
                    tabWidget.tabBar.tabToggles.Add(tabToggle);
                    tabWidget.tabWidgets.Add(AddPart<StoreScroller>(tabWidget.transform, offerType + "Page"));
                }
            }
        }

        static T AddPart<T>(Transform parent, string partName) where T : Component
        {
            T part = new GameObject(partName).AddComponent<T>();
            part.transform.SetParent(parent, false);
            return part;
        }

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOfferType pageType)
        {
            Game = game;
            GameView = gameView;
            // The overlay is made closed (inactive); its lines fill only when live, so it is woken before they are
            // built, as the opened prefab would be (OpenStore opens it next).
            gameObject.SetActive(true);
            tabWidget.onTabChanged -= OnTabChanged;
            tabWidget.onTabChanged += OnTabChanged;
            game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
            game.ModelEventGeneralStorePurchaseDone += OnModelEventGeneralStorePurchaseDone;
            game.ModelEventPermanentOffersUpdated -= OnModelEventPermanentOffersUpdated;
            game.ModelEventPermanentOffersUpdated += OnModelEventPermanentOffersUpdated;
            StoreOverlayController.OnInitialize(game, gameView, this, pageType);
        }

        void Update()
        {
            if (Game == null)
            {
                return;
            }
            bool inFocus = isInFocus;
            if (inFocus && !wasInFocus)
            {
                OnFocus();
            }
            wasInFocus = inFocus;

            fourFpsDelta += Time.deltaTime;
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
            StoreOverlayController.OnClose(Game, GameView, this);
            if (Game != null)
            {
                Game.ModelEventGeneralStorePurchaseDone -= OnModelEventGeneralStorePurchaseDone;
                Game.ModelEventPermanentOffersUpdated -= OnModelEventPermanentOffersUpdated;
                StoreOverlayController.OnUnload(Game, GameView, this);
            }
        }

        public void OnFocus() => StoreOverlayController.OnFocus(Game, GameView, this);

        public void OnUpdateFourFPS(float deltaTime) => StoreOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);

        public void SetTab(SkySpecialOfferType pageType) => StoreOverlayController.SetTab(Game, GameView, this, pageType);

        public void OnTabChanged(int pageIndex) => StoreOverlayController.OnTabChanged(Game, GameView, this, pageIndex);

        public void OnGeneralStoreSubManagerInitialized() => StoreOverlayController.OnGeneralStoreSubManagerInitialized(Game, GameView, this);

        public void OnOfferSelected(string offerId) => StoreOverlayController.OnOfferSelected(Game, GameView, this, offerId);

        public void OnModelEventGeneralStorePurchaseDone(ModelEventGeneralStorePurchaseDoneData eventData) =>
            StoreOverlayController.OnModelEventGeneralStorePurchaseDone(Game, GameView, this, eventData);

        public void OnModelEventPermanentOffersUpdated(ModelEventPermanentOffersUpdatedData eventData) =>
            StoreOverlayController.OnModelEventPermanentOffersUpdated(Game, GameView, this, eventData);

        public static StoreOverlay OpenStore(CoreGame game, CoreGameView gameView, string selectOfferId = null) =>
            StoreOverlayController.OpenStore(game, gameView, selectOfferId);

        public static StoreOverlay OpenStoreBySpecType(CoreGame game, CoreGameView gameView, SpecType specType, bool isCanPurchaseOnly = false) =>
            StoreOverlayController.OpenStoreBySpecType(game, gameView, specType, isCanPurchaseOnly);


        public static StoreOverlay OpenStoreByChestsWhenNotEnough(CoreGame game, CoreGameView gameView, IEnumerable<LootData.Chest> chests) =>
            StoreOverlayController.OpenStoreByChestsWhenNotEnough(game, gameView, chests);
    }
}
