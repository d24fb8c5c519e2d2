/*
 * The house store tab keeps its state on this widget and sends every behavior to
 * StoreTabSubWidgetHouseExt, together with the stored game and view and the widget itself.
 * OnInitialize stores those references, so it must run before per-frame updates, refreshes, tab
 * changes or any model event reach the Ext. The base store events arrive through overrides, while
 * the resource and house events arrive through public handlers that are attached elsewhere.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreTabSubWidgetHouse; StoreTabSubWidgetHouseExt holds its logic.
    /// </summary>
    public partial class StoreTabSubWidgetHouse : StoreTabSubWidget
    {
        public UITabWidget decorTabWidget;
        /// <summary>
        /// Get-only and created with the widget, so it is never null or replaced; being a HashSet,
        /// it holds each decor type once no matter how often that type is added.
        /// </summary>
        public HashSet<HouseDecorType> DirtyTypes { get; } = new HashSet<HouseDecorType>();
        public GameObject decorCatalogRoot;
        public ResourceView resourceView;
        public UIObjectPool voucherCellPool;
        /// <summary>
        /// Stays null until something assigns it.
        /// </summary>
        public StoreBuyConfirmDialog BuyConfirmDialog { get; set; }
        BaseGame game;
        BaseGameView gameView;
        public void OnInitialize(BaseGame game, BaseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            StoreTabSubWidgetHouseExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void Refresh() => StoreTabSubWidgetHouseExt.Refresh(game, gameView, this);
        public void OnUpdate(float deltaTime) => StoreTabSubWidgetHouseExt.OnUpdate(game, gameView, this, deltaTime);
        /// <summary>
        /// Override of the base lookup; the Ext turns the offer id into a screen position.
        /// </summary>
        public override Vector2 GetScreenPosByOfferId(string offerId) => StoreTabSubWidgetHouseExt.GetScreenPosByOfferId(game, gameView, this, offerId);
        public override void OnModelEventSkyStoreUpdated(ModelEventSkyStoreUpdatedData eventData) => StoreTabSubWidgetHouseExt.OnModelEventSkyStoreUpdated(game, gameView, this, eventData);
        public override void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => StoreTabSubWidgetHouseExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);
        /// <summary>
        /// The Initialize override attaches only the ad-unlock and the two decor handlers, not this
        /// one.
        /// </summary>
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => StoreTabSubWidgetHouseExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorOwnedCountChanged(ModelEventHouseDecorOwnedCountChangedData eventData) => StoreTabSubWidgetHouseExt.OnModelEventHouseDecorOwnedCountChanged(game, gameView, this, eventData);
        public void OnModelEventHouseWatchAdUnlockCountChanged(ModelEventHouseWatchAdUnlockCountChangedData eventData) => StoreTabSubWidgetHouseExt.OnModelEventHouseWatchAdUnlockCountChanged(game, gameView, this, eventData);
        public void OnModelEventHouseDecorCatalogUnlocked(ModelEventHouseDecorCatalogUnlockedData eventData) => StoreTabSubWidgetHouseExt.OnModelEventHouseDecorCatalogUnlocked(game, gameView, this, eventData);
        /// <summary>
        /// Passes the tab index and its shown flag on unchanged.
        /// </summary>
        public void OnTabChanged(int tabIndex, bool isDisplay) => StoreTabSubWidgetHouseExt.OnTabChanged(game, gameView, this, tabIndex, isDisplay);
    }
}
