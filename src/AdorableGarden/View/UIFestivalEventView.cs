/*
 * Shows a festival event: Initialize binds the festival id and last-chance flag, resets the
 * current house index and sizes HouseViews from the festival's controller. The parameterless
 * OnOpen subscribes four model events, lets UIFestivalEventViewExt open the screen, then asks for
 * a store update. OnClose removes the same four handlers, lets the Ext close and then unloads. The
 * OnOpen(game, view) overload only rebinds the pair and opens through the Ext, so opening that way
 * leaves the events unwired.
 */
using DG.Tweening;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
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
    /// UIFestivalEventViewExt holds its logic.
    /// </summary>
    public partial class UIFestivalEventView : UIOverlay
    {
        public Canvas Canvas;
        public int CurHouseIndex { get; set; }
        public string FestivalId { get; set; }
        public HouseView[] HouseViews { get; set; }
        public bool IsLastChance { get; set; }
        public UIAnchor anchorHouseView;
        public UIAnchor anchorResourceList;
        public Color bgColorNotReady;
        public Color bgColorReady;
        public UIHouseRequestDecorSelectView decorSelectView;
        public GameObject guestReadyPanel;
        public TMP_Text guestReadyText;
        public UITimer guestTimer;
        public Image[] guestTimerBgs;
        public GameObject guestTimerPanel;
        public UIUnitInfo guestUnitInfo;
        public Camera houseCamera;
        public UIObjectPool offerPool;
        public UITimer uiTimer;

        HouseGame game;
        HouseGameView gameView;

        /// <summary>
        /// Binds the overlay to a festival before it opens: one house view slot per festival house,
        /// the first one current.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, string festivalId, bool isLastChance)
        {
            // Initialize never calls the Ext; the Ext first runs when the overlay opens.
            this.game = game;
            this.gameView = gameView;
            FestivalId = festivalId;
            IsLastChance = isLastChance;
            CurHouseIndex = 0;
            // The festival id must resolve to a def, because its eventType is read at once to
            // choose the controller.
            var controller = FestivalController.GetFestivalController(FestivalDef.GetById(festivalId).eventType);
            // This only sizes the array, and its slots stay null until filled. For example, three
            // house template ids give HouseViews a length of 3, indexes 0 to 2, with CurHouseIndex
            // at 0.
            HouseViews = new HouseView[controller.GetHouseTemplateIds().Length];
        }

        public void OnUnload() => UIFestivalEventViewExt.OnUnload(game, gameView, this);
        public void OnUpdateFourFPS() => UIFestivalEventViewExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// Rebinds game and view and opens through the Ext, but unlike the override it adds no
        /// model-event handlers and sends no store request.
        /// </summary>
        public void OnOpen(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIFestivalEventViewExt.OnOpen(game, gameView, this);
        }

        /// <summary>
        /// While open, the screen follows the festival, the resources and the store, and asks for the
        /// store's update, which fills its daily offer cells.
        /// </summary>
        public override void OnOpen()
        {
            // The handlers are added before the Ext opens the screen, so events raised while it
            // opens already reach them.
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            game.ModelEventFestivalChanged += OnModelEventFestivalChanged;
            game.ModelEventSkyStoreUpdated += OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased += OnModelEventSkyStorePurchased;
            UIFestivalEventViewExt.OnOpen(game, gameView, this);
            // Sent last, after subscribing, so a store-updated model event raised in response is
            // already handled. The null-conditional skips the call when no one listens to the view
            // event.
            gameView.ViewEventSkyStoreUpdateRequested?.Invoke(EventDataPool.instance.GetViewEventSkyStoreUpdateRequestedData());
        }

        /// <summary>
        /// Once closed it no longer follows them, and releases what it filled.
        /// </summary>
        public override void OnClose()
        {
            // Removes exactly the four handlers OnOpen added; removing a handler that was never
            // added has no effect, so a close without an open is harmless.
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventFestivalChanged -= OnModelEventFestivalChanged;
            game.ModelEventSkyStoreUpdated -= OnModelEventSkyStoreUpdated;
            game.ModelEventSkyStorePurchased -= OnModelEventSkyStorePurchased;
            UIFestivalEventViewExt.OnClose(game, gameView, this);
            // Unloading runs after the Ext's close, so the close still sees the content that was
            // filled in.
            OnUnload();
        }
        public override void OnCloseButtonClick() => UIFestivalEventViewExt.OnCloseButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIFestivalEventViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventFestivalChanged(ModelEventFestivalChangedData eventData) => UIFestivalEventViewExt.OnModelEventFestivalChanged(game, gameView, this, eventData);
        public void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => UIFestivalEventViewExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => UIFestivalEventViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
    }
}
