/*
 * Draws a merge board and turns pointer input and model events into view changes. Initialize
 * stores the game, its view and the MergeBoard, then has UIMergeBoardViewExt set the board up for
 * an event id. Every other method forwards to that extension, most of them adding the stored game
 * and gameView. The public properties hold the board's working state between calls: item views by
 * uuid, the selected item, a hint pair, drag and order flags, the last interaction time and a
 * random generator. The last group of methods converts positions between world, board-local,
 * screen and grid-cell space.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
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
    /// UIMergeBoardViewExt holds its logic.
    /// </summary>
    public partial class UIMergeBoardView : MonoBehaviour
    {
        public UIObjectPool mergeVfxPool;
        /// <summary>
        /// Set in Initialize before the extension runs, and also passed to it as an argument, so
        /// both routes see the same MergeBoard.
        /// </summary>
        public MergeBoard Board { get; set; }
        public Bounds Bounds { get; set; }
        public Vector2 GridSize { get; set; }
        /// <summary>
        /// Two item uuids, the same uint key type that ItemViews and SelectedItem use.
        /// </summary>
        public (uint, uint) HintItems { get; set; }
        public bool IsFirstTimeSelect { get; set; }
        public bool IsHaveDragged { get; set; }
        public bool IsOrderChanged { get; set; }
        public Dictionary<uint, UIMergeBoardItemView> ItemViews { get; set; }
        public float LastInteractTime { get; set; }
        public Generator Random { get; set; }
        public uint SelectedItem { get; set; }
        public Transform boardParent;
        public Transform dragParent;
        public UIObjectPool itemViewPool;
        public Action<UIMergeBoardItemView, PointerEventData> onItemBeginDrag;
        public Action<UIMergeBoardItemView, PointerEventData> onItemDrag;
        public Action<UIMergeBoardItemView, PointerEventData> onItemEndDrag;
        public Action<UIMergeBoardItemView> onItemPress;
        public Action<UIMergeBoardItemView> onItemRelease;
        public Action<uint> onItemSelect;
        public GameObject selectBox;

        /// <summary>
        /// Private and supplied to the extension on each call. Any method called before Initialize
        /// passes null for both.
        /// </summary>
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, MergeBoard board, string eventId)
        {
            this.game = game;
            this.gameView = gameView;
            Board = board;
            UIMergeBoardViewExt.Initialize(game, gameView, this, board, eventId);
        }

        /// <summary>
        /// OnFirstUpdate and OnUpdateFourFPS are not Unity messages; they run only when an owner
        /// calls them.
        /// </summary>
        public void OnFirstUpdate() => UIMergeBoardViewExt.OnFirstUpdate(game, gameView, this);
        public void OnUpdateFourFPS() => UIMergeBoardViewExt.OnUpdateFourFPS(game, gameView, this);
        public void Unload() => UIMergeBoardViewExt.Unload(game, gameView, this);
        /// <summary>
        /// Takes only this view; the game is not passed, unlike the pick-up and drag methods below.
        /// </summary>
        public void SetSelectedItem(uint itemUuid) => UIMergeBoardViewExt.SetSelectedItem(this, itemUuid);
        /// <summary>
        /// PickUpItem, DragItem and EndItemDrag follow Unity's begin, drag and end pointer
        /// callbacks for one item uuid, each with the game attached.
        /// </summary>
        public void PickUpItem(uint itemUuid, PointerEventData pointerData) => UIMergeBoardViewExt.PickUpItem(game, this, itemUuid, pointerData);
        public void DragItem(uint itemUuid, PointerEventData pointerData) => UIMergeBoardViewExt.DragItem(game, this, itemUuid, pointerData);
        public void EndItemDrag(uint itemUuid, PointerEventData pointerData) => UIMergeBoardViewExt.EndItemDrag(game, this, itemUuid, pointerData);
        /// <summary>
        /// Ends a drag with only the uuid: no pointer data and no game.
        /// </summary>
        public void ForceEndItemDrag(uint itemUuid) => UIMergeBoardViewExt.ForceEndItemDrag(this, itemUuid);
        public void CheckAllOrderItemCompletions() => UIMergeBoardViewExt.CheckAllOrderItemCompletions(game, gameView, this);
        public UIMergeBoardItemView GetItemView(uint itemUUID) => UIMergeBoardViewExt.GetItemView(this, itemUUID);
        public UIMergeBoardItemView CreateItemDummyView(string itemTemplateId) => UIMergeBoardViewExt.CreateItemDummyView(this, itemTemplateId);
        public void OnModelEventMergeOrdersUpdated(ModelEventMergeOrdersUpdatedData eventData) => UIMergeBoardViewExt.OnModelEventMergeOrdersUpdated(game, gameView, this, eventData);
        public void OnModelEventMergeOrderComplete(ModelEventMergeOrderCompleteData eventData) => UIMergeBoardViewExt.OnModelEventMergeOrderComplete(game, gameView, this, eventData);
        /// <summary>
        /// UIMergeEventView subscribes this handler and OnModelEventMergeGenCdRefreshed directly on
        /// the game while it is open, instead of routing them through itself.
        /// </summary>
        public void OnModelEventMergeMoveItem(ModelEventMergeMoveItemData eventData) => UIMergeBoardViewExt.OnModelEventMergeMoveItem(game, gameView, this, eventData);
        public void OnModelEventMergeCreateItem(ModelEventMergeCreateItemData eventData) => UIMergeBoardViewExt.OnModelEventMergeCreateItem(game, gameView, this, eventData);
        public void OnModelEventMergeDeleteItem(ModelEventMergeDeleteItemData eventData) => UIMergeBoardViewExt.OnModelEventMergeDeleteItem(game, gameView, this, eventData);
        public void OnModelEventMergeSpawnItem(ModelEventMergeSpawnItemData eventData) => UIMergeBoardViewExt.OnModelEventMergeSpawnItem(game, gameView, this, eventData);
        public void OnModelEventMergeGenCdRefreshed(ModelEventMergeGenCdRefreshedData eventData) => UIMergeBoardViewExt.OnModelEventMergeGenCdRefreshed(game, gameView, this, eventData);
        public void OnModelEventMergeItemStatusChanged(ModelEventMergeItemStatusChangedData eventData) => UIMergeBoardViewExt.OnModelEventMergeItemStatusChanged(game, gameView, this, eventData);
        public void OnModelEventMergeBoardLootGain(ModelEventMergeBoardLootGainData eventData) => UIMergeBoardViewExt.OnModelEventMergeBoardLootGain(game, gameView, this, eventData);
        /// <summary>
        /// Receives the item view together with the uint id. Unlike most handlers here, it gets the
        /// game but not gameView.
        /// </summary>
        public void OnItemAttachmentsChanged(UIMergeBoardItemView itemView, uint itemId) => UIMergeBoardViewExt.OnItemAttachmentsChanged(game, this, itemView, itemId);
        public Vector2 WorldToBoardPos(Vector2 worldPos) => UIMergeBoardViewExt.WorldToBoardPos(this, worldPos);
        public Vector2 BoardToWorldPos(Vector2 boardLocalPos) => UIMergeBoardViewExt.BoardToWorldPos(this, boardLocalPos);
        public Vector2 ScreenToBoardPos(Vector2 screenPos) => UIMergeBoardViewExt.ScreenToBoardPos(this, screenPos);
        /// <summary>
        /// Returns a cell as integers; GetBoardLocalPosByCoordinates goes the other way, from a
        /// cell to a board-local point.
        /// </summary>
        public Vector2Int ScreenPosToCoordinates(Vector2 screenPos) => UIMergeBoardViewExt.ScreenPosToCoordinates(this, screenPos);
        public Vector2 BoardToScreenPos(Vector2 boardLocalPos) => UIMergeBoardViewExt.BoardToScreenPos(this, boardLocalPos);
        public Vector2 GetBoardLocalPosByCoordinates(int x, int y) => UIMergeBoardViewExt.GetBoardLocalPosByCoordinates(this, x, y);
    }
}
