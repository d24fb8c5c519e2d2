/*
 * Drives the view of the player's own house: it holds the decor scroller, the room select view and
 * anchors for the edit rect, edit widget and room transition, and keeps the open edit rect and
 * widget in properties. Initialization, per-frame updates, display changes, decor edits and model
 * events about decor, items and units all forward to UIHouseOursViewExt with the stored game and
 * view. Members marked override replace UIHouseView's versions, so calls made through the base
 * type land here too.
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
    /// UIHouseOursView; UIHouseOursViewExt holds its logic.
    /// </summary>
    public partial class UIHouseOursView : UIHouseView
    {
        public UIWidget scrollerWidget;
        public UIAnchor anchorEditRect;
        public UIAnchor anchorEditWidget;
        public UIAnchor anchorRoomTransition;
        public UIHouseRoomSelectView roomSelectView;
        public UIHouseOursDecorScroller scroller;
        /// <summary>
        /// Settable properties that stay null until something assigns them.
        /// </summary>
        public UIHouseDecorEditRect EditRect { get; set; }
        public UIHouseDecorEditWidget EditWidget { get; set; }
        /// <summary>
        /// A flag for the Ext to read and set; nothing in this class changes it.
        /// </summary>
        public bool IsScrollerDirty { get; set; }
        public override void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            // Stored before the Ext runs, so the Ext and every later forward see the same game and
            // view.
            this.game = game;
            this.gameView = gameView;
            UIHouseOursViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => UIHouseOursViewExt.OnUnload(game, gameView, this);
        public void OnUpdate(float deltaTime) => UIHouseOursViewExt.OnUpdate(game, gameView, this, deltaTime);
        /// <summary>
        /// Unity calls Update once per frame while the component is enabled; it feeds
        /// Time.deltaTime into OnUpdate, which stays public so it can also be driven with another
        /// delta.
        /// </summary>
        void Update() => OnUpdate(Time.deltaTime);
        public override void OnViewEventHouseDisplayCategoryChanged(EventsData.ViewEventHouseDisplayCategoryChangedData eventData) => UIHouseOursViewExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
        public override void OnViewDisplayChanged(bool isDisplay) => UIHouseOursViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        public void OnDisplayChanged(bool isDisplay) => UIHouseOursViewExt.OnDisplayChanged(game, gameView, this, isDisplay);
        public void OnModelEventHouseDecorOwnedCountChanged(EventsData.ModelEventHouseDecorOwnedCountChangedData eventData) => UIHouseOursViewExt.OnModelEventHouseDecorOwnedCountChanged(game, gameView, this, eventData);
        public void OnModelEventHouseDecorUsedCountChanged(EventsData.ModelEventHouseDecorUsedCountChangedData eventData) => UIHouseOursViewExt.OnModelEventHouseDecorUsedCountChanged(game, gameView, this, eventData);
        public override void OnModelEventHouseDecorInstanceCreated(EventsData.ModelEventHouseDecorInstanceCreatedData eventData) => UIHouseOursViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceRemoved(EventsData.ModelEventHouseDecorInstanceRemovedData eventData) => UIHouseOursViewExt.OnModelEventHouseDecorInstanceRemoved(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceMoved(EventsData.ModelEventHouseDecorInstanceMovedData eventData) => UIHouseOursViewExt.OnModelEventHouseDecorInstanceMoved(game, gameView, this, eventData);
        /// <summary>
        /// Takes the house type and instance id as separate arguments instead of an event data
        /// object.
        /// </summary>
        public void OnModelEventHouseItemFlipped(HouseType houseType, long decorInstanceId) => UIHouseOursViewExt.OnModelEventHouseItemFlipped(game, gameView, this, houseType, decorInstanceId);
        public void OnModelEventHouseDecorSeenUpdated(EventsData.ModelEventHouseDecorSeenUpdatedData eventData) => UIHouseOursViewExt.OnModelEventHouseDecorSeenUpdated(game, gameView, this, eventData);
        public override void OnHouseDecorEditStart(long instanceId) => UIHouseOursViewExt.OnHouseDecorEditStart(game, gameView, this, instanceId);
        public override void OnHouseDecorEditEnd() => UIHouseOursViewExt.OnHouseDecorEditEnd(game, gameView, this);
        /// <summary>
        /// Returns the Ext's IEnumerator unchanged; it advances only when the caller iterates it,
        /// for example as a Unity coroutine, and onChangeCallback is passed through with the old
        /// and new indexes.
        /// </summary>
        public override IEnumerator OnHouseIndexChanged(int oldHouseIndex, int newHouseIndex, System.Action onChangeCallback) => UIHouseOursViewExt.OnHouseIndexChanged(game, gameView, this, oldHouseIndex, newHouseIndex, onChangeCallback);
        public override void OnHouseModelEventUnitEntered(EventsData.HouseModelEventUnitEnteredData eventData) => UIHouseOursViewExt.OnHouseModelEventUnitEntered(game, gameView, this, eventData);
        public override void OnHouseModelEventUnitExited(EventsData.HouseModelEventUnitExitedData eventData) => UIHouseOursViewExt.OnHouseModelEventUnitExited(game, gameView, this, eventData);
    }
}
