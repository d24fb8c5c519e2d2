/*
 * Drives the merge-board UI over a MergeBoard model: it builds one item view per occupied cell,
 * keeps them in ItemViews keyed by item uuid, and converts between grid cells, board-local, world
 * and screen positions. The pointer handlers wired in CreateItemView turn taps into selection,
 * generator use or loot use, and turn drags into model move, merge or swap calls. For a plain
 * move, the view only animates to its new cell when the model's move event comes back. Model event
 * handlers create, delete, move and restyle views, and a four-per-second update refreshes order
 * markers and the idle merge hint. Initialize runs before OnFirstUpdate, which needs Board set,
 * and Unload tears the state down.
 */
using System.Collections;
using I2.Loc;
using RandomUtil;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// All state lives on the UIMergeBoardView passed in; these static methods keep none of their
    /// own, so every call must get the same boardView the handlers were wired with.
    /// </summary>
    public static class UIMergeBoardViewExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, MergeBoard board, string eventId)
        {
            boardView.IsOrderChanged = false;
            boardView.SelectedItem = 0;
            boardView.IsFirstTimeSelect = false;
            boardView.IsHaveDragged = false;
            // Starting the idle clock now means the merge hint cannot appear until two seconds
            // after the board opens.
            boardView.LastInteractTime = Time.time;
            // The generator is seeded from the event id's hash, so the seed depends only on that
            // string.
            var seed = eventId.GetHashCode();
            boardView.Random = new Generator(seed);
        }

        public static void OnFirstUpdate(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView)
        {
            // Views and the uuid map are cleared before the early return, so calling this again
            // rebuilds the board without leaving stale or duplicate views, and a null Board leaves
            // it empty.
            boardView.itemViewPool?.ReleaseAll();
            boardView.ItemViews?.Clear();

            if (boardView.Board == null)
            {
                return;
            }

            var board = boardView.Board;
            // Must run before CreateItemView, which sizes and places every view from GridSize and
            // Bounds.
            CalculateBoardSize(boardView);
            boardView.ItemViews ??= new System.Collections.Generic.Dictionary<uint, UIMergeBoardItemView>();

            var dimensions = board.GetDimensions();

            // spawn item views (as in original data order)
            for (int y = 0; y < dimensions.y; y++)
            {
                // Rows are the outer loop, so views are created row by row from y = 0.
                for (int x = 0; x < dimensions.x; x++)
                {
                    var mergeItem = board.GetBoardItem(x, y);
                    if (mergeItem != null)
                    {
                        // Creation at load uses an initialization spawn context, unlike the
                        // board-to-board or screen-to-board contexts that drive fly-in animations
                        // later.
                        var spawnContext = new MergeSpawnContextInitialization(x, y);
                        var itemView = CreateItemView(game, gameView, boardView, mergeItem, x, y, spawnContext);
                        boardView.ItemViews[mergeItem.uuid] = itemView;
                    }
                }
            }
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView)
        {
            // Check or stop hints
            CheckMergeHint(game, boardView);

            // Check if any item has changed state
            if (boardView.IsOrderChanged)
            {
                // IsOrderChanged is a dirty flag set by the order model events. Handling it here
                // means any number of order events between ticks cost only one pass over the
                // board.
                CheckAllOrderItemCompletions(game, gameView, boardView);
                boardView.IsOrderChanged = false;
            }
        }

        public static void Unload(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView)
        {
            // Stopping coroutines first halts move lerps and fly-in animations that still hold
            // item views, before those views go back to the pool.
            boardView.StopAllCoroutines();

            boardView.itemViewPool?.ReleaseAll();
            boardView.ItemViews?.Clear();
            boardView.SelectedItem = 0;
            boardView.HintItems = (0, 0);

            // release events
            boardView.onItemPress = null;
            // The board-level callbacks are nulled so listeners from this session aren't called
            // after unload.
            boardView.onItemRelease = null;
            boardView.onItemBeginDrag = null;
            boardView.onItemDrag = null;
            boardView.onItemEndDrag = null;
        }

        public static void SetSelectedItem(UIMergeBoardView boardView, uint itemUuid)
        {
            // A uuid of 0 means nothing is selected; every check of SelectedItem in this class
            // treats 0 that way.
            boardView.SelectedItem = itemUuid;

            if (itemUuid != 0)
            {
                var itemView = GetItemView(boardView, itemUuid);
                if (itemView != null)
                {
                    // parent the selectBox to the item's selectParent so it is relative to item's recttransform
                    boardView.selectBox.transform.SetParent(itemView.selectParent, false);
                    boardView.selectBox.transform.localPosition = Vector3.zero;
                    // Being the last sibling draws the selected item, with its select box child,
                    // on top of the other items in the same parent.
                    itemView.transform.SetAsLastSibling(); // Show above other items
                }
                else
                {
                    // we don't have the item view so we just move selectbox directly above it (we don't have the item view when it's moved to holding)
                    var itemCoordinate = boardView.Board.GetItemCoordinate(itemUuid);
                    // Falls back to the model's coordinate for the item, converted to a
                    // board-local cell centre, so the box still marks the right cell.
                    var itemPosition = GetBoardLocalPosByCoordinates(boardView, itemCoordinate.x, itemCoordinate.y);
                    boardView.selectBox.transform.SetParent(boardView.transform, false);
                    boardView.selectBox.transform.localPosition = itemPosition;
                }

                boardView.selectBox.gameObject.SetActive(true);
            }
            else
            {
                // Deselecting parks the box back under the board so it no longer follows any item
                // view.
                boardView.selectBox.transform.SetParent(boardView.transform, false);
                boardView.selectBox.gameObject.SetActive(false);
            }

            // Listeners are told of both selection and deselection; deselection passes 0.
            boardView.onItemSelect?.Invoke(itemUuid);
        }

        public static void PickUpItem(HouseGame game, UIMergeBoardView boardView, uint itemUuid, PointerEventData pointerData)
        {
            var itemView = GetItemView(boardView, itemUuid);
            if (itemView != null)
            {
                // The box is hidden while dragging; SetSelectedItem shows it again when the drop
                // is resolved.
                boardView.selectBox.gameObject.SetActive(false);

                // Reparenting to dragParent lifts the item out of the board's layout while it
                // follows the pointer. The position is still computed in boardParent's local
                // space.
                itemView.transform.SetParent(boardView.dragParent, false);
                itemView.transform.localPosition = ScreenToBoardPos(boardView, pointerData.position);
                UIMergeBoardItemViewExt.OnPickUp(itemView);
            }
        }

        public static void DragItem(HouseGame game, UIMergeBoardView boardView, uint itemUuid, PointerEventData pointerData)
        {
            var itemView = GetItemView(boardView, itemUuid);
            if (itemView != null)
            {
                var localpos = ScreenToBoardPos(boardView, pointerData.position);
                itemView.transform.localPosition = localpos;
            }
        }

        public static void EndItemDrag(HouseGame game, UIMergeBoardView boardView, uint itemUuid, PointerEventData pointerData)
        {
            var itemView = GetItemView(boardView, itemUuid);
            if (itemView != null)
            {
                // Back under boardParent, so the drop position and any return animation are in
                // board-local space.
                itemView.transform.SetParent(boardView.boardParent, false);

                var oldCoords = boardView.Board.GetItemCoordinate(itemUuid);
                var draggedItem = boardView.Board.GetBoardItemByUuid(itemUuid);

                var localpos = ScreenToBoardPos(boardView, pointerData.position);
                // For example, on a 7x7 board with 100-unit cells, a drop at local (-100, 0) maps
                // to cell (2, 3), and a drop left of the board gives x = -1, which the range check
                // below rejects.
                var newCoords = GetCoordinatesByLocalPos(boardView, localpos);
                Vector2Int dimensions = boardView.Board.GetDimensions();

                // handle outside of grid or same item
                if (newCoords == oldCoords
                    || newCoords.x < 0
                    || newCoords.x >= dimensions.x
                    || newCoords.y < 0
                    || newCoords.y >= dimensions.y
                    )
                {
                    // should move it back to its original positions
                    MoveItemViewToGridPos(boardView, itemView, oldCoords);
                    SetSelectedItem(boardView, itemUuid);
                    return;
                }

                // so by here we are at a new grid position within the board
                var targetItem = boardView.Board.GetBoardItem(newCoords.x, newCoords.y);
                if (targetItem == null)
                {
                    // handle moving item on grid
                    MergeHouseAISubControllerExt.MergeBoardMoveItem(game, oldCoords.x, oldCoords.y, newCoords.x, newCoords.y);
                    SetSelectedItem(boardView, itemUuid);
                    return;
                }

                // Merging is checked before the lock test, so a mergeable target is merged
                // whatever its status.
                if (MergeHouseAISubControllerExt.IsMergable(draggedItem, targetItem))
                {
                    // case merge
                    MergeHouseAISubControllerExt.MergeBoardMergeItems(game, oldCoords.x, oldCoords.y, newCoords.x, newCoords.y);
                    return;
                }

                // case swapping (target item locked)
                if (targetItem.status != MergeItemStatus.Default)
                {
                    // A target that isn't in Default status can't be swapped, so the dragged item
                    // animates back to its old cell.
                    MoveItemViewToGridPos(boardView, itemView, oldCoords);
                    SetSelectedItem(boardView, itemUuid);
                    return;
                }

                // otherwise swap!!
                MergeHouseAISubControllerExt.MergeBoardSwapItems(game, oldCoords.x, oldCoords.y, newCoords.x, newCoords.y);
            }
        }

        // used when item state doesn't allow to drag
        public static void ForceEndItemDrag(UIMergeBoardView boardView, uint itemUuid)
        {
            var itemView = GetItemView(boardView, itemUuid);
            if (itemView != null)
            {
                // Nothing else is changed here; the item view handles ending its own drag.
                UIMergeBoardItemViewExt.ForceEndDrag(itemView);
            }
        }

        public static void CheckAllOrderItemCompletions(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView)
        {
            var mergeEvent = game.mergeEventManager;
            var orders = mergeEvent.orders;
            // Without orders there is nothing to match against, and the markers are left as they
            // are.
            if (orders == null)
            {
                return;
            }

            var board = boardView.Board;
            Vector2Int dimensions = board.GetDimensions();
            for (int x = 0; x < dimensions.x; x++)
            {
                for (int y = 0; y < dimensions.y; y++)
                {
                    var mergeItem = board.GetBoardItem(x, y);
                    if (mergeItem != null)
                    {
                        var itemView = GetItemView(boardView, mergeItem.uuid);
                        if (itemView != null)
                        {
                            // An item is flagged only when it is in Default status and the current
                            // orders need its template; locked items never count.
                            bool isComplete = mergeItem.status == MergeItemStatus.Default && orders.IsNeedItem(mergeItem.templateId);
                            UIMergeBoardItemViewExt.SetIsCompleteOrder(itemView, isComplete);
                        }
                        else
                        {
                            // Every occupied cell should have a view in ItemViews; a miss is
                            // logged, and the rest of the board is still processed.
                            SkyDebug.LogError($"[{nameof(UIMergeBoardViewExt)}].{nameof(CheckAllOrderItemCompletions)} No ItemView found [{mergeItem.uuid}]");
                        }
                    }
                }
            }
        }

        public static UIMergeBoardItemView GetItemView(UIMergeBoardView boardView, uint itemUUID)
        {
            // The null-conditional makes a missing dictionary and an unknown uuid both return
            // null.
            if (boardView.ItemViews?.TryGetValue(itemUUID, out var itemView) == true)
            {
                return itemView;
            }

            return null;
        }

        /// <summary>
        /// Builds a one-cell-sized view for a template id with no board item behind it. It is not
        /// placed on the grid, given handlers or added to ItemViews, so the caller owns it.
        /// </summary>
        public static UIMergeBoardItemView CreateItemDummyView(UIMergeBoardView boardView, string itemTemplateId)
        {
            var itemTemplate = MBItemTemplate.GetById(itemTemplateId);
            if (itemTemplate == null)
            {
                return null;
            }

            UIMergeBoardItemView itemView = null;
            // A template's override prefab wins; the shared pool is only used when there is none
            // or its instantiation gives no view.
            if (itemTemplate.overridePrefab != null)
            {
                itemView = itemTemplate.overridePrefab.Instantiate<UIMergeBoardItemView>();
            }
            if (itemView == null)
            {
                itemView = boardView.itemViewPool.Get<UIMergeBoardItemView>();
            }

            if (itemView != null)
            {
                UIMergeBoardItemViewExt.InitializeDummyView(itemView, itemTemplateId);
                // dummy view starts at default grid size
                (itemView.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, boardView.GridSize.x);
                (itemView.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, boardView.GridSize.y);
                return itemView;
            }
            else
            {
                SkyDebug.LogError($"[UIMergeBoardViewExt].CreateItemDummyView Error instantiating item view");
            }

            return null;
        }

        public static void DestroyItemView(UIMergeBoardItemView itemView, string context = null)
        {
            if (itemView != null)
            {
                // Views are never destroyed directly; the request and its context go to the view,
                // and a null view is ignored.
                itemView.RequestDestroy(context);
            }
        }

        // --------------- Item event handlers

        static void OnItemPress(HouseGame game, UIMergeBoardView boardView, UIMergeBoardItemView itemView)
        {
            // Each press starts with no drag recorded; OnItemBeginDrag sets it if the pointer then
            // drags.
            boardView.IsHaveDragged = false;

            // Handle selecting items
            if (boardView.SelectedItem != itemView.ItemUUID)
            {
                if (boardView.SelectedItem != 0)
                {
                    // The old selection is cleared first, so if the pressed item turns out to be
                    // unselectable, nothing stays selected.
                    SetSelectedItem(boardView, 0);
                }

                // check for selectable status
                var itemData = boardView.Board.GetBoardItemByUuid(itemView.ItemUUID);
                if (itemData != null && itemData.status.IsSelectable())
                {
                    // Marks this press as the one that selected the item, so the matching release
                    // doesn't also activate it.
                    boardView.IsFirstTimeSelect = true;
                    SetSelectedItem(boardView, itemView.ItemUUID);
                }
            }
            else
            {
                // Pressing the already selected item clears the flag, so its release may activate
                // the item.
                boardView.IsFirstTimeSelect = false;
            }

            RecordInteraction(boardView);
        }

        static void OnItemRelease(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, UIMergeBoardItemView itemView)
        {
            // Only after selected and is single click and not dragged something
            if (!boardView.IsFirstTimeSelect && !boardView.IsHaveDragged)
            {
                var itemData = boardView.Board.GetBoardItemByUuid(itemView.ItemUUID);
                if (itemData is MergeGenItem)
                {
                    // let's check our energy on merge boards
                    var genItemTemplate = MBItemTemplate.GetById(itemData.templateId) as MBGenItemTemplate;
                    // A generator whose template can't be read as a generator template is treated
                    // as costing energy.
                    bool isCostEnergy = genItemTemplate == null || genItemTemplate.isCostEnergy;

                    // The checks run in order, and only the first that fails is reported: energy,
                    // then the generator's remaining charges, then a full board. Only when all
                    // pass is the spawner used.
                    if (game.mergeEventManager.GetEnergy() <= 0 && isCostEnergy)
                    {
                        UIMergeEnergyBuyDialogExt.OpenEnergyBuyDialog(game, gameView);
                        AudioUtil.PlaySound(ViewMergeUtil.Audio_MergeWarning);
                    }
                    else if (MergeHouseAISubControllerExt.GetMergeBoardGenItemChargesLeft(game, itemData as MergeGenItem) <= 0)
                    {
                        DebugUtil.AddFloatingText(ScriptLocalization.Merge.Recharging, 1.5f, itemView.transform.position, 0.5f, UIExtensions.GetCanvas(itemView.transform).worldCamera);
                        AudioUtil.PlaySound(ViewMergeUtil.Audio_MergeWarning);
                    }
                    else if (boardView.Board.IsFull())
                    {
                        DebugUtil.AddFloatingText(ScriptLocalization.Merge.BoardFull, 1.5f, itemView.transform.position, 0.5f, UIExtensions.GetCanvas(itemView.transform).worldCamera);
                        AudioUtil.PlaySound(ViewMergeUtil.Audio_MergeWarning);
                    }
                    else
                    {
                        var coords = boardView.Board.GetItemCoordinate(itemView.ItemUUID);
                        MergeHouseAISubControllerExt.MergeBoardUseSpawner(game, coords.x, coords.y);
                    }
                }
                else if (itemData != null)
                {
                    var itemTemplate = MBItemTemplate.GetById(itemData.templateId);
                    // Only loot items react to a second tap; other items do nothing on release.
                    if (itemTemplate is MBLootItemTemplate)
                    {
                        // use loot
                        var coords = boardView.Board.GetItemCoordinate(itemView.ItemUUID);
                        MergeHouseAISubControllerExt.MergeBoardUseLootItem(game, coords.x, coords.y);
                    }
                }
            }

            RecordInteraction(boardView);
        }

        static void OnItemBeginDrag(HouseGame game, UIMergeBoardView boardView, UIMergeBoardItemView itemView, PointerEventData eventData)
        {
            // Only the selected item can be dragged, so a drag that starts on an unselected item
            // just records the interaction.
            if (boardView.SelectedItem != 0 && boardView.SelectedItem == itemView.ItemUUID)
            {
                uint itemUuid = itemView.ItemUUID;
                MergeItem item = boardView.Board.GetBoardItemByUuid(itemUuid);
                if (item == null)
                {
                    SkyDebug.LogError($"[UIMergeEventViewExt].{nameof(OnItemBeginDrag)} Invalid MergeItem [{itemUuid}]");
                    return;
                }

                // Set before the status check, so even a refused drag stops the following release
                // from activating the item.
                boardView.IsHaveDragged = true;

                if (item.status.IsDraggable())
                {
                    PickUpItem(game, boardView, itemUuid, eventData);
                }
                else
                {
                    ForceEndItemDrag(boardView, itemUuid);
                }
            }

            RecordInteraction(boardView);
        }

        static void OnItemDrag(HouseGame game, UIMergeBoardView boardView, UIMergeBoardItemView itemView, PointerEventData eventData)
        {
            // Drag moves and drops are ignored for any item other than the current selection,
            // matching the gate in OnItemBeginDrag.
            if (boardView.SelectedItem != 0 && boardView.SelectedItem == itemView.ItemUUID)
            {
                DragItem(game, boardView, itemView.ItemUUID, eventData);
                RecordInteraction(boardView);
            }
        }

        static void OnItemEndDrag(HouseGame game, UIMergeBoardView boardView, UIMergeBoardItemView itemView, PointerEventData eventData)
        {
            if (boardView.SelectedItem != 0 && boardView.SelectedItem == itemView.ItemUUID)
            {
                EndItemDrag(game, boardView, itemView.ItemUUID, eventData);
                RecordInteraction(boardView);
            }
        }

        // -----------------------------------

        // Model events

        public static void OnModelEventMergeOrdersUpdated(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeOrdersUpdatedData eventData)
        {
            // Only marks orders dirty; OnUpdateFourFPS recomputes the markers on its next tick.
            boardView.IsOrderChanged = true;
        }

        public static void OnModelEventMergeOrderComplete(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeOrderCompleteData eventData)
        {
            boardView.IsOrderChanged = true;
            // Completing an order also counts as activity, which resets the idle timer for the
            // merge hint.
            RecordInteraction(boardView);
        }

        public static void OnModelEventMergeMoveItem(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeMoveItemData eventData)
        {
            if (eventData.item == null)
            {
                return;
            }

            var itemView = GetItemView(boardView, eventData.item.uuid);
            if (itemView != null)
            {
                MoveItemViewToGridPos(boardView, itemView, new Vector2Int(eventData.toX, eventData.toY));
                // Reapplying the current selection brings the moved item to the front and shows
                // the select box again, which PickUpItem hid.
                SetSelectedItem(boardView, boardView.SelectedItem);
            }
        }

        public static void OnModelEventMergeCreateItem(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeCreateItemData eventData)
        {
            SkyDebug.Log($"[UIMergeBoardViewExt].OnModelEventMergeCreateItem [{eventData.item.uuid}]");

            var dest = eventData.spawnContext.toBoardPos;
            // The view is created at its destination cell; the fly animations below only add the
            // trip from the source.
            var itemView = CreateItemView(game, gameView, boardView, eventData.item, dest.x, dest.y, eventData.spawnContext);
            boardView.ItemViews[eventData.item.uuid] = itemView;

            if (eventData.doAutoSelect)
            {
                SetSelectedItem(boardView, eventData.item.uuid);
            }

            // The destination is turned into a screen position once, and FlyTo gets it through a
            // lambda that returns this fixed value.
            var destBoardPos = GetBoardLocalPosByCoordinates(boardView, dest.x, dest.y);
            var destScreenPos = BoardToScreenPos(boardView, destBoardPos);

            if (eventData.spawnContext is MergeSpawnContextBoardToBoard mergeSpawnContextBoardToBoard)
            {
                // add vfx fly from original position
                var from = mergeSpawnContextBoardToBoard.fromBoardPos;
                var fromBoardPos = GetBoardLocalPosByCoordinates(boardView, from.x, from.y);
                var fromScreenPos = BoardToScreenPos(boardView, fromBoardPos);
                // Board-to-board spawns fly from the source cell's screen position;
                // screen-to-board spawns fly from a screen point the context already holds.
                boardView.StartCoroutine(UIMergeBoardItemViewExt.FlyTo(itemView, fromScreenPos, () => destScreenPos, null));
            }
            else if (eventData.spawnContext is MergeSpawnContextScreenToBoard mergeSpawnContextScreenToBoard)
            {
                // add vfx fly from original position
                var fromScreenPos = mergeSpawnContextScreenToBoard.fromScreenPos;
                boardView.StartCoroutine(UIMergeBoardItemViewExt.FlyTo(itemView, fromScreenPos, () => destScreenPos, null));
            }

            RecordInteraction(boardView);
        }

        public static void OnModelEventMergeDeleteItem(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeDeleteItemData eventData)
        {
            SkyDebug.Log($"[UIMergeBoardViewExt].OnModelEventMergeDeleteItem [{eventData.item.uuid}]");

            DestroyItemView(GetItemView(boardView, eventData.item.uuid), eventData.context);
            // The map entry is removed even if no view was found, so later lookups of this uuid
            // return null.
            boardView.ItemViews.Remove(eventData.item.uuid);

            // Deleting the selected item also clears the selection, so the select box isn't left
            // at an empty cell.
            if (boardView.SelectedItem == eventData.item.uuid)
            {
                // uncheck selected item
                SetSelectedItem(boardView, 0);
            }
        }

        public static void OnModelEventMergeSpawnItem(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeSpawnItemData eventData)
        {
            // play the same fly animation as when this item got created
            if (eventData.spawnedItem != null)
            {
                var from = eventData.spawnContext.fromBoardPos;
                // The destination comes from the board spawn context, and a new board-to-board
                // context is built for the view from the source and destination cells.
                var dest = ((MergeSpawnContextBoard)eventData.spawnContext).toBoardPos;
                var destBoardPos = GetBoardLocalPosByCoordinates(boardView, dest.x, dest.y);
                var destScreenPos = BoardToScreenPos(boardView, destBoardPos);
                var itemView = CreateItemView(game, gameView, boardView, eventData.spawnedItem, dest.x, dest.y, new MergeSpawnContextBoardToBoard(from.x, from.y, dest.x, dest.y));
                boardView.ItemViews[eventData.spawnedItem.uuid] = itemView;

                var fromBoardPos = GetBoardLocalPosByCoordinates(boardView, from.x, from.y);
                var fromScreenPos = BoardToScreenPos(boardView, fromBoardPos);

                boardView.StartCoroutine(UIMergeBoardItemViewExt.FlyTo(itemView, fromScreenPos, () => destScreenPos, null));
            }
        }

        public static void OnModelEventMergeGenCdRefreshed(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeGenCdRefreshedData eventData)
        {
            var itemView = GetItemView(boardView, eventData.uuid);
            if (itemView != null)
            {
                // The view refreshes its cooldown timer from the current model item.
                var item = boardView.Board.GetBoardItemByUuid(eventData.uuid);
                UIMergeBoardItemViewExt.RefreshCDTimer(itemView, item);
            }
        }

        public static void OnModelEventMergeItemStatusChanged(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeItemStatusChangedData eventData)
        {
            SkyDebug.Log($"[UIMergeBoardViewExt].OnModelEventMergeItemStatusChanged [{eventData.uuid}]");

            var itemView = GetItemView(boardView, eventData.uuid);
            if (itemView != null)
            {
                // Both statuses go to the view, so it can react to the change between them.
                UIMergeBoardItemViewExt.OnStatusChanged(itemView, eventData.oldStatus, eventData.newStatus);
            }
        }

        public static void OnModelEventMergeBoardLootGain(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, ModelEventMergeBoardLootGainData eventData)
        {
            if (eventData.loot == null)
            {
                return;
            }

            SkyDebug.Log($"[UIMergeBoardViewExt].{nameof(OnModelEventMergeBoardLootGain)} {eventData.loot}, [{eventData.x}, {eventData.y}]");

            // The loot's cell is turned into a screen position so a fly-up can start from that
            // cell.
            var boardPos = GetBoardLocalPosByCoordinates(boardView, eventData.x, eventData.y);
            var screenPos = BoardToScreenPos(boardView, boardPos);

            var lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            // Loot types that support fly-up fly from the cell; any other type is shown as a chest
            // opening holding just this loot.
            if (lootGainSubView.IsSupportFlyUp(eventData.loot.specType))
            {
                // show as loot flyup
                lootGainSubView.FlyUpLoot(game, gameView,
                    eventData.loot,
                    screenPos);
            }
            else
            {
                // show as chest opening
                UIChestOpeningViewExt.PlayChestOpening(game, gameView, new[] { eventData.loot });
            }
        }

        public static void OnItemAttachmentsChanged(HouseGame game, UIMergeBoardView boardView, UIMergeBoardItemView itemView, uint itemId)
        {
            // Only the selected item's attachment changes matter; selection listeners are told
            // again so they can refresh.
            if (boardView.SelectedItem == itemId)
            {
                // update target selection ring? (ie. if target is using cost)
                boardView.onItemSelect?.Invoke(itemId);
            }
        }

        // -------------

        public static Vector2 WorldToBoardPos(UIMergeBoardView boardView, Vector2 worldPos)
        {
            // Converts through boardParent's world-to-local matrix.
            return boardView.boardParent.worldToLocalMatrix * worldPos;
        }

        public static Vector2 BoardToWorldPos(UIMergeBoardView boardView, Vector2 boardLocalPos)
        {
            return boardView.boardParent.localToWorldMatrix * boardLocalPos;
        }

        public static Vector2 ScreenToBoardPos(UIMergeBoardView boardView, Vector2 screenPos)
        {
            // Screen to board-local conversion through boardParent's extension method; the drag
            // handlers use this for every pointer position.
            return boardView.boardParent.ScreenToLocalPoint(screenPos);
        }

        public static Vector2Int ScreenPosToCoordinates(UIMergeBoardView boardView, Vector2 screenPos)
        {
            var boardPos = ScreenToBoardPos(boardView, screenPos);
            // Coordinates may be negative or past the dimensions when the point lies off the
            // board; callers range-check them.
            return GetCoordinatesByLocalPos(boardView, boardPos);
        }

        public static Vector2 BoardToScreenPos(UIMergeBoardView boardView, Vector2 boardLocalPos)
        {
            // Uses the camera of boardParent's canvas to go from the board's world space to screen
            // pixels.
            var camera = boardView.boardParent.GetCanvas().worldCamera;

            var boardWorldPos = boardView.boardParent.localToWorldMatrix * boardLocalPos; // boardLocalPos applied to local matrix to make this localpos global
            return camera.WorldToScreenPoint(boardWorldPos);
        }

        static void CalculateBoardSize(UIMergeBoardView boardView)
        {
            // calculate grid size
            var rect = boardView.boardParent.GetRect();
            var rectSize = rect.size;
            var rectCenter = (Vector2)boardView.boardParent.transform.position;
            // Only the size of these bounds is used by the grid maths below: min minus center is
            // minus half the size, so the grid is laid out around boardParent's local origin.
            var bounds = new Bounds(rectCenter, rectSize);
            boardView.Bounds = bounds;

            var dimensions = boardView.Board.GetDimensions();
            // For example, a 700x700 rect on a 7x7 board gives 100x100 cells. A zero dimension
            // makes this float division give infinity.
            var gridSize = new Vector2(rectSize.x / dimensions.x, rectSize.y / dimensions.y);
            boardView.GridSize = gridSize;
        }

        static UIMergeBoardItemView CreateItemView(HouseGame game, HouseGameView gameView, UIMergeBoardView boardView, MergeItem mergeItem, int x, int y, MergeSpawnContext spawnContext)
        {
            // A null item or an unknown template returns null, and no view is made.
            if (mergeItem == null)
            {
                return null;
            }

            var itemTemplate = MBItemTemplate.GetById(mergeItem.templateId);
            if (itemTemplate == null)
            {
                return null;
            }

            UIMergeBoardItemView itemView = null;
            if (itemTemplate.overridePrefab != null)
            {
                itemView = itemTemplate.overridePrefab.Instantiate<UIMergeBoardItemView>();
            }
            if (itemView == null)
            {
                itemView = boardView.itemViewPool.Get<UIMergeBoardItemView>();
            }
            if (itemView != null)
            {
                // The view is initialized with the spawn context, so it knows how it came onto the
                // board.
                itemView.Initialize(boardView, mergeItem, spawnContext);

                // set initial size
                (itemView.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, boardView.GridSize.x);
                (itemView.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, boardView.GridSize.y);

                // Each callback is cleared before the handler is added, so a pooled view that is
                // reused never keeps handlers from an earlier use. Each lambda captures this game,
                // boardView and itemView.
                itemView.onPress = null;
                itemView.onPress += () => OnItemPress(game, boardView, itemView);

                itemView.onRelease = null;
                itemView.onRelease += () => OnItemRelease(game, gameView, boardView, itemView);

                itemView.onBeginDrag = null;
                itemView.onBeginDrag += (eventData) => OnItemBeginDrag(game, boardView, itemView, eventData);

                itemView.onDrag = null;
                itemView.onDrag += (eventData) => OnItemDrag(game, boardView, itemView, eventData);

                itemView.onEndDrag = null;
                itemView.onEndDrag += (eventData) => OnItemEndDrag(game, boardView, itemView, eventData);

                itemView.onAttachmentsChanged = null;
                itemView.onAttachmentsChanged += (eventData) => { OnItemAttachmentsChanged(game, boardView, itemView, eventData); };

                itemView.transform.SetParent(boardView.boardParent, false);
                // New views go first among siblings, behind the items already there, so a selected
                // item raised with SetAsLastSibling stays on top.
                itemView.transform.SetAsFirstSibling();

                var pos = GetBoardLocalPosByCoordinates(boardView, x, y);
                itemView.transform.localPosition = pos;

                // some default visual data
                bool isComplete = mergeItem.status == MergeItemStatus.Default && game.mergeEventManager.orders.IsNeedItem(mergeItem.templateId);
                UIMergeBoardItemViewExt.SetIsCompleteOrder(itemView, isComplete);

                return itemView;
            }
            else
            {
                SkyDebug.LogError($"[UIMergeBoardViewExt].{nameof(CreateItemView)} Error creating {nameof(UIMergeBoardItemView)}");
            }

            return null;
        }

        /// <summary>
        /// Inverse of GetBoardLocalPosByCoordinates: the offset from the board's lower-left corner
        /// is divided by cell size. FloorToInt makes points left of or below the board negative,
        /// where truncation would give 0.
        /// </summary>
        static Vector2Int GetCoordinatesByLocalPos(UIMergeBoardView boardView, Vector2 boardPos)
        {
            Bounds bounds = boardView.Bounds;
            var boardOriginPos = bounds.min - bounds.center; // board's lower left corner
            Vector2 gridSize = boardView.GridSize;

            int x = Mathf.FloorToInt((boardPos.x - boardOriginPos.x) / gridSize.x);
            int y = Mathf.FloorToInt((boardPos.y - boardOriginPos.y) / gridSize.y);

            return new Vector2Int(x, y);
        }

        public static Vector2 GetBoardLocalPosByCoordinates(UIMergeBoardView boardView, int x, int y)
        {
            // bottom left corner of board
            Vector2 boardOriginPos = boardView.Bounds.min - boardView.Bounds.center;
            // tile grid size
            Vector2 gridSize = boardView.GridSize;

            // bottom left corner of board + half of grid size * tile offset
            return boardOriginPos + new Vector2(gridSize.x * (x + 0.5f), gridSize.y * (y + 0.5f));
        }

        static void MoveItemViewToGridPos(UIMergeBoardView boardView, UIMergeBoardItemView itemView, Vector2Int targetPos)
        {
            // Move the ItemView to the target position in the grid
            var targetBoardPos = GetBoardLocalPosByCoordinates(boardView, targetPos.x, targetPos.y);

            // separate coroutine allow multiple inflight lerp
            boardView.StartCoroutine(HandleMoveItemViewToBoardPos(boardView, itemView, targetBoardPos));
        }

        /// <summary>
        /// Runs for about 0.13 seconds, easing the item from where it is now toward the target with
        /// an InQuad curve, then tells the view it has been placed.
        /// </summary>
        static IEnumerator HandleMoveItemViewToBoardPos(UIMergeBoardView boardView, UIMergeBoardItemView itemView, Vector2 targetBoardPos)
        {
            var duration = 0.13f; // Duration of the lerp in seconds
            var startPos = (Vector2)itemView.transform.localPosition;

            // Time steps by the frame delta, so a frame longer than the duration ends the loop
            // after the first step.
            for (float elapsedTime = 0f; elapsedTime < duration; elapsedTime += Time.deltaTime)
            {
                float t = DG.Tweening.DOVirtual.EasedValue(0, 1, elapsedTime / duration, DG.Tweening.Ease.InQuad);
                Vector2 currentPosition = Vector2.Lerp(startPos, targetBoardPos, t);
                itemView.transform.localPosition = currentPosition;
                yield return null; // Wait for next frame
            }

            // Ensure the itemView is at the final position after lerping
            itemView.transform.localPosition = targetBoardPos;

            UIMergeBoardItemViewExt.OnPlacedDown(itemView);
        }

        static void RecordInteraction(UIMergeBoardView boardView)
        {
            // Every handled press, release, drag and spawn updates this time, which CheckMergeHint
            // compares against.
            boardView.LastInteractTime = Time.time;
        }

        static void CheckMergeHint(HouseGame game, UIMergeBoardView boardView)
        {
            // A hint only runs after more than two seconds with no interaction; any newer
            // interaction stops a hint that is showing.
            if (boardView.LastInteractTime < Time.time - 2f)
            {
                // When the merge event view is not the front overlay, the idle time is reset, so
                // this check waits another two seconds before trying again.
                if (!(MetaManager.instance.view.GetSubView<OverlaySubView>().GetFrontOverlay() is UIMergeEventView))
                {
                    boardView.LastInteractTime = Time.time; // debounce to not attempt constantly
                    StopMergeHint(boardView);
                    return;
                }

                // A running hint has a nonzero first uuid, so the mergeable-pair search happens
                // only when no hint is active.
                if (boardView.HintItems.Item1 == 0u)
                {
                    var (itemUuid1, itemUuid2) = MergeHouseAISubControllerExt.FindFirstMergableItems(game);
                    StartMergeHint(boardView, itemUuid1, itemUuid2);
                }
            }
            else
            {
                StopMergeHint(boardView);
            }
        }

        static void StartMergeHint(UIMergeBoardView boardView, uint uuid1, uint uuid2)
        {
            // Any earlier hint is turned off first, so at most one pair animates at a time.
            StopMergeHint(boardView);

            var itemView1 = GetItemView(boardView, uuid1);
            var itemView2 = GetItemView(boardView, uuid2);

            // If either view is missing, HintItems stays zero and the next tick searches again.
            if (itemView1 != null && itemView2 != null)
            {
                itemView1.anim.SetBool(ViewMergeUtil.ANIM_IS_HINT, true);
                itemView2.anim.SetBool(ViewMergeUtil.ANIM_IS_HINT, true);

                // rotate hintPivot to point directly towards each other
                var toOther = (Vector2)(itemView2.transform.position - itemView1.transform.position);
                // LookRotation with forward as the view axis turns each item's hintLookAt so its
                // up direction points at the other item in the board plane, and the second item
                // gets the opposite direction.
                var lookRot = Quaternion.LookRotation(Vector3.forward, toOther);
                itemView1.hintLookAt.rotation = lookRot;

                var lookOppRot = Quaternion.LookRotation(Vector3.forward, -toOther);
                itemView2.hintLookAt.rotation = lookOppRot;

                boardView.HintItems = (uuid1, uuid2);
            }
        }

        static void StopMergeHint(UIMergeBoardView boardView)
        {
            // A zero first uuid means no hint is running, so there is nothing to stop.
            if (boardView.HintItems.Item1 != 0u)
            {
                var item1 = boardView.HintItems.Item1;
                var item2 = boardView.HintItems.Item2;

                var itemView1 = GetItemView(boardView, item1);
                var itemView2 = GetItemView(boardView, item2);

                if (itemView1 != null)
                {
                    itemView1.anim.SetBool(ViewMergeUtil.ANIM_IS_HINT, false);
                }

                if (itemView2 != null)
                {
                    itemView2.anim.SetBool(ViewMergeUtil.ANIM_IS_HINT, false);
                }

                // Cleared even when the views are gone, so a new hint can start on a later tick.
                boardView.HintItems = (0, 0);
            }
        }
    }
}
