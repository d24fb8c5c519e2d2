/*
 * Hosts a house request, with anchors for a decor select view and a house select view, the views
 * kept in properties, and a panel for when there is nothing to show. Its overrides and handlers
 * forward to UIHouseRequestViewExt with the stored game and view, except instance-created events,
 * which go straight to the decor select view and are dropped when it is null.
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
    /// UIHouseRequestView; UIHouseRequestViewExt holds its logic.
    /// </summary>
    public partial class UIHouseRequestView : UIHouseView
    {
        public UIAnchor anchorDecorSelectView;
        public UIAnchor anchorHouseSelectView;
        public GameObject noContentPanel;
        public UIHouseRequestDecorSelectView DecorSelectView { get; set; }
        public UIHouseSelectView HouseSelectView { get; set; }
        /// <summary>
        /// A Unity Coroutine handle, the kind StopCoroutine accepts; null until assigned.
        /// </summary>
        public Coroutine InitializeCoroutine { get; set; }
        public override void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            // Stored before the Ext call, so every later forward passes the same game and view.
            this.game = game;
            this.gameView = gameView;
            UIHouseRequestViewExt.OnInitialize(game, gameView, this);
        }

        public override void OnViewDisplayChanged(bool isDisplay) => UIHouseRequestViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        public void OnDisplayChanged(bool isDisplay) => UIHouseRequestViewExt.OnDisplayChanged(game, gameView, this, isDisplay);
        public override void OnHouseDecorEditEnd() => UIHouseRequestViewExt.OnHouseDecorEditEnd(game, gameView, this);
        public override void OnModelEventHouseChanged(ModelEventHouseChangedData eventData) => UIHouseRequestViewExt.OnModelEventHouseChanged(game, gameView, this, eventData);
        public void OnModelEventHouseOptionsChanged(ModelEventHouseOptionsChangedData eventData) => UIHouseRequestViewExt.OnModelEventHouseOptionsChanged(game, gameView, this, eventData);

        /// <summary>
        /// A decor placed in the request house reaches the decor select view showing it.
        /// </summary>
        public override void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => DecorSelectView?.OnModelEventHouseDecorInstanceCreated(eventData);
    }
}
