/*
 * The screen for playing a merge event, made up of a board view, an order scroller, a queue
 * button, store buttons and an item description. Initialize records the game, its view and the
 * event id, activates the object and lets UIMergeEventViewExt set it up. OnOpen subscribes twelve
 * game events to this screen's own handlers and three directly to the board view and queue button.
 * OnClose removes exactly the same fifteen before running OnUnload. Every handler declared here
 * only adds the stored game and view and forwards to the extension.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeEventViewExt holds its logic.
    /// </summary>
    public partial class UIMergeEventView : UIOverlay
    {
        public string EventId { get; set; }
        public bool IsInitialized { get; set; }
        /// <summary>
        /// A UIMergeEventStoreButton, not the same thing as the storeButton field below, which is a
        /// MergeHudButton. This class never assigns it.
        /// </summary>
        public UIMergeEventStoreButton StoreButton { get; set; }
        public UIAnchor anchorGardenAlert;
        public UIAnchor anchorResourceList;
        public UIAnchor anchorScreenTransition;
        public UIAnchor anchorStoreButton;
        /// <summary>
        /// OnOpen and OnClose bind handlers on this object directly, so it must be set on the
        /// prefab before the screen opens.
        /// </summary>
        public UIMergeBoardView boardView;
        public Camera eventCamera;
        public CanvasGroup eventCanvasGroup;
        public UIMergeItemDescriptionView itemDescriptionView;
        public UIObjectPool offerButtonPool;
        public UIMergeOrderScroller orderScroller;
        public UIMergeItemQueueButton queueButton;
        public MergeHudButton storeButton;

        /// <summary>
        /// Set only by Initialize. OnOpen and OnClose read game, so Initialize must come first.
        /// </summary>
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, string eventId)
        {
            this.game = game;
            this.gameView = gameView;
            // EventId is set before SetActive, so Awake or OnEnable code run by the activation can
            // already read it.
            EventId = eventId;
            // The overlay is made closed (inactive); its setup runs in a coroutine on it, so it is woken
            // first, as the opened prefab would be (the opener opens it next).
            gameObject.SetActive(true);
            UIMergeEventViewExt.Initialize(game, gameView, this, eventId);
        }

        /// <summary>
        /// While open, the screen follows the house's merge board, orders and store (the board's
        /// moves and generator cooldowns go to the board itself, queue changes to the queue button).
        /// </summary>
        public override void OnOpen()
        {
            // Each += here has a matching -= in OnClose. Dropping either half leaves a handler on
            // the game after close, and opening twice without a close runs each handler twice.
            game.ModelEventMergeEventIdChanged += OnModelEventMergeEventIdChanged;
            game.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            game.ModelEventMergeOrdersUpdated += OnModelEventMergeOrdersUpdated;
            game.ModelEventMergeOrderComplete += OnModelEventMergeOrderComplete;
            game.ModelEventMergeCreateItem += OnModelEventMergeCreateItem;
            game.ModelEventMergeDeleteItem += OnModelEventMergeDeleteItem;
            game.ModelEventMergeSpawnItem += OnModelEventMergeSpawnItem;
            game.ModelEventMergeItemStatusChanged += OnModelEventMergeItemStatusChanged;
            game.ModelEventMergeOrderDetailChanged += OnModelEventMergeOrderDetailChanged;
            game.ModelEventMergeOrderSortingChanged += OnModelEventMergeOrderSortingChanged;
            game.ModelEventMergeBoardLootGain += OnModelEventMergeBoardLootGain;
            // These three are bound to the instances held now, and OnClose removes them from
            // whatever the fields hold then. If boardView or queueButton is replaced while the
            // screen is open, the old object stays subscribed.
            game.ModelEventMergeMoveItem += boardView.OnModelEventMergeMoveItem;
            game.ModelEventMergeGenCdRefreshed += boardView.OnModelEventMergeGenCdRefreshed;
            game.ModelEventMergeQueueUpdated += queueButton.OnModelEventMergeQueueUpdated;
        }

        /// <summary>
        /// Once closed it no longer follows them, and releases what it filled.
        /// </summary>
        public override void OnClose()
        {
            game.ModelEventMergeEventIdChanged -= OnModelEventMergeEventIdChanged;
            game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            game.ModelEventMergeOrdersUpdated -= OnModelEventMergeOrdersUpdated;
            game.ModelEventMergeOrderComplete -= OnModelEventMergeOrderComplete;
            game.ModelEventMergeCreateItem -= OnModelEventMergeCreateItem;
            game.ModelEventMergeDeleteItem -= OnModelEventMergeDeleteItem;
            game.ModelEventMergeSpawnItem -= OnModelEventMergeSpawnItem;
            game.ModelEventMergeItemStatusChanged -= OnModelEventMergeItemStatusChanged;
            game.ModelEventMergeOrderDetailChanged -= OnModelEventMergeOrderDetailChanged;
            game.ModelEventMergeOrderSortingChanged -= OnModelEventMergeOrderSortingChanged;
            game.ModelEventMergeBoardLootGain -= OnModelEventMergeBoardLootGain;
            game.ModelEventMergeMoveItem -= boardView.OnModelEventMergeMoveItem;
            game.ModelEventMergeGenCdRefreshed -= boardView.OnModelEventMergeGenCdRefreshed;
            game.ModelEventMergeQueueUpdated -= queueButton.OnModelEventMergeQueueUpdated;
            // Runs after every handler is removed, so no model event reaches the screen while it
            // tears down.
            OnUnload();
        }

        /// <summary>
        /// Not a Unity message; it runs only when something calls it.
        /// </summary>
        public void OnUpdateFourFPS() => UIMergeEventViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnUnload() => UIMergeEventViewExt.OnUnload(game, gameView, this);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIMergeEventViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIMergeEventViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
        /// <summary>
        /// OnOpen subscribes this screen's handler for this event, not the board view's handler of
        /// the same name; the same holds for the other board events below.
        /// </summary>
        public void OnModelEventMergeOrdersUpdated(ModelEventMergeOrdersUpdatedData eventData) => UIMergeEventViewExt.OnModelEventMergeOrdersUpdated(game, gameView, this, eventData);
        public void OnModelEventMergeOrderComplete(ModelEventMergeOrderCompleteData eventData) => UIMergeEventViewExt.OnModelEventMergeOrderComplete(game, gameView, this, eventData);
        public void OnModelEventMergeCreateItem(ModelEventMergeCreateItemData eventData) => UIMergeEventViewExt.OnModelEventMergeCreateItem(game, gameView, this, eventData);
        public void OnModelEventMergeDeleteItem(ModelEventMergeDeleteItemData eventData) => UIMergeEventViewExt.OnModelEventMergeDeleteItem(game, gameView, this, eventData);
        public void OnModelEventMergeSpawnItem(ModelEventMergeSpawnItemData eventData) => UIMergeEventViewExt.OnModelEventMergeSpawnItem(game, gameView, this, eventData);
        public void OnModelEventMergeItemStatusChanged(ModelEventMergeItemStatusChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeItemStatusChanged(game, gameView, this, eventData);
        public void OnModelEventMergeOrderDetailChanged(ModelEventMergeOrderDetailChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeOrderDetailChanged(game, gameView, this, eventData);
        public void OnModelEventMergeOrderSortingChanged(ModelEventMergeOrderSortingChangedData eventData) => UIMergeEventViewExt.OnModelEventMergeOrderSortingChanged(game, gameView, this, eventData);
        public void OnModelEventMergeBoardLootGain(ModelEventMergeBoardLootGainData eventData) => UIMergeEventViewExt.OnModelEventMergeBoardLootGain(game, gameView, this, eventData);
    }
}
