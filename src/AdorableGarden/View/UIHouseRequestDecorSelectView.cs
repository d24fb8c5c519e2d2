/*
 * Shows decor choices for a house request, with a slot widget, a complete button, a description
 * panel and an anchor for a buy widget. Initialize sets the category, then OnInitialize stores the
 * game and view and calls UIHouseRequestDecorSelectViewExt. Buying, edit end, the complete button
 * and model events forward to the same Ext.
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
    /// UIHouseRequestDecorSelectView; UIHouseRequestDecorSelectViewExt holds its logic.
    /// </summary>
    public partial class UIHouseRequestDecorSelectView : UIHouseView
    {
        public UIAnchor anchorBuyWidget;
        public UIWidget widget;
        public UIHouseDecorSlotWidget slotWidget;
        public Button completeButton;
        public GameObject descPanel;
        public TMP_Text descText;
        /// <summary>
        /// Null until assigned; OpenBuyWidget returns a buy widget from the Ext.
        /// </summary>
        public UIHouseDecorBuyWidget BuyWidget { get; set; }
        /// <summary>
        /// Opens the view for the house category, then runs the Ext's initialize.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory)
        {
            // Set before OnInitialize so the Ext sees the new category; calling OnInitialize
            // directly keeps whatever category was set before.
            HouseCategory = houseCategory;
            OnInitialize(game, gameView);
        }

        public override void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseRequestDecorSelectViewExt.OnInitialize(game, gameView, this);
        }

        public UIHouseDecorBuyWidget OpenBuyWidget(string decorId) => UIHouseRequestDecorSelectViewExt.OpenBuyWidget(game, gameView, this, decorId);
        public override void OnHouseDecorEditEnd() => UIHouseRequestDecorSelectViewExt.OnHouseDecorEditEnd(game, gameView, this);
        public void OnCompleteButtonClick() => UIHouseRequestDecorSelectViewExt.OnCompleteButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => UIHouseRequestDecorSelectViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        /// <summary>
        /// UIHouseRequestView passes its own instance-created events on to this handler.
        /// </summary>
        public override void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => UIHouseRequestDecorSelectViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        public void OnModelEventHouseWatchAdUnlockCountChanged(ModelEventHouseWatchAdUnlockCountChangedData eventData) => UIHouseRequestDecorSelectViewExt.OnModelEventHouseWatchAdUnlockCountChanged(game, gameView, this, eventData);
    }
}
