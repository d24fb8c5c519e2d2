/*
 * A heads-up control that holds house category buttons and their uiData entries. OnInitialize
 * stores the game and view. Unloading, a periodic update, and the handlers for player stat,
 * resource, decor seen, house option, guide, owned count, decor creation and display category
 * changes all pass them on to HouseSwitchHudButtonExt.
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
    /// HouseSwitchHudButton; HouseSwitchHudButtonExt holds its logic.
    /// </summary>
    public partial class HouseSwitchHudButton : MonoBehaviour
    {
        public List<HouseSwitchData> uiData = new List<HouseSwitchData>();
        public UIHouseCategoryButton[] houseButtons;
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// Must run before the handlers below, which pass the game and view stored here; a handler
        /// called first hands the Ext nulls.
        /// </summary>
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            HouseSwitchHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => HouseSwitchHudButtonExt.OnUnload(game, gameView, this);
        public void OnUpdateFourFPS() => HouseSwitchHudButtonExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// Named for a stat change but takes the stat-updated data, which it passes to the Ext
        /// unchanged.
        /// </summary>
        public void OnModelEventPlayerStatChanged(ModelEventPlayerStatUpdatedData eventData) => HouseSwitchHudButtonExt.OnModelEventPlayerStatChanged(game, gameView, this, eventData);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => HouseSwitchHudButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorSeenUpdated(ModelEventHouseDecorSeenUpdatedData eventData) => HouseSwitchHudButtonExt.OnModelEventHouseDecorSeenUpdated(game, gameView, this, eventData);
        public void OnModelEventHouseOptionsChanged(ModelEventHouseOptionsChangedData eventData) => HouseSwitchHudButtonExt.OnModelEventHouseOptionsChanged(game, gameView, this, eventData);
        public void OnModelEventGuideCompleted(ModelEventGuideCompletedData eventData) => HouseSwitchHudButtonExt.OnModelEventGuideCompleted(game, gameView, this, eventData);
        public void OnModelEventHouseDecorOwnedCountChanged(ModelEventHouseDecorOwnedCountChangedData eventData) => HouseSwitchHudButtonExt.OnModelEventHouseDecorOwnedCountChanged(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => HouseSwitchHudButtonExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        /// <summary>
        /// HouseCameraControl, HouseSubView and HouseView have handlers for the same
        /// display-category event, and each forwards it to its own Ext.
        /// </summary>
        public void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => HouseSwitchHudButtonExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
    }
}
