/*
 * Holds the scene's house views, grouped in a list of lists, together with house data and a handle
 * for a room change coroutine. OnInitialize stores the game and view, and every later call passes
 * them to HouseSubViewExt, so it must run first. The Ext handles the model and view events, the
 * house and room lookups, and the creating, caching and destroying of house views.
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
    /// HouseSubView; HouseSubViewExt holds its logic.
    /// </summary>
    public partial class HouseSubView : MonoBehaviour
    {
        /// <summary>
        /// Filled in the inspector; GetInternalHouseData returns the nested HouseData type for a
        /// category from the Ext.
        /// </summary>
        public List<HouseData> houseDataList = new List<HouseData>();
        /// <summary>
        /// Starts as an empty outer list with no inner lists, so indexing it before lists are added
        /// throws.
        /// </summary>
        public List<List<HouseView>> HouseViews { get; set; } = new List<List<HouseView>>();
        /// <summary>
        /// Null until a coroutine handle is stored here.
        /// </summary>
        public Coroutine RoomChangeCoroutine { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            HouseSubViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Passes the same game and view that OnInitialize stored, and does not clear them here.
        /// </summary>
        public void OnUnload() => HouseSubViewExt.OnUnload(game, gameView, this);
        public void OnViewDisplayChanged(bool isDisplay) => HouseSubViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        public void OnUpdateFourFPS() => HouseSubViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => HouseSubViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        public void OnHouseModelEventUnitEntered(HouseModelEventUnitEnteredData eventData) => HouseSubViewExt.OnHouseModelEventUnitEntered(game, gameView, this, eventData);
        public void OnHouseModelEventUnitExited(HouseModelEventUnitExitedData eventData) => HouseSubViewExt.OnHouseModelEventUnitExited(game, gameView, this, eventData);
        public void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => HouseSubViewExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
        public void OnModelEventHouseChanged(ModelEventHouseChangedData eventData) => HouseSubViewExt.OnModelEventHouseChanged(game, gameView, this, eventData);
        public BaseRoomView GetRoomView(string roomId) => HouseSubViewExt.GetRoomView(game, gameView, this, roomId);
        public HouseView GetHouseView(HouseType houseType) => HouseSubViewExt.GetHouseView(game, gameView, this, houseType);
        public UIHouseView GetUIHouseView(HouseCategory houseCategory) => HouseSubViewExt.GetUIHouseView(game, gameView, this, houseCategory);
        public HouseView CheckAndCreateHouseView(HouseType houseType) => HouseSubViewExt.CheckAndCreateHouseView(game, gameView, this, houseType);
        public void OnHouseIndexChanged(HouseCategory houseCategory, int oldHouseIndex, int newHouseIndex) => HouseSubViewExt.OnHouseIndexChanged(game, gameView, this, houseCategory, oldHouseIndex, newHouseIndex);
        public HouseSubView.HouseData GetInternalHouseData(HouseCategory houseCategory) => HouseSubViewExt.GetInternalHouseData(game, gameView, this, houseCategory);
        /// <summary>
        /// Cache and destroy pass only the sub view, so they need none of the game state stored by
        /// OnInitialize.
        /// </summary>
        public void CacheHouseView(HouseView houseView) => HouseSubViewExt.CacheHouseView(this, houseView);
        public bool DestroyHouseView(HouseType houseType) => HouseSubViewExt.DestroyHouseView(this, houseType);
    }
}
