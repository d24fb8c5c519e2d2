/*
 * Shows a live event's screen and passes all of its work to a static controller. Each lifecycle
 * step, model event and button tap goes through a virtual method that hands Game, GameView and the
 * overlay to LiveEventOverlayController, so a derived screen changes the controller by overriding.
 * Initialize must come first: it stores the game state, subscribes to the season's update and
 * purchase events and runs OnInitialize, and until then Update does nothing. Closing unsubscribes
 * those events and runs the appended callbacks.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A live event's screen: its offers, the event timer (last chance once it ran out) and the event guest's
    /// visit timer. Event screens with more (store, gacha) derive from it and route its calls to their own
    /// controller.
    /// </summary>
    public class LiveEventOverlay : UIOverlay
    {
        /// <summary>
        /// Four ticks a second: OnUpdateFourFPS runs once at least 0.25 seconds of frame time have
        /// built up.
        /// </summary>
        const float FOUR_FPS_INTERVAL = 0.25f;

        public SkySpecialOfferView[] offerViews;
        public UIButton tooltipButton;
        public SkyAssetPrefab tooltipPrefab;
        public SkyAssetPrefab lastChanceWarningPrefab;
        public UITimer uiTimer;
        public GameObject lastChanceText;

        public GameObject guestTimerPanel;
        public UnitInfo guestUnitInfo;
        public GameObject guestReadyPanel;
        public TMP_Text guestReadyText;
        public UITimer guestTimer;
        public Image guestTimerBg;
        public Image guestTimerBorder;
        /// <summary>
        /// Colours for the guest timer's background and border in the ready and not-ready states;
        /// they stay white unless the prefab sets them.
        /// </summary>
        public Color bgColorReady = Color.white;
        public Color borderColorReady = Color.white;
        public Color bgColorNotReady = Color.white;
        public Color borderColorNotReady = Color.white;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public LiveEventSeasonData SeasonData { get; set; }
        public bool IsLastChance { get; set; }

        /// <summary>
        /// Frame time gathered since the last four-per-second tick.
        /// </summary>
        float fourFpsDelta;

        /// <summary>
        /// Callbacks run at every close; onCloseOneTimeCallbacks holds the ones for the next close
        /// only.
        /// </summary>
        readonly List<Action> onCloseCallbacks = new List<Action>();
        readonly List<Action> onCloseOneTimeCallbacks = new List<Action>();

        /// <summary>
        /// Runs the callback when the overlay closes: at the next close only, or with isOneTime false at every close.
        /// </summary>
        /// <summary>
        /// A blank prefab has no parts: the timers, the guest panel, three offer views and the tooltip button (its tap
        /// shows the event's tooltip) are made here, as the prefab's children.
        /// </summary>
        protected virtual void Awake()
        {
            // Each part is made only when the prefab left its field unassigned, and an assigned
            // part is kept as it is.
            uiTimer ??= AddPart<UITimer>("Timer");
            lastChanceText ??= AddPart<RectTransform>("LastChanceText").gameObject;
            guestTimerPanel ??= AddPart<RectTransform>("GuestTimerPanel").gameObject;
            guestUnitInfo ??= AddPart<UnitInfo>("GuestUnitInfo");
            guestReadyPanel ??= AddPart<RectTransform>("GuestReadyPanel").gameObject;
            guestReadyText ??= AddPart<TextMeshProUGUI>("GuestReadyText");
            guestTimer ??= AddPart<UITimer>("GuestTimer");
            guestTimerBg ??= AddPart<Image>("GuestTimerBg");
            guestTimerBorder ??= AddPart<Image>("GuestTimerBorder");
            // A blank prefab gets exactly three offer views, named Offer1 to Offer3 in that order.
            offerViews ??= new[] { AddPart<SkySpecialOfferView>("Offer1"), AddPart<SkySpecialOfferView>("Offer2"), AddPart<SkySpecialOfferView>("Offer3") };
            // The tooltip object gets a Button from AddPart and a UIButton beside it, and the
            // field holds the UIButton.
            tooltipButton ??= AddPart<Button>("TooltipButton").gameObject.AddComponent<UIButton>();
            // The listener is added whether the button was made here or assigned, so a prefab's
            // own button is wired as well.
            tooltipButton.onClick.AddListener(OnTooltipButtonClick);
        }

        /// <summary>
        /// Makes a new object named partName with a T on it and parents it under the overlay; false
        /// keeps its local position, rotation and scale rather than its world ones.
        /// </summary>
        protected T AddPart<T>(string partName) where T : Component
        {
            T part = new GameObject(partName).AddComponent<T>();
            part.transform.SetParent(transform, false);
            return part;
        }

        /// <summary>
        /// The flag only picks the list, and nothing removes a callback from onCloseCallbacks, so
        /// one added with false runs at every close.
        /// </summary>
        public void AppendOnCloseOneTimeCallback(Action callback, bool isOneTime = true)
        {
            (isOneTime ? onCloseOneTimeCallbacks : onCloseCallbacks).Add(callback);
        }

        public override void OnClose()
        {
            // Game is null when the overlay closes before Initialize, so there are no handlers to
            // remove.
            if (Game != null)
            {
                Game.ModelEventLiveEventUpdated -= OnModelEventLiveEventUpdated;
                Game.ModelEventLiveEventPurchased -= OnModelEventLiveEventPurchased;
            }
            // The one-time list is copied and cleared before any callback runs, so a one-time
            // callback appended during the close is kept for the next close.
            Action[] callbacks = onCloseOneTimeCallbacks.ToArray();
            onCloseOneTimeCallbacks.Clear();
            // Every-close callbacks run first, over a copy so that one may append without breaking
            // the loop; null entries are skipped.
            foreach (Action callback in onCloseCallbacks.ToArray())
            {
                callback?.Invoke();
            }
            foreach (Action callback in callbacks)
            {
                callback?.Invoke();
            }
        }

        public void Initialize(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData, bool isLastChance)
        {
            Game = game;
            GameView = gameView;
            SeasonData = seasonData;
            IsLastChance = isLastChance;
            // While open, the overlay follows the season's updates and purchases.
            game.ModelEventLiveEventUpdated -= OnModelEventLiveEventUpdated;
            // With the removal just above, this leaves exactly one handler even when Initialize
            // runs again on the same game.
            game.ModelEventLiveEventUpdated += OnModelEventLiveEventUpdated;
            game.ModelEventLiveEventPurchased -= OnModelEventLiveEventPurchased;
            game.ModelEventLiveEventPurchased += OnModelEventLiveEventPurchased;
            // OnInitialize is virtual, so the derived screen's controller runs here; the fields
            // are set first because the forwarding methods pass them on.
            OnInitialize(seasonData, isLastChance);
        }

        void Update()
        {
            // Before Initialize no tick runs and no time builds up.
            if (Game == null)
            {
                return;
            }
            fourFpsDelta += Time.deltaTime;
            // The counter resets to zero and drops any surplus: frames of 0.1 s reach about 0.3 on
            // the third, pass that as deltaTime and start again from 0.
            if (fourFpsDelta >= FOUR_FPS_INTERVAL)
            {
                OnUpdateFourFPS(fourFpsDelta);
                fourFpsDelta = 0f;
            }
        }

        /// <summary>
        /// A derived screen overrides these to send the same arguments to its own controller.
        /// </summary>
        public virtual void OnInitialize(LiveEventSeasonData seasonData, bool isLastChance) => LiveEventOverlayController.OnInitialize(Game, GameView, this, seasonData, isLastChance);
        public virtual void OnUpdateFourFPS(float deltaTime) => LiveEventOverlayController.OnUpdateFourFPS(Game, GameView, this, deltaTime);
        public virtual void OnOfferSelected(string offerId) => LiveEventOverlayController.OnOfferSelected(Game, GameView, this, offerId);
        public virtual void OnModelEventLiveEventUpdated(ModelEventLiveEventUpdatedData eventData) => LiveEventOverlayController.OnModelEventLiveEventUpdated(Game, GameView, this, eventData);
        public virtual void OnModelEventLiveEventPurchased(ModelEventLiveEventPurchasedData eventData) => LiveEventOverlayController.OnModelEventLiveEventPurchased(Game, GameView, this, eventData);
        public virtual void OnModelEventLiveEventTokenUpdated(ModelEventLiveEventTokenUpdatedData eventData) => LiveEventOverlayController.OnModelEventLiveEventTokenUpdated(Game, GameView, this, eventData);
        public virtual void OnTooltipButtonClick() => LiveEventOverlayController.OnTooltipButtonClick(Game, GameView, this);
        public override void OnCloseButtonClick() => LiveEventOverlayController.OnCloseButtonClick(Game, GameView, this);
        public virtual void Refresh() => LiveEventOverlayController.Refresh(Game, GameView, this);
    }
}
