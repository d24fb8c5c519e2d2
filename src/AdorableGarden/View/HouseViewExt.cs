using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using System.Collections.Generic;
using System;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using System.Linq;
using Miraren.AdorableGarden.Template;
using System.Collections;
namespace Miraren.AdorableGarden.View
{
    public static partial class HouseViewExt 
    {
        /// <summary>
        /// Per-surface-chain stack stride used by <see cref="ApplySortingOrdersFromCurrentMap"/>.
        /// Must be greater than the greatest chain order so <c>chainOrder</c> can
        /// never bleed into the next rank's <c>rank*STACK_STRIDE</c> band.
        /// </summary>
        public const int STACK_STRIDE = 64;

        // Cap on surface-resolve convergence iterations inside SortItems.
        private const int maxResolveIterations = 6;

        #region IHouseSubView Life Cycle

        /// <summary>
        /// Initialize house view.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, HouseView houseView)
        {
            var house = game.houseManager.GetHouse(houseView.HouseType);
            if (house == null)
            {
                return;
            }
            
            var houseCamera = gameView.GetSubView<CameraSubView>().cameraCtrl as HouseCameraControl;
            var camera = houseCamera.GetCameraByHouseType(houseView.HouseType);
            houseView.Camera = camera;
            // This gives world units per screen pixel for the orthographic camera. Example: size 5
            // on a 1080-pixel screen gives 10 / 1080, which is about 0.0093.
            houseView.ScreenSizeScale = camera.orthographicSize * 2f / Screen.height;

            List<HouseDecorContainer> houseDecorSprites = new List<HouseDecorContainer>();
            foreach (var i in house.decorsInUse)
            {
                foreach (var j in i.Value)
                {
                    var decor = CreateDecorSprite(game, gameView, houseView, j.instanceId, false);
                    houseDecorSprites.Add(decor);
                }
            }

            // All decor sprites are created first, so the single bulk sort sees every surface at
            // once.
            SortItemsBulkInit(houseView);

            if (houseView.DragCatcher != null)
            {
                // Listeners are removed before they are added, so re-initializing never stacks
                // duplicate handlers.
                houseView.DragCatcher.onBeginDrag.RemoveAllListeners();
                houseView.DragCatcher.onBeginDrag.AddListener(eventData =>
                {
                    OnDragCatcherBeginDrag(houseView, eventData);
                });
                houseView.DragCatcher.onDrag.RemoveAllListeners();
                houseView.DragCatcher.onDrag.AddListener(eventData =>
                {
                    OnDragCatcherDrag(gameView, houseView, eventData);
                });
                houseView.DragCatcher.onEndDrag.RemoveAllListeners();
                houseView.DragCatcher.onEndDrag.AddListener(eventData =>
                {
                    OnDragCatcherEndDrag(gameView, houseView, eventData);
                });
                // The catcher stays non-interactable until an edit starts. It then forwards drags
                // to whichever object is being edited.
                houseView.DragCatcher.SetIsInteractable(false);
            }
        }

        private static void OnDragCatcherBeginDrag(HouseView houseView, PointerEventData eventData)
        {
            if (houseView.EditingObj is HouseDecorContainer decorContainer)
            {
                OnDecorBeginDrag(houseView, decorContainer, eventData);
                return;
            }

            if (houseView.EditingObj is UnitView unitView)
            {
                OnUnitBeginDrag(houseView, unitView, eventData);
            }
        }

        private static void OnDragCatcherDrag(HouseGameView gameView, HouseView houseView, PointerEventData eventData)
        {
            if (houseView.EditingObj is HouseDecorContainer decorContainer)
            {
                OnDecorDrag(gameView, houseView, decorContainer, eventData);
                return;
            }

            if (houseView.EditingObj is UnitView unitView)
            {
                OnUnitDrag(gameView, houseView, unitView, eventData);
            }
        }

        private static void OnDragCatcherEndDrag(HouseGameView gameView, HouseView houseView, PointerEventData eventData)
        {
            if (houseView.EditingObj is HouseDecorContainer decorContainer)
            {
                OnDecorEndDrag(gameView, houseView, decorContainer, eventData);
                return;
            }

            if (houseView.EditingObj is UnitView unitView)
            {
                OnUnitEndDrag(gameView, houseView, unitView, eventData);
            }
        }

        /// <summary>
        /// Bulk resort. Syncs Physics2D so surface raycasts see a
        /// consistent world state, then runs a full sort pass.
        /// </summary>
        public static void SortItemsBulkInit(HouseView houseView)
        {
            // Transforms that were just moved are not visible to Physics2D queries until they are
            // synced, so the surface raycasts would otherwise use stale positions.
            Physics2D.SyncTransforms();
            SortItems(houseView, null, 0L);
        }

        /// <summary>
        /// Cleanup house view.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        public static void OnUnload(HouseGame game, HouseGameView gameView, HouseView houseView)
        {
            // The chain scratch collections are static and shared by every house view. They are
            // cleared here along with this view's maps.
            houseView.SurfaceParentByInstance.Clear();
            houseView.SurfaceChildrenByInstance.Clear();
            houseView.SortBuffer.Clear();
            // Clear each per-layer bucket's contents but keep the container alive so the next
            // SortItems call can reuse it without re-allocating.
            foreach (var kvp in houseView.SortLayerBuckets)
            {
                kvp.Value.Clear();
            }
            houseView.OwnYRankByInstance.Clear();
            chainOrderByInstance_.Clear();
            chainOrderQueue_.Clear();
            chainOrderSortedSiblings_.Clear();
            houseView.vfxDecorCreatePool?.ReleaseAll();
            if (houseView.Items != null)
            {
                foreach (Transform itemTrans in houseView.Items)
                {
                    var unitView = itemTrans.GetComponent<UnitView>();
                    if (unitView != null)
                    {
                        unitView.EventPressed.RemoveAllListeners();
                        unitView.EventBeginDrag.RemoveAllListeners();
                        unitView.EventDrag.RemoveAllListeners();
                        unitView.EventEndDrag.RemoveAllListeners();
                    }
                }
                houseView.Items.Clear();
            }
            houseView.HouseObjects?.Clear();
        }

        /// <summary>
        /// Get decor sprite by decor instance ID.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static HouseDecorContainer GetDecorSprite(HouseGame game, HouseGameView gameView, HouseView houseView, long instanceId)
        {
            return GetHouseObjectView(houseView, instanceId) as HouseDecorContainer;
        }

