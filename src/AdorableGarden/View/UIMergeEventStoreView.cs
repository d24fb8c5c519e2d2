/*
 * An overlay store for one merge event. Initialize only records the game, its view, the event id
 * and the last-chance flag; nothing is built until the overlay opens. The parameterless OnOpen
 * subscribes four game events, lets UIMergeEventStoreViewExt build the view, then asks for a store
 * update. OnClose removes those subscriptions before the extension's close and OnUnload. The
 * two-argument OnOpen rebinds the game and view and opens through the extension without
 * subscribing or asking for an update.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeEventStoreViewExt holds its logic.
    /// </summary>
    public partial class UIMergeEventStoreView : UIOverlay
    {
        public string EventId { get; set; }
        public HouseView HouseView { get; set; }
        public bool IsLastChance { get; set; }
        public UIAnchor anchorHouseRender;
        public UIAnchor anchorHouseView;
        public UIAnchor anchorResourceList;
        public UIHouseRequestDecorSelectView decorSelectView;
        public Camera houseCamera;
        public UIObjectPool offerMultiItemPool;
        public UIObjectPool offerSingleItemPool;
        public UITimer uiTimer;

        /// <summary>
        /// Set by Initialize and again by the two-argument OnOpen. The overriding OnOpen and
        /// OnClose read game, so one of those two must run first.
        /// </summary>
        HouseGame game;
        HouseGameView gameView;

        /// <summary>
        /// Binds the store to a merge event before it opens.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, string eventId, bool isLastChance)
        {
            this.game = game;
            this.gameView = gameView;
            EventId = eventId;
            IsLastChance = isLastChance;
        }

        public void OnUnload() => UIMergeEventStoreViewExt.OnUnload(game, gameView, this);
        public void OnUpdateFourFPS() => UIMergeEventStoreViewExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// An overload, not the override. It replaces game and gameView, then opens through the
        /// extension but adds no handlers and requests no update. A later OnClose then removes
        /// handlers that were never added, which C# treats as no change.
        /// </summary>
        public void OnOpen(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeEventStoreViewExt.OnOpen(game, gameView, this);
        }

        /// <summary>
        /// While open, the store follows the event's currency, the event and the store, and asks for the
        /// store's update, which fills its offer cells.
        /// </summary>
        public override void OnOpen()
        {
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            game.ModelEventMergeEventIdChanged += OnModelEventMergeEventIdChanged;
            game.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            UIMergeEventStoreViewExt.OnOpen(game, gameView, this);
            // Asked last, once the handlers are attached and the extension has built the view, so
            // a reply finds both in place even if it is raised during this call. The ?. skips the
            // request when nothing listens on the view event.
            gameView.ViewEventSkyStoreUpdateRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());
        }

        /// <summary>
        /// Once closed it no longer follows them, and releases what it filled.
        /// </summary>
        public override void OnClose()
        {
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventMergeEventIdChanged -= OnModelEventMergeEventIdChanged;
            game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            UIMergeEventStoreViewExt.OnClose(game, gameView, this);
            OnUnload();
        }
        /// <summary>
        /// Goes to the extension with the game and view rather than to the base overlay's handling.
        /// </summary>
        public override void OnCloseButtonClick() => UIMergeEventStoreViewExt.OnCloseButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIMergeEventStoreViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventMergeEventIdChanged(ModelEventMergeEventIdChangedData eventData) => UIMergeEventStoreViewExt.OnModelEventMergeEventIdChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIMergeEventStoreViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        /// <summary>
        /// Each handler only adds the stored game and view and forwards to the extension.
        /// </summary>
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIMergeEventStoreViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
