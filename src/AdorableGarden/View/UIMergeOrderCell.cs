/*
 * A scroller cell for one merge order, holding object pools for the order's items and rewards and
 * a unit sprite with its anchor. Initialize stores the game, view and order id, then passes the
 * cell and a unit parent to UIMergeOrderCellExt. Every other method forwards there too, some
 * without the game and view. The creation and removal methods return the Ext's IEnumerator to
 * their caller, along with an isInstant flag.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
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
    /// UIMergeOrderCellExt holds its logic.
    /// </summary>
    public partial class UIMergeOrderCell : EnhancedScrollerCellView
    {
        /// <summary>
        /// An int set from outside. Nothing in this class reads it.
        /// </summary>
        public int ItemStatusFlag { get; set; }
        public uint OrderId { get; set; }
        public UnitSprite UnitSprite { get; set; }
        public Anchor UnitSpriteAnchor;
        public Button button;
        public UIObjectPool itemPool;
        public Transform locUnit;
        public Action<uint> onClick;
        public GameObjectPoolChild poolChild;
        public UIObjectPool rewardPool;

        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, uint orderId, Transform unitParent)
        {
            this.game = game;
            this.gameView = gameView;
            // Set before the Ext call, so OrderId already names this order while the cell is being
            // set up.
            OrderId = orderId;
            UIMergeOrderCellExt.Initialize(game, gameView, this, orderId, unitParent);
        }

        /// <summary>
        /// Unload, OnButtonClick, SetDisplay, GetOrderItemTransform and the order methods pass only
        /// the cell, not the game and view.
        /// </summary>
        public void Unload() => UIMergeOrderCellExt.Unload(this);
        public void OnButtonClick() => UIMergeOrderCellExt.OnButtonClick(this);
        public void SetDisplay(bool isDisplay) => UIMergeOrderCellExt.SetDisplay(this, isDisplay);
        /// <summary>
        /// Only this method forwards the stored game and view along with the cell. It is
        /// null-dependent on Initialize having run first.
        /// </summary>
        public void RefreshCompletionStatus(MergeOrder order) => UIMergeOrderCellExt.RefreshCompletionStatus(game, gameView, this, order);
        public Transform GetOrderItemTransform(string itemTemplateId) => UIMergeOrderCellExt.GetOrderItemTransform(this, itemTemplateId);
        public IEnumerator OnOrderCreated(bool isInstant) => UIMergeOrderCellExt.OnOrderCreated(this, isInstant);
        public IEnumerator OnOrderRemoved(bool isInstant) => UIMergeOrderCellExt.OnOrderRemoved(this, isInstant);
        public void OnOrderComplete(LootChest[] rewards) => UIMergeOrderCellExt.OnOrderComplete(this, rewards);
    }
}