        /// <summary>
        /// Get first decor container by decor type. (Used to call pending house decor's item)
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="decorType"></param>
        /// <returns></returns>
        public static HouseDecorContainer GetFirstDecorContainerByType(HouseGame game, HouseGameView gameView, HouseView houseView, HouseDecorType decorType)
        {
            if (houseView.HouseObjects != null)
            {
                // The result depends on the enumeration order of HouseObjects.
                foreach (var item in houseView.HouseObjects)
                {
                    if (item.Value is HouseDecorContainer decorContainer)
                    {
                        var c = (decorContainer as HouseDecorContainer);
                        var template = HouseDecorTemplate.GetById(c.DecorId);
                        if (template.decorType == decorType)
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }

        #endregion IHouseSubView Life Cycle

        #region HouseView View Event

        /// <summary>
        /// Handle when the view is shown.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        public static void OnViewDisplayChanged(HouseGame game, HouseGameView gameView, HouseView houseView, bool isDisplay)
        {
            // Hiding the view ends any edit in progress.
            if (isDisplay == false)
            {
                houseView.OnHouseDecorEditEnd();
            }
        }

        /// <summary>
        /// Handle when the display category is changed.
        /// </summary>
        /// <param name="eventData"></param>
        public static void OnViewEventHouseDisplayCategoryChanged(HouseGame game, HouseGameView gameView, HouseView houseView, ViewEventHouseDisplayCategoryChangedData eventData)
        {
            // Switching to another display category ends any edit in progress.
            if (eventData.newCategory != houseView.HouseType.category)
            {
                houseView.OnHouseDecorEditEnd();
            }
        }

        #endregion HouseView View Event

        #region HouseView Model Event

        /// <summary>
        /// Handle when the decor is created.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorInstanceCreated(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorInstanceCreatedData eventData)
        {
            if (eventData.houseType != houseView.HouseType)
            {
                return;
            }

            // The display VFX is played only in categories where decor cannot be moved.
            var decorSprite = CreateDecorSprite(game, gameView, houseView, eventData.instanceId, eventData.isPlayVfx && !eventData.houseType.category.IsSupportDecorMove());
            SortItemsBulkInit(houseView);
            SkyDebug.Log($"[HouseViewExt].OnModelEventHouseDecorInstanceCreated {eventData.houseType}: {decorSprite?.DecorId}");
        }

        /// <summary>
        /// Handle when the decor is moved.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorInstanceMoved(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorInstanceMovedData eventData)
        {
            if (eventData.houseType != houseView.HouseType)
            {
                return;
            }
            // A move from the model re-resolves every item.
            SortItems(houseView, null, 0L);
        }

        /// <summary>
        /// Handles flip orientation applied for unit.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseUnitFlipped(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseUnitFlippedData eventData)
        {
            FlipHouseItem(game, gameView, houseView, eventData.houseType, eventData.instanceId);
        }

        /// <summary>
        /// Handle decor flip event.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorFlipped(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorFlippedData eventData)
        {
            FlipHouseItem(game, gameView, houseView, eventData.houseType, eventData.instanceId);
        }

        /// <summary>
        /// Handle when the decor is removed from the room.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorInstanceRemoved(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorInstanceRemovedData eventData)
        {
            if (eventData.houseType != houseView.HouseType)
            {
                return;
            }

            RemoveDecor(game, gameView, houseView, eventData.instanceId);
        }

        /// <summary>
        /// On decor sorting changed
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorSortingChanged(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorSortingChangedData eventData)
        {
            if (eventData.houseType != houseView.HouseType)
            {
                return;
            }
            var decorSprite = houseView.GetDecorSprite(eventData.decorInstanceId);
            // The resort then re-ranks the item with its new layer and order.
            decorSprite.SetSorting(eventData.sortLayer, eventData.sortOrder);
            SortItems(houseView, null, 0L);
        }

        /// <summary>
        /// Handle when a decor preview asset is created.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorPreviewCreated(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorPreviewCreatedData eventData)
        {
            if (eventData.houseType != houseView.HouseType)
            {
                return;
            }

            var decorSprite = CreateDecorSprite(game, gameView, houseView, 0L, false);
            SortItemsBulkInit(houseView);
            if (decorSprite?.anim != null)
            {
                decorSprite.anim.SetTrigger("Ping");
            }
            // The create VFX for a preview is played only in the decor shop.
            if (houseView.HouseType == HouseType.DecorShop)
            {
                if (decorSprite?.spriteRndr?.sprite != null)
                {
                    PlayDecorCreateVfx(decorSprite, houseView);
                }
            }
        }

        /// <summary>
        /// Handle when a decor preview asset is going to be removed.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="eventData"></param>
        public static void OnModelEventHouseDecorPreviewRemoved(HouseGame game, HouseGameView gameView, HouseView houseView, ModelEventHouseDecorPreviewRemovedData eventData)
        {
            if (eventData.houseType != houseView.HouseType)
            {
                return;
            }

            RemoveDecor(game, gameView, houseView, 0L);
        }

        #endregion HouseView Model Event

        #region Decor Edit

        /// <summary>
        /// Start decor editing in the house.
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="uiView"></param>
        public static void OnHouseDecorEditStart(HouseGame game, HouseGameView gameView, HouseView houseView, UIHouseView uiView, long instanceId)
        {
            if (houseView == null)
            {
                return;
            }
            // Request houses never enter edit mode. Their decor only pings when clicked.
            if (houseView.HouseType != HouseType.Request)
            {
                if (houseView.EditingObj != null)
                {
                    OnHouseDecorEditEnd(game, gameView, houseView, pingChain: false);
                }
                var editingObj = GetHouseObjectView(houseView, instanceId);
                SkyDebug.Log($"[HouseViewExt].OnHouseDecorEditStart [{houseView.HouseType}] {editingObj}");
                houseView.EditingObj = editingObj;
                houseView.IsEditingObjMoved = false;
                houseView.houseUIView = uiView;
                var anim = editingObj?.GetAnimator();
                if (anim != null)
                {
                    anim.SetTrigger("Ping");
                }
                // Every other object is made non-interactable while editing, so pointer input
                // reaches only the edited object and the drag catcher.
                foreach (var item in houseView.HouseObjects)
                {
                    if (item.Value != editingObj)
                    {
                        item.Value?.SetIsInteractable(false);
                    }
                }
                // Enable drag listeners
                if (houseView.DragCatcher != null)
                {
                    houseView.DragCatcher.SetIsInteractable(true);
                }
                if (houseView.DragBoundsColl != null)
                {
                    houseView.DragBoundsColl.enabled = true;
                }
            }
        }

        /// <summary>
        /// End decor editing in the house.
        /// </summary>
        public static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, HouseView houseView)
        {
            OnHouseDecorEditEnd(game, gameView, houseView, pingChain: true);
        }

        /// <summary>
        /// Ends decor editing; <paramref name="pingChain"/> controls whether the surface
        /// chain of the edited object is pinged as well.
        /// </summary>
        private static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, HouseView houseView, bool pingChain)
        {
            if (houseView.EditingObj != null)
            {
                SkyDebug.Log($"[HouseViewExt].OnHouseDecorEditEnd [{houseView.HouseType}] {houseView.EditingObj}");

                foreach (var item in houseView.HouseObjects)
                {
                    if (item.Value != houseView.EditingObj)
                    {
                        item.Value?.SetIsInteractable(true);
                    }
                }
                // Disable drag listeners
                if (houseView.DragCatcher != null)
                {
                    houseView.DragCatcher.SetIsInteractable(false);
                }
                if (houseView.DragBoundsColl != null)
                {
                    houseView.DragBoundsColl.enabled = false;
                }

                var editingObj = houseView.EditingObj;
                if (editingObj is HouseDecorContainer decorContainer)
                {
                    // Ending an edit commits the object's current room position through a move
                    // request. This is also how a hidden view or a category switch saves the drag
                    // result.
                    var roomPos = houseView.WorldToRoomPosition(decorContainer.transform.position);
                    if (gameView.ViewEventHouseDecorInstanceMoveRequested != null)
                    {
                        gameView.ViewEventHouseDecorInstanceMoveRequested(EventDataPool.instance.GetViewEventHouseDecorInstanceMoveRequestedData(houseView.HouseType, editingObj.GetInstanceId(), roomPos));
                    }
                }
                else if (editingObj is UnitView unitView)
                {
                    var facingRight = unitView.UnitSprite.IsFacingRight;
                    // The id falls back to -1 when the unit or its house unit cannot be found, and
                    // that -1 is still sent with the request.
                    var houseUnitInstanceId = UnitInstanceIdToHouseUnitInstanceId(game, houseView, unitView.GetInstanceId());
                    var roomPos = houseView.WorldToRoomPosition(unitView.transform.position);
                    if (gameView.ViewEventHouseUnitMoveRequested != null)
                    {
                        gameView.ViewEventHouseUnitMoveRequested(EventDataPool.instance.GetViewEventHouseUnitMoveRequestedData(houseView.HouseType, houseUnitInstanceId, roomPos, facingRight));
                    }
                }

                // The edited object itself is pinged here. PingSurfaceChain then pings only its
                // ancestors and descendants, never the start item again.
                var animator = houseView.EditingObj.GetAnimator();
                if (animator != null)
                {
                    animator.SetTrigger("Ping");
                }

                // Starting a new edit ends the old one with pingChain false, so only the old
                // object pings and its chain does not.
                if (pingChain)
                {
                    PingSurfaceChain(gameView, houseView, SurfaceMap.GetKey(houseView.EditingObj));
                }

                houseView.IsEditingObjMoved = false;
                // EditingObj is cleared last because the chain ping above still needs its key.
                houseView.EditingObj = null;
                houseView.houseUIView = null;
            }
        }

        /// <summary>
        /// Pings every HouseDecorContainer and UnitView in the surface chain of the
        /// start instance: its ancestors up to the root of its branch, and the entire
        /// descendant tree rooted at start.
        ///
        /// Sibling chains are skipped.
        ///
        /// Uses the post-sort SurfaceParentByInstance / SurfaceChildrenByInstance dicts
        /// as the source of truth.
        /// </summary>
        private static void PingSurfaceChain(HouseGameView gameView, HouseView houseView, long startId)
        {
            // Key 0 has no relations, so there is nothing to ping.
            if (startId == 0L) return;

            // Walk UP first.
            long cur = startId;
            // The upward walk stops at the first missing or 0 parent, or after 32 steps.
            for (int safety = 0; safety < 32; safety++)
            {
                if (!houseView.SurfaceParentByInstance.TryGetValue(cur, out long parent) || parent == 0L) break;
                PingInstance(gameView, houseView, parent);
                cur = parent;
            }

            // Then BFS DOWN through every edge rooted at start, so all
            // descendants get pinged, not just the first leaf.
            chainOrderQueue_.Clear();
            // The downward walk is breadth-first and is capped at 256 dequeues. Skipping the start
            // id keeps a cycle back to the start from re-queuing it.
            chainOrderQueue_.Enqueue(startId);
            int safetyB = 0;
            while (chainOrderQueue_.Count > 0 && safetyB++ < 256)
            {
                long curId = chainOrderQueue_.Dequeue();
                if (!houseView.SurfaceChildrenByInstance.TryGetValue(curId, out List<long> children) || children == null) continue;
                for (int i = 0; i < children.Count; i++)
                {
                    long child = children[i];
                    if (child == 0L || child == startId) continue;
                    PingInstance(gameView, houseView, child);
                    chainOrderQueue_.Enqueue(child);
                }
            }
        }

        /// <summary>Triggers the per-instance animator's Ping, whether the instance refers to a decor or a unit.</summary>
        private static void PingInstance(HouseGameView gameView, HouseView houseView, long instanceId)
        {
            // The key carries both a unit flag and the id. Units are looked up through
            // UnitsSubView, and decor through HouseObjects.
            SurfaceMap.DecodeKey(instanceId, out bool isUnit, out long actualId);
            Animator anim = isUnit
                ? gameView?.GetSubView<UnitsSubView>()?.GetUnitView(actualId)?.GetAnimator()
                : GetHouseObjectView(houseView, actualId)?.GetAnimator();
            if (anim != null) anim.SetTrigger("Ping");
        }

        #endregion Decor Edit

        #region Object Parent

        /// <summary>
        /// Get specific target objects default parent
        /// </summary>
        /// <param name="houseView"></param>
        /// <param name="itemTrans"></param>
        /// <returns></returns>
        public static Transform GetDefaultObjectParent(HouseView houseView, Transform itemTrans)
        {
            // return default parent based on decor type
            Transform parent = null;
            HouseDecorContainer decorSprite = itemTrans.GetComponent<HouseDecorContainer>();
            if (decorSprite != null)
            {
                var template = HouseDecorTemplate.GetById(decorSprite.DecorId);
                // The first placement whose decor type matches wins. Decor without one goes under
                // the house view itself, and anything that is not decor goes under unitParent.
                foreach (var item in houseView.decorPlacements)
                {
                    if (item.decorType == template.decorType)
                    {
                        parent = item.parent;
                        break;
                    }
                }
                if (parent == null)
                {
                    parent = houseView.transform;
                }
            }
            else
            {
                parent = houseView.unitParent;
            }

            if (parent == null)
            {
                SkyDebug.LogError("[HouseViewExt].GetDefaultObjectParent Cannot find valid parent");
            }

            return parent;
        }

        /// <summary>
        /// Get house object view by instance id
        /// </summary>
        /// <param name="houseView"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static IHouseObjectView GetHouseObjectView(HouseView houseView, long instanceId)
        {
            // A null HouseObjects, or an unknown id, gives null.
            return (houseView.HouseObjects?.TryGetValue(instanceId, out var view) ?? false) ? view : null;
        }
        #endregion Object Parent


        #region Decor Instances

        /// <summary>
        /// Create decor sprite and add to room view
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="instanceId"></param>
        private static HouseDecorContainer CreateDecorSprite(HouseGame game, HouseGameView gameView, HouseView houseView, long instanceId, bool isPlayVfx)
        {
            var houseSubView = gameView.GetSubView<HouseSubView>();
            var house = game.houseManager.GetHouse(houseView.HouseType);
            HouseDecor house_decor = null;
            // Instance id 0 means the house's decor preview. It is stored under key 0 in
            // HouseObjects, which is how the preview-removed event finds it.
            if (instanceId == 0L)
            {
                house_decor = house.decorPreview;
            }
            else
            {
                house_decor = house.GetHouseDecor(instanceId);
            }
            // A missing template throws, so no container is created for it.
            if (HouseDecorTemplate.GetById(house_decor?.templateId) is null)
            {
                throw new UnityException("[HouseViewExt].CreateDecor failed to find: " + house_decor.templateId);
            }
            HouseDecorContainer decorContainer = Util.HouseViewUtil.CreateDecorContainer
                (game, gameView, houseView, house_decor.templateId, house_decor.scale, house_decor.instanceId);
            if (isPlayVfx)
            {
                if (decorContainer?.anim != null)
                    decorContainer?.anim.SetTrigger("Display");
            }
            
            // register event listeners
            decorContainer.EventPressed.RemoveAllListeners();
            decorContainer.EventPressed.AddListener(() =>
            {
                OnDecorClicked(houseView, decorContainer);
            });

            // Only support move decor if the house category allows for it
            if (houseView.HouseType.category.IsSupportDecorMove())
            {
                // Drag handlers are attached only in categories that support decor moves.
                // Elsewhere, decor responds only to clicks.
                decorContainer.EventBeginDrag.RemoveAllListeners();
                decorContainer.EventBeginDrag.AddListener(eventData =>
                {
                    OnDecorBeginDrag(houseView, decorContainer, eventData);
                });
                decorContainer.EventDrag.RemoveAllListeners();
                decorContainer.EventDrag.AddListener(eventData =>
                {
                    OnDecorDrag(gameView, houseView, decorContainer, eventData);
                });
                decorContainer.EventEndDrag.RemoveAllListeners();
                decorContainer.EventEndDrag.AddListener(eventData =>
                {
                    OnDecorEndDrag(gameView, houseView, decorContainer, eventData);
                });
            }

            // set parent
            Vector3 worldPos = houseView.RoomToWorldPosition(house_decor.pos);
            PlaceItemAtDefaultParent(houseView, decorContainer.transform, worldPos);
            if (isPlayVfx)
            {
                PlayDecorCreateVfx(decorContainer, houseView);

            }

            houseView.HouseObjects.Add(instanceId, decorContainer);
            houseView.Items.Add(decorContainer.transform);

            return decorContainer;
        }

        /// <summary>
        /// Play the create vfx for new decor
        /// </summary>
        /// <param name="decorContainer"></param>
        private static void PlayDecorCreateVfx(HouseDecorContainer decorContainer, HouseView houseView)
        {
            if (decorContainer?.spriteRndr?.sprite == null)
                return;

            var go = houseView.vfxDecorCreatePool.Get();
            go.transform.position = decorContainer.spriteRndr.transform.position;
            // The VFX width follows the sprite's pixel width. Example: a sprite 400 pixels wide
            // gives an x scale of 2.
            go.transform.localScale = new Vector3(
                decorContainer.spriteRndr.sprite.rect.size.x / 200f, 1f, 1f);
        }

        /// <summary>
        /// Remove decor from room view
        /// </summary>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="instanceId"></param>
        public static void RemoveDecor(HouseGame game, HouseGameView gameView, HouseView houseView, long instanceId)
        {
            if (houseView.HouseObjects == null)
            {
                return;
            }

            var decorSprite = GetDecorSprite(game, gameView, houseView, instanceId);
            if (decorSprite == null)
            {
                return;
            }

            // Remove this instance from the surface relationship cache (both as a child of
            // its old parent and as a parent for any of its old children). Children get
            // re-resolved when SortItems runs below.
            ClearAllSurfaceRelationsFor(houseView, instanceId);

            // Surface relations are cleared before the object leaves Items and HouseObjects, while
            // its instance id still identifies it.
            houseView.Items.Remove(decorSprite.transform);
            houseView.HouseObjects.Remove(instanceId);
            UnityEngine.Object.Destroy(decorSprite.gameObject);

            // The removed decor is passed as ignoreSprite because Destroy takes effect only at the
            // end of the frame, so its colliders can still be hit by this sort's raycasts. Passing
            // 0 re-resolves every item, including the detached children.
            SortItems(houseView, decorSprite, 0L);
        }


        public static void OnHouseModelEventUnitEntered(HouseGame game, HouseGameView gameView, HouseView houseView, HouseModelEventUnitEnteredData eventData)
        {
        }

        public static void OnHouseModelEventUnitExited(HouseGame game, HouseGameView gameView, HouseView houseView, HouseModelEventUnitExitedData eventData)
        {
        }

        #endregion // Decor Instances


        #region Unit Instances

        /// <summary>
        /// Add view of unit to scene and parent to this view
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="unitView"></param>
        public static void AddUnitView(HouseGame game, HouseGameView gameView, HouseView houseView, UnitView unitView)
        {
            // The Items check makes repeated calls for the same unit view do nothing.
            if (!houseView.Items.Contains(unitView.transform))
            {
                houseView.Items.Add(unitView.transform);
                var houseUnit = game.houseManager.GetHouse(houseView.HouseType).GetHouseUnitByTemplateId(unitView.TemplateId);
                if (houseUnit != null)
                {
                    // The unit is registered in HouseObjects only when a house unit exists for its
                    // template. Otherwise it is sorted but cannot be found for editing by id.
                    houseView.HouseObjects.Add(houseUnit.instanceId, unitView);
                }
                unitView.EventPressed.RemoveAllListeners();
                unitView.EventPressed.AddListener(() =>
                {
                    OnUnitPressed(game, gameView, houseView, unitView);
                });
                // Only support move unit if the house category allows for it
                if (houseView.HouseType.category.IsSupportUnitMove())
                {
                    var houseSubView = gameView.GetSubView<HouseSubView>();
                    unitView.EventBeginDrag.RemoveAllListeners();
                    unitView.EventBeginDrag.AddListener(eventData =>
                    {
                        OnUnitBeginDrag(houseView, unitView, eventData);
                    });
                    unitView.EventDrag.RemoveAllListeners();
                    unitView.EventDrag.AddListener(eventData =>
                    {
                        OnUnitDrag(gameView, houseView, unitView, eventData);
                    });
                    unitView.EventEndDrag.RemoveAllListeners();
                    unitView.EventEndDrag.AddListener(eventData =>
                    {
                        OnUnitEndDrag(gameView, houseView, unitView, eventData);
                    });
                }
                PlaceItemAtDefaultParent(houseView, unitView.transform, unitView.transform.position);
                SortItems(houseView, null, 0L);
                ApplyUnitSpriteScale(unitView.UnitSprite);
                unitView.ResetFlipAndScale();
            }
        }

        public static Vector3 unitSpriteSize = new Vector3(1.2f, 1.2f, 0f);
        /// <summary>
        /// Applies the standard display scale to a unit sprite.
        /// </summary>
        /// <param name="unitSprite"></param>
        public static void ApplyUnitSpriteScale(UnitSprite unitSprite)
        {
            if (unitSprite == null)
            {
                return;
            }
            unitSprite.transform.localScale = unitSpriteSize;
        }

        /// <summary>
        /// Adds a preview unit sprite to the house view for placement preview
        /// </summary>
        /// <param name="houseView"></param>
        /// <param name="unitSprite"></param>
        /// <param name="isFaceRight"></param>
        public static void AddPreviewUnitSprite(HouseView houseView, UnitSprite unitSprite, bool isFaceRight)
        {
            if (houseView == null || unitSprite == null)
            {
                return;
            }
            unitSprite.transform.SetParent(houseView.unitParent, true);
            ApplyUnitSpriteScale(unitSprite);
            unitSprite.SetOrientation(isFaceRight);
            // Adding a SortingGroup lets BuildSnapshot bucket and order the preview sprite like
            // any other item.
            if (unitSprite.GetComponentInChildren<SortingGroup>(true) == null)
            {
                unitSprite.gameObject.AddComponent<SortingGroup>();
            }
            if (!houseView.Items.Contains(unitSprite.transform))
            {
                // Preview sprites are added to Items only, not to HouseObjects, so they are sorted
                // but never found by id.
                houseView.Items.Add(unitSprite.transform);
            }
        }

        /// <summary>
        /// Get specific unit view
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="houseView"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static UnitView GetUnitView(HouseGame game, HouseGameView gameView, HouseView houseView, long instanceId)
        {
            return GetHouseObjectView(houseView, instanceId) as UnitView;
        }

        /// <summary>
        /// Remove specific unit view
        /// </summary>
        /// <param name="game"></param>
        /// <param name="gameView"></param>
        /// <param name="unitView"></param>
        public static void RemoveUnitView(HouseGame game, HouseGameView gameView, HouseView houseView, UnitView unitView, long houseUnitInstanceId)
        {
            if (unitView != null)
            {
                houseView.Items.Remove(unitView.transform);
                houseView.HouseObjects.Remove(houseUnitInstanceId);
                // Drop any surface child/parent relations involving this unit so its sort key
                // doesn't linger as a stale parent in someone else's relation map.
                ClearAllSurfaceRelationsFor(houseView, SurfaceMap.GetKey(unitView.transform));
                // Relations are keyed by the transform's sort key, while HouseObjects is keyed by
                // the house-unit instance id, so the two removals use different ids.
                unitView.EventPressed.RemoveAllListeners();
                if (houseView.HouseType.category.IsSupportUnitMove())
                {
                    unitView.EventBeginDrag.RemoveAllListeners();
                    unitView.EventDrag.RemoveAllListeners();
                    unitView.EventEndDrag.RemoveAllListeners();
                }
                // Items has already lost the unit, so the resort neither ranks it nor raycasts for
                // it.
                SortItems(houseView, null, 0L);
            }
        }

        
        private static long UnitInstanceIdToHouseUnitInstanceId(HouseGame game, HouseView houseView, long unitInstanceId)
        {
            long houseUnitInstanceId = -1;
            var house = game.houseManager.GetHouse(houseView.HouseType);
            var unit = house?.unitsManager.Get(unitInstanceId);
            if (unit != null)
            {
                var houseUnit = house.GetHouseUnitByTemplateId(unit.templateId);
                if (houseUnit != null)
                {
                    houseUnitInstanceId = houseUnit.instanceId;
                }
            }

            return houseUnitInstanceId;
        }

        private static void OnUnitPressed(HouseGame game, HouseGameView gameView, HouseView houseView, UnitView unitView)
        {
            // Presses on the object being edited are ignored.
            if (houseView.EditingObj == unitView)
                return;

            SkyDebug.Log($"[HouseViewExt].OnUnitPressed {unitView.InstanceId}");

            var house = game.houseManager.GetHouse(houseView.HouseType);
            var unit = house?.unitsManager.Get(unitView.InstanceId);
            if (unit != null)
            {
                var houseUnit = house.GetHouseUnitByTemplateId(unit.templateId);
                if (houseUnit != null)
                {
                    houseView.onObjectClicked?.Invoke(houseUnit.instanceId);
                }
                else
                {
                    SkyDebug.LogError($"[HouseViewExt].OnUnitPressed HouseUnit not found: {unitView.InstanceId}");
                }
            }
            else
            {
                SkyDebug.LogError($"[HouseViewExt].OnUnitPressed Unit not found: {unitView.InstanceId}");
            }
        }

        private static void OnUnitBeginDrag(HouseView houseView, UnitView unitView, PointerEventData eventData)
        {
            if (houseView.EditingObj != unitView)
                return;
            if (!eventData.pointerCurrentRaycast.isValid)
                return;

            houseView.IsEditingObjMoved = true;
            // The grab offset keeps the object's pivot at the same distance from the pointer for
            // the whole drag.
            houseView.EditingObjOffsetFromPointer = (Vector2)(unitView.transform.position - eventData.pointerCurrentRaycast.worldPosition);
        }

        private static void OnUnitDrag(HouseGameView gameView, HouseView houseView, UnitView unitView, PointerEventData eventData)
        {
            if (houseView.EditingObj != unitView)
                return;

            var pos = (Vector2)houseView.Camera.ScreenToWorldPoint(eventData.position);
            if (!houseView.IsEditingObjMoved)
            {
                // If no valid BeginDrag was seen, the offset becomes zero and the pivot follows
                // the pointer directly.
                houseView.IsEditingObjMoved = true;
                houseView.EditingObjOffsetFromPointer = Vector2.zero;
            }
            var desired = pos + houseView.EditingObjOffsetFromPointer;
            var constrained = ConstrainUnitToBoundsCollider(desired, unitView, houseView);
            MoveUnit(gameView, houseView, unitView, constrained);
        }

        private static void OnUnitEndDrag(HouseGameView gameView, HouseView houseView, UnitView unitView, PointerEventData eventData)
        {
            if (houseView.EditingObj != unitView)
                return;

            SortItems(houseView, null, 0L);
        }

        private static void MoveUnit(HouseGameView gameView, HouseView houseView, UnitView unitView, Vector2 newPos)
        {
            SetItemPosition(houseView, unitView.transform, newPos);
            // Only the unit and anything resting on it are re-resolved while it is dragged.
            SortItems(houseView, null, SurfaceMap.GetKey(unitView.transform));
        }

        /// <summary>
        /// Initial parent+position assignment for newly added items.
        /// </summary>
        public static void PlaceItemAtDefaultParent(HouseView houseView, Transform itemTrans, Vector2 worldPos)
        {
            var parent = GetDefaultObjectParent(houseView, itemTrans);
            itemTrans.SetParent(parent, false);
            SetItemPosition(houseView, itemTrans, worldPos);
        }
        #endregion // Unit Instances


        #region Decor Edit

        private static void MoveDecor(HouseGameView gameView, HouseView houseView, HouseDecorContainer decorContainer, Vector2 newPos)
        {
            SetItemPosition(houseView, decorContainer.transform, newPos);
            // A decor with a surface collider may pick up new children wherever it is dragged, so
            // every item is re-resolved. Without one, only the decor and the items already on it
            // are re-resolved.
            long excludeChainId = decorContainer.surfaceColl == null
                ? SurfaceMap.GetKey(decorContainer.transform)
                : 0L;
            SortItems(houseView, null, excludeChainId);
        }

        private static void SetItemPosition(HouseView houseView, Transform itemTrans, Vector3 worldPos)
        {
            itemTrans.position = worldPos;
            // World x and y are kept. Local z is forced to 0, so the item's depth is always its
            // parent's.
            itemTrans.localPosition = new Vector3(itemTrans.localPosition.x, itemTrans.localPosition.y, 0f);
        }

        private static void OnDecorClicked(HouseView houseView, HouseDecorContainer decorContainer)
        {
            if (houseView.HouseType == HouseType.Request)
            {
                Audio.AudioUtil.PlaySound("SFX_ButtonPress");
                decorContainer.anim.SetTrigger("Ping");                
                return;
            }
            // Clicks are reported only while nothing is being edited.
            if (houseView.EditingObj == null)
            {
                Audio.AudioUtil.PlaySound("SFX_ButtonPress");
                houseView.onObjectClicked?.Invoke(decorContainer.InstanceId);
            }
        }

        private static void OnDecorBeginDrag(HouseView houseView, HouseDecorContainer decorContainer, PointerEventData eventData)
        {
            if (houseView.EditingObj != decorContainer)
                return;
            if (!eventData.pointerCurrentRaycast.isValid)
                return;

            houseView.IsEditingObjMoved = true;
            houseView.EditingObjOffsetFromPointer = (Vector2)(decorContainer.transform.position - eventData.pointerCurrentRaycast.worldPosition);
        }

        private static void OnDecorDrag(HouseGameView gameView, HouseView houseView, HouseDecorContainer decorContainer, PointerEventData eventData)
        {
            if (houseView.EditingObj != decorContainer)
                return;

            var pos = (Vector2)houseView.Camera.ScreenToWorldPoint(eventData.position);
            if (!houseView.IsEditingObjMoved)
            {
                houseView.IsEditingObjMoved = true;
                houseView.EditingObjOffsetFromPointer = Vector2.zero;
            }
            var desired = pos + houseView.EditingObjOffsetFromPointer;
            var constrained = ConstrainDecorToBoundsCollider(desired, decorContainer, houseView);
            MoveDecor(gameView, houseView, decorContainer, constrained);
        }

        private static void OnDecorEndDrag(HouseGameView gameView, HouseView houseView, HouseDecorContainer decorContainer, PointerEventData eventData)
        {
            if (houseView.EditingObj != decorContainer)
                return;

            SortItems(houseView, null, 0L);
        }

        private static Collider2D GetDragBoundsCollider(HouseView houseView)
        {
            return houseView != null ? houseView.DragBoundsColl : null;
        }

        /// <summary>
        /// After setting decor position, nudge it back onto the drag bounds collider
        /// when none of its colliders overlaps the bounds.
        /// </summary>
        private static Vector2 ConstrainDecorToBoundsCollider(
            Vector2 desiredPos,
            HouseDecorContainer decorContainer,
            HouseView houseView)
        {
            if (decorContainer == null || houseView == null)
                return desiredPos;

            var bounds = GetDragBoundsCollider(houseView);
            if (bounds == null || !bounds.enabled)
                return desiredPos;

            var trans = decorContainer.transform;
            trans.position = new Vector3(desiredPos.x, desiredPos.y, trans.position.z);
            // Collider2D.Distance reads the physics state, so the moved transform has to be synced
            // before it is measured.
            Physics2D.SyncTransforms();

            var blockers = decorContainer.decorView != null
                ? decorContainer.decorView.GetComponents<Collider2D>()
                : decorContainer.GetComponents<Collider2D>();
            if (blockers == null || blockers.Length == 0)
                return desiredPos;

            var result = desiredPos;
            bool anyOverlap = false;
            float minDist = float.MaxValue;
            Vector2 nudgeSum = Vector2.zero;

            for (int i = 0; i < blockers.Length; i++)
            {
                var c = blockers[i];
                if (c == null || !c.enabled || c == bounds)
                    continue;

                var d = c.Distance(bounds);
                if (!d.isValid)
                    continue;
                // If any collider already overlaps the bounds, the desired position is kept as is.
                if (d.isOverlapped)
                {
                    anyOverlap = true;
                    break;
                }

                if (d.distance < minDist)
                {
                    minDist = d.distance;
                    // Only the separation of the closest collider is kept; it is not a sum over
                    // all colliders.
                    nudgeSum = d.pointB - d.pointA;
                }
            }

            if (!anyOverlap && minDist < float.MaxValue)
            {
                var dir = nudgeSum.sqrMagnitude > 1e-12f ? nudgeSum.normalized : Vector2.zero;
                // The item is moved by the separation vector plus 0.001 along it, so it ends just
                // inside the bounds. Example: a collider 0.3 units to the right of the bounds edge
                // moves 0.301 units left.
                result = desiredPos + nudgeSum + dir * 1e-3f;
            }

            // The transform is rewritten only when the result differs. When there was no overlap,
            // it already holds desiredPos.
            if (result != desiredPos)
            {
                trans.position = new Vector3(result.x, result.y, trans.position.z);
                Physics2D.SyncTransforms();
            }

            return result;
        }

        private static Vector2 ConstrainUnitToBoundsCollider(
            Vector2 desiredPos,
            UnitView unitView,
            HouseView houseView)
        {
            if (unitView == null || unitView.UnitSprite == null || houseView == null)
                return desiredPos;

            var bounds = GetDragBoundsCollider(houseView);
            if (bounds == null || !bounds.enabled)
                return desiredPos;

            var sel = unitView.UnitSprite.selectableObj;
            if (sel == null)
                return desiredPos;

            var selectCollider = sel.GetCollider();

            if (selectCollider == null || !selectCollider.enabled || selectCollider == bounds)
                return desiredPos;

            var trans = unitView.transform;
            trans.position = new Vector3(desiredPos.x, desiredPos.y, trans.position.z);
            Physics2D.SyncTransforms();

            // Units use only their selectable collider. An overlap, or an invalid distance, keeps
            // the desired position.
            var d = selectCollider.Distance(bounds);
            if (!d.isValid || d.isOverlapped)
                return desiredPos;

            var nudge = d.pointB - d.pointA;
            var dir = nudge.sqrMagnitude > 1e-12f ? nudge.normalized : Vector2.zero;
            var result = desiredPos + nudge + dir * 1e-3f;

            trans.position = new Vector3(result.x, result.y, trans.position.z);
            Physics2D.SyncTransforms();

            return result;
        }


        #endregion Decor Edit

        #region Sorting

        // Reused across SortItems / ApplySortingOrdersFromCurrentMap / BuildChainOrders calls
        // to avoid allocating garbage on every pass while an item is being dragged.
        private static readonly Dictionary<long, int> chainOrderByInstance_ = new Dictionary<long, int>(64);
        /// <summary>
        /// The queue is shared by PingSurfaceChain and is cleared before each use.
        /// </summary>
        private static readonly Queue<long> chainOrderQueue_ = new Queue<long>(64);
        private static readonly Stack<long> chainOrderStack_ = new Stack<long>(64);
        // Reused per-parent sort scratch.
        private static readonly List<long> chainOrderSortedSiblings_ = new List<long>(16);
        /// <summary>
        /// Only colliders on the HouseDecorSurface layer count as surfaces.
        /// </summary>
        private static int RaycastLayerMask = LayerMask.GetMask(new string[] { "HouseDecorSurface" });

        /// <summary>
        /// Public entry point.
        /// </summary>
        /// <param name="ignoreSprite">decor sprite to ignore</param>
        /// <param name="onlyResolveInstanceId">Moved instanceId. When non-zero, only the
        /// item with this ID and the items currently resting on it get their surface
        /// re-resolved. All other items keep their existing surface cache.</param>
        public static void SortItems(HouseView houseView, HouseDecorContainer ignoreSprite = null, long onlyResolveInstanceId = 0L)
        {
            if (houseView == null || houseView.Items == null)
            {
                return;
            }
            DoSortItemsSync(houseView, ignoreSprite, onlyResolveInstanceId);
        }

        /// <summary>
        /// Single-pass snapshot of position and sorting-group info for every item. Each Items
        /// entry is owned by at most one sort key (decor or unit, never both), so encoding via
        /// SurfaceMap.GetKey is unambiguous.
        /// </summary>
        private static void BuildSnapshot(HouseView houseView, List<HouseView.SortableItem> dst)
        {
            // Transforms that are null are skipped, so a destroyed entry never reaches the sort.
            dst.Clear();
            if (houseView.Items == null)
            {
                return;
            }

            // Resolve once: the axis is constant across all items in a given pass.
            var yAxis = ResolveSortAxis(houseView);

            // Y is the projection of the world position onto the sort axis. With axis (0, 1, 0), y
            // is simply the world y.
            for (int i = 0; i < houseView.Items.Count; i++)
            {
                var trans = houseView.Items[i];
                if (trans == null)
                {
                    continue;
                }

                long key = SurfaceMap.GetKey(trans);
                var houseObj = trans.GetComponent<IHouseObjectView>();
                var sortingGroup = houseObj?.GetSortingGroup();
                if (sortingGroup == null)
                {
                    // The search includes inactive children, so an item still gets a bucket when
                    // its sorting group sits on a disabled child.
                    sortingGroup = trans.GetComponentInChildren<SortingGroup>(true);
                }
                int sortingLayerId = sortingGroup != null ? sortingGroup.sortingLayerID : 0;

                dst.Add(new HouseView.SortableItem
                {
                    t = trans,
                    instanceId = key,
                    y = Vector3.Dot(trans.position, yAxis),
                    sortingLayerId = sortingLayerId,
                    sortingGroup = sortingGroup,
                    houseObj = houseObj,
                });
            }
        }

        /// <summary>
        /// Resolves the axis used for 2D transparency sorting. Prefers the house camera's
        /// custom axis; falls back to the project graphics setting.
        /// </summary>
        private static Vector3 ResolveSortAxis(HouseView houseView)
        {
            // The camera's axis is used only when the camera is set to a custom-axis sort mode.
            if (houseView.Camera != null && houseView.Camera.transparencySortMode == TransparencySortMode.CustomAxis)
            {
                return houseView.Camera.transparencySortAxis;
            }
            return GraphicsSettings.transparencySortAxis;
        }

        /// <summary>
        /// Y-DESC, instanceId-ASC comparator. The ID tiebreak guarantees a stable order so two
        /// items at exactly the same Y don't ping-pong.
        /// </summary>
        private static int CompareYThenInstanceId(HouseView.SortableItem a, HouseView.SortableItem b)
        {
            // b is compared with a to get descending Y. The first bucket entry has the largest
            // projected Y, and the last entry has the smallest.
            var c = b.y.CompareTo(a.y);
            if (c != 0)
            {
                return c;
            }
            return a.instanceId.CompareTo(b.instanceId);
        }

        /// <summary>Runs one full sort pass for the house view.</summary>
        private static void DoSortItemsSync(HouseView houseView, HouseDecorContainer ignoreSprite, long onlyResolveInstanceId)
        {
            if (houseView.Items == null)
            {
                return;
            }

            BuildSnapshot(houseView, houseView.SortBuffer);
            houseView.SortBuffer.Sort(CompareYThenInstanceId);
            // Buckets are emptied, not removed, so their lists are reused on the next pass.
            foreach (var kvp in houseView.SortLayerBuckets)
            {
                kvp.Value.Clear();
            }
            for (int i = 0; i < houseView.SortBuffer.Count; i++)
            {
                var sorted = houseView.SortBuffer[i];
                // Skip items without a sorting group and anchored backdrops (walls and floors);
                // their sorting order is left untouched.
                if (sorted.sortingGroup == null || IsAnchoredBackdrop(sorted.t))
                {
                    continue;
                }
                if (!houseView.SortLayerBuckets.TryGetValue(sorted.sortingLayerId, out var bucket))
                {
                    bucket = new List<HouseView.SortableItem>();
                    houseView.SortLayerBuckets[sorted.sortingLayerId] = bucket;
                }
                bucket.Add(sorted);
            }


            houseView.OwnYRankByInstance.Clear();
            foreach (var kvp in houseView.SortLayerBuckets)
            {
                var bucket = kvp.Value;
                for (int idx = 0; idx < bucket.Count; idx++)
                {
                    if (bucket[idx].instanceId != 0L)
                    {
                        // Ranks are per-layer bucket indices, so two items in different layers can
                        // share a rank. Key 0 is never stored.
                        houseView.OwnYRankByInstance[bucket[idx].instanceId] = idx;
                    }
                }
            }

            // Convergence loop. Each iteration re-walks the snapshot and resolves whichever
            // surface parents need updating. When the surface map stops changing between
            // iterations we're done. The cap bounds the number of iterations.
            for (int iter = 0; iter < maxResolveIterations; iter++)
            {
                // Each pass reads the old parent, re-resolves by raycast and reads the new parent,
                // and repeats only while some parent changed. One item's new parent can change
                // another item's candidate ranking or the cycle guard. The pass stops after
                // maxResolveIterations (6) passes even if the map is still changing.
                bool changed = false;
                for (int i = 0; i < houseView.SortBuffer.Count; i++)
                {
                    var sorted = houseView.SortBuffer[i];
                    if (IsAnchoredBackdrop(sorted.t))
                    {
                        continue;
                    }
                    // The old parent is captured before the raycast so the change check compares
                    // this pass with the previous one. Items with key 0 have no map entry and
                    // always count as parent 0.
                    long oldParentId = sorted.instanceId != 0L && houseView.SurfaceParentByInstance.TryGetValue(sorted.instanceId, out var oldP) ? oldP : 0L;
                    // When onlyResolveInstanceId is non-zero, only the moved item and its direct
                    // children (by the parent read before this pass) are re-raycast. Every other
                    // item keeps its cached parent, which keeps per-frame drag cost low.
                    if (onlyResolveInstanceId == 0L || sorted.instanceId == onlyResolveInstanceId || oldParentId == onlyResolveInstanceId)
                    {
                        RaycastAndFindSurfaceParent(houseView, sorted.t, sorted.t.position, ignoreSprite);
                    }
                    long newParentId = sorted.instanceId != 0L && houseView.SurfaceParentByInstance.TryGetValue(sorted.instanceId, out var newP) ? newP : 0L;
                    if (oldParentId != newParentId)
                    {
                        changed = true;
                    }
                }
                // Chain orders and sorting orders are rebuilt and applied on every pass, not only
                // after convergence. The items therefore always end with orders that match the
                // last resolved surface map, even when the iteration cap is reached.
                BuildChainOrders(houseView);
                ApplySortingOrdersFromCurrentMap(houseView);
                if (!changed)
                {
                    break;
                }
            }

            // The snapshot is cleared after the pass so that transforms are not held between
            // sorts.
            houseView.SortBuffer.Clear();
        }

        /// <summary>
        /// True for stage-static decor (walls and floors). These are not placed on
        /// surfaces and their sorting order is not rewritten by the sort pass.
        /// </summary>
        /// <param name="itemTrans">Item transform</param>
        /// <returns>True if item is anchored</returns>
        private static bool IsAnchoredBackdrop(Transform itemTrans)
        {
            var decorContainer = itemTrans.GetComponent<HouseDecorContainer>();
            if (decorContainer == null)
            {
                return false;
            }
            // Decor without a template is not treated as a backdrop.
            var template = HouseDecorTemplate.GetById(decorContainer.DecorId);
            if (template == null)
            {
                return false;
            }
            return template.decorType == HouseDecorType.Wall
                || template.decorType == HouseDecorType.Floor;
        }

        /// <summary>
        /// Raycast the HouseDecorSurface layer at the item's world position and resolve
        /// its surface parent. Among valid candidates the winner is picked by
        /// (sortingOrder DESC, Y-rank DESC, instanceId ASC).
        /// </summary>
        public static void RaycastAndFindSurfaceParent(HouseView houseView, Transform toCastObj, Vector3 worldPos, HouseDecorContainer ignoreSprite = null)
        {
            var toCastHouseType = HouseDecorType.Default;
            var decorContainer = toCastObj.GetComponent<HouseDecorContainer>();
            if (decorContainer != null)
            {
                toCastHouseType = HouseDecorTemplate.GetById(decorContainer.DecorId).decorType;
            }
            long toCastId = SurfaceMap.GetKey(toCastObj);

            // Stage-static backdrops have no surface anchor; clear any stale mapping and exit.
            if (IsAnchoredBackdrop(toCastObj))
            {
                // A backdrop keeps no surface parent, even if it had one before.
                if (toCastId != 0L)
                {
                    SetSurfaceParent(houseView, toCastId, 0L);
                }
                return;
            }

            // The item's own surface collider is disabled during the cast so it can never be found
            // as its own surface; it is re-enabled after the candidate loop. The ray that follows
            // starts 0.5 behind worldPos on z and runs 1 unit along +z, so it covers z from -0.5
            // to +0.5 around the item.
            if (decorContainer?.surfaceColl != null)
            {
                decorContainer.surfaceColl.enabled = false;
            }

            // Reuse the house-scoped hit buffer instead of allocating on every call.
            int hitCount = UnityEngine.Physics2D.GetRayIntersectionNonAlloc(
                new Ray(worldPos - new Vector3(0, 0, 0.5f), Vector3.forward),
                houseView.SortRaycastHits,
                1f,
                RaycastLayerMask);

            // If every slot in the buffer is filled, further hits were dropped.
            if (hitCount == houseView.SortRaycastHits.Length)
            {
                // The warning fires only when the hit buffer is completely full.
                SkyDebug.LogWarning($"[HouseViewExt].RaycastAndFindSurfaceParent SortRaycastHits buffer ({houseView.SortRaycastHits.Length}) saturated; surface candidates may be truncated.");
            }

            HouseDecorContainer bestTarget = null;
            long bestTargetId = 0L;

            for (int i = 0; i < hitCount; i++)
            {
                var hit = houseView.SortRaycastHits[i];
                if (hit.transform == null) continue;

                var table = hit.transform.GetComponentInParent<HouseDecorSprite>();
                if (table == null) continue;

                var targetSprite = table.DecorContainer;
                if (targetSprite == null || targetSprite == ignoreSprite)
                    continue;

                // Skip surfaces narrower than the item itself
                if (decorContainer != null &&
                    !decorContainer.isIgnoreParentSurfaceSizeCheck &&
                    !targetSprite.isIgnoreChildSurfaceSizeCheck &&
                    decorContainer.WorldSize.x > targetSprite.WorldSize.x)
                {
                    // Example: an item 2 units wide is skipped over a surface 1.5 units wide,
                    // unless the item or the surface sets its ignore flag.
                    continue;
                }

                if (!IsFromSameHouse(toCastObj.gameObject, targetSprite))
                {
                    continue;
                }

                int targetLayer = targetSprite.GetSortingLayerID();
                // With no ISortingGroup on the cast object, castLayer falls back to the target's
                // layer, so the layer tests below always pass for it.
                int castLayer = toCastObj.gameObject.GetComponent<ISortingGroup>()?.GetSortingGroup().sortingLayerID ?? targetLayer;
                // Typed decor may rest on a surface whose layer ID is less than or equal to its
                // own, but only when the types are compatible. Default items, which include units,
                // need exactly the same layer ID. Layer IDs are compared as plain integers.
                if (toCastHouseType != HouseDecorType.Default)
                {
                    var targetHouseType = targetSprite.GetDecorType();
                    if (!(targetLayer <= castLayer && IsCanPlaceOnSurface(toCastHouseType, targetHouseType)))
                    {
                        continue;
                    }
                }
                else if (targetLayer != castLayer)
                {
                    continue;
                }

                long targetId = SurfaceMap.GetKey(targetSprite.transform);

                // Surface-cycle prevention: an item cannot be placed on its own
                // descendant, so skip candidates that already rest (directly or
                // indirectly) on the item being resolved.
                if (IsDescendantOf(houseView, toCastId, targetId))
                {
                    continue;
                }

                // The winner is kept across hits, so the raycast hit order has no effect on the
                // result; only CompareSurfaceCandidates decides.
                if (bestTarget == null || CompareSurfaceCandidates(houseView, targetSprite, targetId, bestTarget, bestTargetId) < 0)
                {
                    bestTarget = targetSprite;
                    bestTargetId = targetId;
                }
            }

            if (decorContainer?.surfaceColl != null)
            {
                decorContainer.surfaceColl.enabled = true;
            }

            long newParentId = bestTarget != null ? bestTargetId : 0L;
            // Items whose key is 0 are never written to the surface map. Resolving them has no
            // effect beyond the collider toggle.
            if (toCastId != 0L)
            {
                SetSurfaceParent(houseView, toCastId, newParentId);
            }
        }

        /// <summary>
        /// Apply computed sorting orders to every bucketed item. The sorting layer is not
        /// changed; only the order within the layer is set.
        ///
        ///   sortingOrder = siblingRank * STACK_STRIDE + chainOrder
        ///   chainOrder is clamped to STACK_STRIDE - 1 so it never bleeds into the next
        ///   rank's band.
        /// </summary>
        private static void ApplySortingOrdersFromCurrentMap(HouseView houseView)
        {
            foreach (var kvb in houseView.SortLayerBuckets)
            {
                var bucket = kvb.Value;
                for (var i = 0; i < bucket.Count; i++)
                {
                    var sorted = bucket[i];
                    // Ordering uses chainOrderByInstance_ from BuildChainOrders (computed
                    // just before this function in the SortItems convergence loop).
                    int chainOrder = sorted.instanceId != 0L && chainOrderByInstance_.TryGetValue(sorted.instanceId, out var cd) ? cd : 0;
                    // Clamping keeps the order inside its band. Items past the 64th in one chain
                    // then share order 63.
                    if (chainOrder >= STACK_STRIDE)
                    {
                        SkyDebug.LogWarning($"[HouseViewExt].ApplySortingOrdersFromCurrentMap chainOrder {chainOrder} >= STACK_STRIDE ({STACK_STRIDE}) for instance {sorted.instanceId}; clamping. Z-fighting may occur.");
                        chainOrder = STACK_STRIDE - 1;
                    }

                    // The sibling rank is the item's own bucket index, unless it rests on a
                    // surface chain: then the Y-rank of the chain's root is used, so every
                    // item of a chain shares the root's band.
                    int siblingRank = i;
                    // Only items that rest on something borrow the root's rank. A root, or a free
                    // item, keeps its own index, i. If the root has no cached rank, for example
                    // because it sits in another layer bucket, the item's own index is used.
                    if (sorted.instanceId != 0L)
                    {
                        long rootId = GetSurfaceChainRoot(houseView, sorted.instanceId);
                        if (rootId != sorted.instanceId
                            && houseView.OwnYRankByInstance.TryGetValue(rootId, out var cachedRank))
                        {
                            siblingRank = cachedRank;
                        }
                    }

                    // Example: a root at Y-rank 3 with a child whose chain order is 2 gives 3 * 64
                    // + 2 = 194. The root itself gets 192, so every item of the chain lands inside
                    // the 192..255 band.
                    int localOrder = siblingRank * STACK_STRIDE + chainOrder;

                    sorted.sortingGroup.sortingOrder = localOrder;
                    sorted.houseObj?.SetRaycastSorting(sorted.sortingLayerId, localOrder);
                }
            }
        }

        /// <summary>
        /// Surface-cycle guard: returns true when walking up the surface chain from
        /// <c>candidateId</c> reaches <c>ancestorId</c>, i.e., the candidate already rests
        /// on the ancestor somewhere in the chain.
        /// </summary>
        private static bool IsDescendantOf(HouseView houseView, long ancestorId, long candidateId)
        {
            // An item is never its own descendant, and key 0 never takes part in a chain.
            if (ancestorId == 0L || candidateId == 0L || ancestorId == candidateId)
            {
                return false;
            }

            long cur = candidateId;
            // This bound is the same 32-step limit as in GetSurfaceChainRoot. A longer walk
            // returns false, so the candidate is then not rejected.
            for (int safety = 0; safety < 32; safety++)
            {
                if (!houseView.SurfaceParentByInstance.TryGetValue(cur, out var parentId))
                {
                    return false;
                }
                if (parentId == 0L)
                {
                    return false;
                }
                if (parentId == ancestorId)
                {
                    return true;
                }
                cur = parentId;
            }

            return false;
        }

        /// <summary>
        /// Build the per-instance chain order using the cached surface-chain
        /// structure from <c>SurfaceParentByInstance</c> / <c>SurfaceChildrenByInstance</c>.
        /// Called once per SortItems convergence iteration, before
        /// <c>ApplySortingOrdersFromCurrentMap</c>.
        ///
        /// For each root of the surface tree (an item with children but no parent), walks
        /// its subtree depth-first and assigns increasing orders in visit order. Items not
        /// in any surface tree get no entry and are treated as order 0.
        /// </summary>
        private static void BuildChainOrders(HouseView houseView)
        {
            chainOrderByInstance_.Clear();

            // Fast path: no surface chains anywhere → every chainOrder is 0.
            if (houseView.SurfaceParentByInstance.Count == 0 && houseView.SurfaceChildrenByInstance.Count == 0)
            {
                // SetSurfaceParent and ClearAllSurfaceRelationsFor drop empty child lists and
                // 0-parent entries, so both maps are empty exactly when no item rests on another.
                return;
            }

            // Walk each root's subtree using an explicit stack. The first visit of a node
            // assigns its order.
            foreach (var kvp in houseView.SurfaceChildrenByInstance)
            {
                long parentId = kvp.Key;
                // Only seed the walk at roots of the surface tree.
                if (!houseView.SurfaceParentByInstance.TryGetValue(parentId, out var parentOfParent)
                    || parentOfParent == 0L)
                {
                    // Only keys without a parent, or with parent 0, seed a walk. A child of
                    // another item is reached through its root instead. An item with neither
                    // children nor a parent gets no entry and is treated as order 0.
                    if (!chainOrderByInstance_.ContainsKey(parentId))
                    {
                        chainOrderStack_.Clear();
                        chainOrderStack_.Push(parentId);
                        int depth = 0;

                        while (chainOrderStack_.Count > 0)
                        {
                            long curId = chainOrderStack_.Pop();
                            // The ContainsKey check makes each node receive exactly one order,
                            // even if it is reachable twice.
                            if (!chainOrderByInstance_.ContainsKey(curId))
                            {
                                // The counter increases once per visited node, so orders are
                                // pre-order positions within the root's tree, not depths. Example:
                                // root A with children B (rank 2) and C (rank 5), where B carries
                                // D, gives A=0, B=1, D=2, C=3. Every root starts again from 0.
                                chainOrderByInstance_[curId] = depth++;
                            }

                            if (houseView.SurfaceChildrenByInstance.TryGetValue(curId, out var childList)
                                && childList.Count > 0)
                            {
                                // Sort children by Y-rank ascending (instanceId as a stable
                                // tiebreak) and push in reverse so the lowest rank pops first.
                                chainOrderSortedSiblings_.Clear();
                                // Children are sorted by Y-rank ascending, with instanceId as the
                                // tiebreak, and pushed in reverse. The lowest rank is popped first
                                // and so receives the smaller order. Children without a rank count
                                // as rank 0.
                                for (int i = 0; i < childList.Count; i++)
                                {
                                    chainOrderSortedSiblings_.Add(childList[i]);
                                }
                                chainOrderSortedSiblings_.Sort((a, b) =>
                                {
                                    int ra = houseView.OwnYRankByInstance.TryGetValue(a, out var rA) ? rA : 0;
                                    int rb = houseView.OwnYRankByInstance.TryGetValue(b, out var rB) ? rB : 0;
                                    int c = ra.CompareTo(rb);
                                    if (c != 0) return c;
                                    return a.CompareTo(b);
                                });
                                for (int i = chainOrderSortedSiblings_.Count - 1; i >= 0; i--)
                                {
                                    chainOrderStack_.Push(chainOrderSortedSiblings_[i]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ranking comparator used by RaycastAndFindSurfaceParent:
        ///   sortingOrder DESC, then OwnYRankByInstance[id] DESC,
        ///   then instanceId ASC as the final stable tiebreaker.
        /// Returns negative if A wins.
        /// </summary>
        private static int CompareSurfaceCandidates(HouseView houseView, HouseDecorContainer a, long idA, HouseDecorContainer b, long idB)
        {
            // sortingOrder DESC
            var ao = a.GetSortingOrder();
            // A higher sorting order wins first. These orders are the ones written by the previous
            // ApplySortingOrdersFromCurrentMap call.
            var bo = b.GetSortingOrder();
            var c = bo.CompareTo(ao);
            if (c != 0) return c;

            // Y-rank DESC (higher bucket index = lower Y).
            var aR = houseView.OwnYRankByInstance.TryGetValue(idA, out var rA) ? rA : -1;
            // A higher bucket index means lower Y, because buckets are filled in Y-descending
            // order. Of two surfaces with equal order, the lower one on screen wins. Items without
            // a rank count as -1 and lose to any ranked surface.
            var bR = houseView.OwnYRankByInstance.TryGetValue(idB, out var rB) ? rB : -1;
            c = bR.CompareTo(aR);
            if (c != 0) return c;

            // instanceId ASC
            return idA.CompareTo(idB);
        }

        private static bool IsFromSameHouse(GameObject toCheck, HouseDecorContainer targetDecorSprite)
        {
            if (toCheck == null || targetDecorSprite == null)
            {
                return false;
            }
            var decorSprite = toCheck.GetComponent<HouseDecorContainer>();
            if (decorSprite != null)
            {
                // Decor must share the target's HouseView. A unit is rejected only when its room
                // view is a different HouseView. Any other object passes.
                return decorSprite.HouseView == targetDecorSprite.HouseView;
            }
            var unitView = toCheck.GetComponent<UnitView>();
            if (unitView != null)
            {
                var houseView = (unitView.RoomView as HouseView);
                if (houseView != null && houseView != targetDecorSprite.HouseView)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        private static bool IsCanPlaceOnSurface(HouseDecorType childType, HouseDecorType targetType)
        {
            // Matching types may always stack. Tatami, Cushion and Carpet may also stack on one
            // another. Every other typed decor may rest only on its own type.
            if (childType == targetType)
            {
                return true;
            }

            switch (childType)
            {
                case HouseDecorType.Default:
                    return true;
                case HouseDecorType.Tatami:
                case HouseDecorType.Cushion:
                case HouseDecorType.Carpet:
                    switch (targetType)
                    {
                        case HouseDecorType.Tatami:
                        case HouseDecorType.Cushion:
                        case HouseDecorType.Carpet:
                            return true;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Set surface parent for one instance. Detaches it from its old parent's
        /// child list; a <paramref name="parentId"/> of 0 makes it top-level.
        /// </summary>
        public static void SetSurfaceParent(HouseView houseView, long childId, long parentId)
        {
            if (childId == 0L)
            {
                return;
            }

            // Detach from old parent
            if (houseView.SurfaceParentByInstance.TryGetValue(childId, out var oldParent)
                && oldParent != 0L
                && oldParent != parentId
                && houseView.SurfaceChildrenByInstance.TryGetValue(oldParent, out var oldChildList))
            {
                // The item is detached only when its parent really changes. Re-setting the same
                // parent leaves the child list untouched.
                oldChildList.Remove(childId);
                if (oldChildList.Count == 0)
                {
                    houseView.SurfaceChildrenByInstance.Remove(oldParent);
                }
            }

            if (parentId == 0L)
            {
                // A parent of 0 removes the entry instead of storing 0, which keeps the maps
                // sparse for the fast path in BuildChainOrders.
                houseView.SurfaceParentByInstance.Remove(childId);
                return;
            }

            // Set new parent
            houseView.SurfaceParentByInstance[childId] = parentId;

            // A child list is created on first use. Contains prevents the same child from being
            // listed twice under one parent.
            if (!houseView.SurfaceChildrenByInstance.TryGetValue(parentId, out var newChildList))
            {
                newChildList = new List<long>();
                houseView.SurfaceChildrenByInstance[parentId] = newChildList;
            }
            if (!newChildList.Contains(childId))
            {
                newChildList.Add(childId);
            }
        }

        /// <summary>Pure lookup — no fallback, no allocation.</summary>
        public static long GetSurfaceParent(HouseView houseView, long childId)
        {
            // A missing entry reads as parent 0, the same as top-level.
            return houseView.SurfaceParentByInstance.TryGetValue(childId, out var parentId) ? parentId : 0L;
        }

        /// <summary>
        /// Removes a specific instance from the surface relationship map.
        /// Detaches all of its children (so they get re-resolved later) and drops it
        /// from its parent's child list. Used when a decor or unit is removed.
        /// </summary>
        public static void ClearAllSurfaceRelationsFor(HouseView houseView, long instanceId)
        {
            // Detach own children
            if (houseView.SurfaceChildrenByInstance.TryGetValue(instanceId, out var childList))
            {
                // Children lose their parent entry but stay in the sort. When SortItems next
                // re-raycasts them, they find a new surface or become top-level.
                for (int k = 0; k < childList.Count; k++)
                {
                    houseView.SurfaceParentByInstance.Remove(childList[k]);
                }
                houseView.SurfaceChildrenByInstance.Remove(instanceId);
            }

            // Drop from old parent's child-list
            if (houseView.SurfaceParentByInstance.TryGetValue(instanceId, out var parentId))
            {
                // The item is removed from its parent's child list, and an emptied list is removed
                // entirely.
                if (parentId != 0L && houseView.SurfaceChildrenByInstance.TryGetValue(parentId, out var siblingList))
                {
                    siblingList.Remove(instanceId);
                    if (siblingList.Count == 0)
                    {
                        houseView.SurfaceChildrenByInstance.Remove(parentId);
                    }
                }
                houseView.SurfaceParentByInstance.Remove(instanceId);
            }
        }

        /// <summary>
        /// Walk up from instanceId until it reaches a top-level item (no surface parent),
        /// and return that item's instanceId.
        /// Returns the instanceId itself if it isn't on any surface.
        ///
        /// The 32-iteration bound is a safety net against cycles; when hit, the
        /// instance's relations are cleared to break the cycle.
        /// </summary>
        public static long GetSurfaceChainRoot(HouseView houseView, long instanceId)
        {
            long cur = instanceId;
            for (int safety = 0; safety < 32; safety++)
            {
                if (!houseView.SurfaceParentByInstance.TryGetValue(cur, out var parentId) || parentId == 0L)
                {
                    return cur;
                }
                cur = parentId;
            }
            // Cycle detected — clear it so we don't cascade an infinite loop
            SkyDebug.LogWarning($"[HouseViewExt].GetSurfaceChainRoot Cycle detected starting at {instanceId}; clearing relations to break it.");
            // Any walk longer than 32 steps is treated as a cycle. The start item's relations are
            // cleared and it becomes its own root.
            ClearAllSurfaceRelationsFor(houseView, instanceId);
            return instanceId;
        }
        #endregion Sorting
    }
}
