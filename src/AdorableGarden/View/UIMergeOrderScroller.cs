/*
 * Lists the merge orders of an event in a scroll view. It keeps a dictionary of cells, a queue of
 * objects and a coroutine handle, all public properties the Ext code can share. Initialize stores
 * the game and view and passes the event id on. Model events about orders, items, statuses and
 * sorting arrive through the handler methods and forward with the stored game and view to
 * UIMergeOrderScrollerExt.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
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
    /// UIMergeOrderScrollerExt holds its logic.
    /// </summary>
    public partial class UIMergeOrderScroller : MonoBehaviour
    {
        public ScrollRect scrollRect;
        /// <summary>
        /// Keyed by a uint, the same type as the order ids the cells hold. It has no initializer,
        /// so it is null until something assigns it.
        /// </summary>
        public Dictionary<uint, UIMergeOrderCell> OrderCells { get; set; }
        /// <summary>
        /// Holds plain objects, so entries of different kinds can share one queue. It is null until
        /// assigned.
        /// </summary>
        public ListQueue<object> OrderQueue { get; set; }
        /// <summary>
        /// A Unity coroutine handle, which StopCoroutine needs to stop that coroutine. It is null
        /// until one is stored.
        /// </summary>
        public Coroutine OrderQueueProcess { get; set; }
        public UIObjectPool orderPool;
        public Transform unitParent;

        HouseGame game;
        HouseGameView gameView;

        /// <summary>
        /// eventId is not stored on this component. It goes straight to the Ext call.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, string eventId)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeOrderScrollerExt.Initialize(game, gameView, this, eventId);
        }

        public void Unload() => UIMergeOrderScrollerExt.Unload(game, gameView, this);
        /// <summary>
        /// Unity calls Start once, before the component's first Update. It forwards the fields
        /// Initialize sets, so they are still null if Unity reaches Start before Initialize has
        /// run.
        /// </summary>
        public void Start() => UIMergeOrderScrollerExt.Start(game, gameView, this);
        public UIMergeOrderCell GetOrderCell(uint orderId) => UIMergeOrderScrollerExt.GetOrderCell(this, orderId);
        public void OnModelEventMergeOrdersUpdated(ModelEventMergeOrdersUpdatedData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeOrdersUpdated(game, gameView, this, eventData);
        public void OnModelEventMergeOrderComplete(ModelEventMergeOrderCompleteData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeOrderComplete(game, gameView, this, eventData);
        public void OnModelEventMergeCreateItem(ModelEventMergeCreateItemData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeCreateItem(game, gameView, this, eventData);
        public void OnModelEventMergeDeleteItem(ModelEventMergeDeleteItemData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeDeleteItem(game, gameView, this, eventData);
        public void OnModelEventMergeSpawnItem(ModelEventMergeSpawnItemData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeSpawnItem(game, gameView, this, eventData);
        public void OnModelEventMergeItemStatusChanged(ModelEventMergeItemStatusChangedData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeItemStatusChanged(game, gameView, this, eventData);
        public void OnModelEventMergeOrderDetailChanged(ModelEventMergeOrderDetailChangedData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeOrderDetailChanged(game, gameView, this, eventData);
        public void OnModelEventMergeOrderSortingChanged(ModelEventMergeOrderSortingChangedData eventData) => UIMergeOrderScrollerExt.OnModelEventMergeOrderSortingChanged(game, gameView, this, eventData);
    }
}
