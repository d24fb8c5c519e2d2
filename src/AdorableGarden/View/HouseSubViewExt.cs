/*
 * Keeps the 3D house views and per-category UI views of a HouseSubView in step with the house
 * model and with the game view's display state. 3D views are cached in a list of lists, indexed
 * first by the HouseCategory enum value and then by house index. CheckAndCreateHouseView fills
 * that cache lazily from each house's template prefab. CheckAndCreateHouseUI attaches one
 * UIHouseView under each category's anchor and wires its edit and index-change requests back into
 * this class. Model and view events are passed to the cached house view through HouseViewExt and
 * to the category's UI view. Switching house within a category runs a coroutine on the subview
 * that swaps visible rooms at the UI transition's midpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.Util;
using Miraren.UI;
using Miraren;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Extension methods for HouseSubView to handle house view lifecycle, interaction, and data caching.
    /// </summary>
    public static class HouseSubViewExt
    {
        /// <summary>
        /// Called when the house sub view is initialized. Creates the house view and house UI for the current house type.
        /// </summary>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, HouseSubView subView)
        {
            // Only the currently displayed house type gets its view and UI built here; other
            // categories are built later, when display or category changes call the CheckAndCreate
            // methods.
            var curHouseType = gameView.GetHouseType();
            CheckAndCreateHouseView(game, gameView, subView, curHouseType);
            CheckAndCreateHouseUI(game, gameView, subView, curHouseType);
        }

        /// <summary>
        /// Called when the house sub view is unloaded. Destroys all cached house view GameObjects, unloads UI anchors, and clears caches.
        /// </summary>
        public static void OnUnload(HouseGame game, HouseGameView gameView, HouseSubView subView)
        {
            // Destroy all house view GameObjects and clear the cache via 2D array
            if (subView.HouseViews != null)
            {
                // Outer entries are categories and inner entries are house slots; slots can be
                // null where CacheHouseView padded the list or DestroyHouseView cleared them. Each
                // destroyed slot is set to null so later GetHouseView calls return null rather
                // than a destroyed object. The list lengths themselves are kept.
                foreach (var categoryViews in subView.HouseViews)
                {
                    if (categoryViews == null) continue;
                    for (int i = 0; i < categoryViews.Count; i++)
                    {
                        if (categoryViews[i] != null)
                        {
                            Object.Destroy(categoryViews[i].gameObject);
                            categoryViews[i] = null;
                        }
                    }
                }
            }

            // Every category's UI anchor is unloaded, whether or not a UIHouseView child was ever
            // created under it.
            foreach (var h in subView.houseDataList)
            {
                h.anchorUi.Unload();
            }
        }

        /// <summary>
        /// Called when the view display state changes.
        /// </summary>
        public static void OnViewDisplayChanged(HouseGame game, HouseGameView gameView, HouseSubView subView, bool isDisplay)
        {
            // Runs for every category in houseDataList, not just the current one, so showing the
            // game view builds the view and UI of each category's current house before passing the
            // display state to them.
            foreach (HouseSubView.HouseData houseData in subView.houseDataList)
            {
                var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, houseData.houseCategory);
                var houseView = CheckAndCreateHouseView(game, gameView, subView, houseType);
                houseView?.OnViewDisplayChanged(isDisplay);

                var uiHouseView = CheckAndCreateHouseUI(game, gameView, subView, houseType);
                uiHouseView?.OnViewDisplayChanged(isDisplay);

                // Example: when shown with category A current, only A's canvas is enabled; when
                // hidden, every canvas is disabled whatever the current category is.
                houseData.uiCanvas.enabled = isDisplay && (gameView.CurHouseCategory == houseData.houseCategory);
            }
        }

        /// <summary>
        /// Called every 0.25 seconds when the view is displayed.
        /// </summary>
        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, HouseSubView subView)
        {
            // Only the UI of the current category is ticked, and nothing is ticked while the game
            // view is hidden.
            if (!gameView.IsViewDisplayed)
                return;

            var curUIHouseView = GetUIHouseView(game, gameView, subView, gameView.CurHouseCategory);
            curUIHouseView?.OnUpdateFourFPS();
        }

        public static void OnModelEventHouseDecorInstanceCreated(HouseGame game, HouseGameView gameView, HouseSubView subView, ModelEventHouseDecorInstanceCreatedData eventData)
        {
            // This handler and the two after it only look up existing views and never create them.
            // An event for a house whose 3D view is not cached still reaches the category's UI
            // view, if that UI exists.
            var houseView = GetHouseView(game, gameView, subView, eventData.houseType);
            if (houseView != null)
            {
                HouseViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, houseView, eventData);
            }

            var uiView = GetUIHouseView(game, gameView, subView, eventData.houseType.category);
            uiView?.OnModelEventHouseDecorInstanceCreated(eventData);
        }

        public static void OnHouseModelEventUnitEntered(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseModelEventUnitEnteredData eventData)
        {
            var houseView = GetHouseView(game, gameView, subView, eventData.houseType);
            if (houseView != null)
            {
                HouseViewExt.OnHouseModelEventUnitEntered(game, gameView, houseView, eventData);
            }

            var uiView = GetUIHouseView(game, gameView, subView, eventData.houseType.category);
            uiView?.OnHouseModelEventUnitEntered(eventData);
        }

        public static void OnHouseModelEventUnitExited(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseModelEventUnitExitedData eventData)
        {
            var houseView = GetHouseView(game, gameView, subView, eventData.houseType);
            if (houseView != null)
            {
                HouseViewExt.OnHouseModelEventUnitExited(game, gameView, houseView, eventData);
            }

            var uiView = GetUIHouseView(game, gameView, subView, eventData.houseType.category);
            uiView?.OnHouseModelEventUnitExited(eventData);
        }

        public static void OnViewEventHouseDisplayCategoryChanged(HouseGame game, HouseGameView gameView, HouseSubView subView, ViewEventHouseDisplayCategoryChangedData eventData)
        {
            // Existing views are notified before any creation, so views built below for the new
            // category do not receive this event themselves. The house type is resolved per
            // category, so each category's currently selected house is the one notified.
            foreach (var houseData in subView.houseDataList)
            {
                var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, houseData.houseCategory);
                var houseView = GetHouseView(game, gameView, subView, houseType);
                houseView?.OnViewEventHouseDisplayCategoryChanged(eventData);

                var uiHouseView = GetUIHouseView(game, gameView, subView, houseData.houseCategory);
                uiHouseView?.OnViewEventHouseDisplayCategoryChanged(eventData);

                if (eventData.newCategory == houseData.houseCategory)
                {
                    CheckAndCreateHouseUI(game, gameView, subView, houseType);
                    CheckAndCreateHouseView(game, gameView, subView, houseType);
                }

                // Unlike OnViewDisplayChanged, this enables the new category's canvas without
                // checking IsViewDisplayed.
                houseData.uiCanvas.enabled = (eventData.newCategory == houseData.houseCategory);
            }
        }

        /// <summary>
        /// Called when model event house changed.
        /// </summary>
        public static void OnModelEventHouseChanged(HouseGame game, HouseGameView gameView, HouseSubView subView, ModelEventHouseChangedData eventData)
        {
            // A cached view for the changed house type is destroyed first, so it is rebuilt from
            // the house's current template rather than reused.
            SkyDebug.Log($"[HouseSubViewExt].OnModelEventHouseChanged {eventData.houseType}");

            // If a view is cached for this house type, destroy it
            var houseView = GetHouseView(game, gameView, subView, eventData.houseType);
            if (houseView != null)
                DestroyHouseView(subView, eventData.houseType);

            // Rebuilding happens only while the game view is shown and the changed house's
            // category is the current one. Otherwise the view stays destroyed until a later
            // CheckAndCreate call.
            if (!gameView.IsViewDisplayed || (gameView.CurHouseCategory != eventData.houseType.category))
                return;

            // The 3D view is recreated only if the changed house is the selected index of its
            // category. The category's UI is still ensured and notified when another index
            // changed.
            if (gameView.GetCurHouseTypeByCategory(eventData.houseType.category) == eventData.houseType)
            {
                CheckAndCreateHouseView(game, gameView, subView, eventData.houseType);
            }

            var uiView = CheckAndCreateHouseUI(game, gameView, subView, eventData.houseType);
            uiView?.OnModelEventHouseChanged(eventData);
        }

        /// <summary>
        /// Returns the house view for the given room ID.
        /// </summary>
        public static BaseRoomView GetRoomView(HouseGame game, HouseGameView gameView, HouseSubView subView, string roomId)
        {
            // roomId is parsed as a HouseCategory enum name. The result is the cached view of that
            // category's current house, or null if parsing fails or no view is cached.
            if (EnumUtil.TryParseEnum(roomId, out HouseCategory houseCategory))
            {
                var curHouseTypeByCategory = gameView.GetCurHouseTypeByCategory(houseCategory);
                return GetHouseView(game, gameView, subView, curHouseTypeByCategory);
            }
            return null;
        }

        /// <summary>
        /// Returns the cached house view for the given house type, or null if not cached.
        /// </summary>
        public static HouseView GetHouseView(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseType houseType)
        {
            // The bounds checks turn out-of-range categories or indices into null instead of an
            // exception. A padded or cleared slot also returns null.
            int catIndex = (int)houseType.category;
            if (subView.HouseViews == null || subView.HouseViews.Count <= catIndex)
                return null;
            if (subView.HouseViews[catIndex].Count <= houseType.index)
                return null;
            return subView.HouseViews[catIndex][houseType.index];
        }

        /// <summary>
        /// Returns the UI house view for the given house category, or null if not found.
        /// </summary>
        public static UIHouseView GetUIHouseView(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseCategory houseCategory)
        {
            // Returns the child of the first entry matching the category. This can still be null
            // when no UIHouseView has been added under that anchor yet.
            foreach (var houseData in subView.houseDataList)
            {
                if (houseData.houseCategory == houseCategory)
                {
                    return houseData.anchorUi.GetChild<UIHouseView>();
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if HouseView exists for the HouseType, create if not
        /// </summary>
        public static HouseView CheckAndCreateHouseView(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseType houseType)
        {
            // Without a parent transform for the category, no view is created and null is
            // returned.
            var houseData = GetInternalHouseData(game, gameView, subView, houseType.category);
            if (houseData.houseViewParent == null)
            {
                return null;
            }

            // Check if already cached
            var existingView = GetHouseView(game, gameView, subView, houseType);
            // Returning the cached view makes this method repeatable, so callers can invoke it on
            // every display or category change.
            if (existingView != null)
            {
                SkyDebug.Log($"[HouseSubViewExt].CheckAndCreateHouseView HouseView already exists for [{houseType}]");
                return existingView;
            }

            // Get house from model
            var house = game.houseManager.GetHouse(houseType);
            // The house is looked up in the model by type; if the model has no house there, no
            // view is made.
            if (house == null)
            {
                return null;
            }

            // Get template
            string templateId = house.houseTemplateId;
            var houseTemplate = HouseTemplate.GetById(templateId);
            if (houseTemplate == null)
            {
                SkyDebug.LogError("[HouseSubViewExt].CheckAndCreateHouseView HouseTemplate not found for [" + templateId + "]");
                return null;
            }

            // A missing template or prefab is logged as an error and yields null, so the cache
            // slot stays empty and later calls retry.
            if (houseTemplate.viewPrefab == null)
            {
                SkyDebug.LogError("[HouseSubViewExt].CheckAndCreateHouseView viewPrefab is null for [" + templateId + "]");
                return null;
            }

            // Create house view from prefab
            var houseView = houseTemplate.viewPrefab.Instantiate<HouseView>();
            // Passing false for worldPositionStays keeps the prefab's local transform relative to
            // the category parent.
            houseView.transform.SetParent(houseData.houseViewParent, false);

            // Initialize house view with game data
            houseView.Initialize(game, gameView, templateId, houseType);

            // Wire click events
            houseView.onObjectClicked = null;
            // The delegate is cleared before subscribing, so only this handler remains. The lambda
            // captures this exact houseType, so clicks route to the house the view was built for.
            houseView.onObjectClicked += (long instanceId) => OnObjectClicked(game, gameView, subView, houseType, instanceId);

            // Cache it
            CacheHouseView(subView, houseView);

            // Update display based on current category
            var curHouseTypeByCategory = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, houseType.category);
            // Caching must come before SetHouseViewDisplay, which finds the view through the
            // cache. Only the index is compared because the category already matches. Example: if
            // the category's current index is 2 and index 0 is being created, isDisplay is false
            // and the view is placed at local y=10.
            bool isDisplay = houseType.index == curHouseTypeByCategory.index;
            SetHouseViewDisplay(game, gameView, subView, houseType, isDisplay);

            // notify View house created
            gameView.ViewEventHouseViewCreated?.Invoke(EventDataPool.instance.GetViewEventHouseViewCreatedData(houseType));

            // Listeners to ViewEventHouseViewCreated can already find this view in the cache and
            // at its final position.
            return houseView;
        }

        /// <summary>
        /// There is one UI view per category, so only houseType.category is used here. The house
        /// index is resolved again by the handlers whenever they run.
        /// </summary>
        private static UIHouseView CheckAndCreateHouseUI(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseType houseType)
        {
            // get anchor ui
            var houseData = GetInternalHouseData(game, gameView, subView, houseType.category);
            var anchorUI = houseData.anchorUi;
            if (anchorUI == null)
                return null;

            // This is read before AddOrGetChild, because afterwards the anchor always has a child.
            // It is how a newly added UIHouseView is told apart from an existing one.
            bool isHaveChild = anchorUI.IsHaveChild;
            var uiView = anchorUI.AddOrGetChild<UIHouseView>();
            // init if new houseUI
            if (!isHaveChild)
            {
                uiView = anchorUI.AddOrGetChild<UIHouseView>();
                // Initialization and handler wiring happen once per anchor child. Later calls just
                // return the existing view, and clearing each delegate first keeps a single
                // subscriber.
                uiView.Initialize(game, gameView, houseType.category);
                uiView.onEditStartRequested = null;
                uiView.onEditStartRequested += (long instanceId) => OnHouseDecorEditStart(game, gameView, subView, uiView, houseType.category, instanceId);
                uiView.onEditEndRequested = null;
                uiView.onEditEndRequested += () => OnHouseDecorEditEnd(game, gameView, subView, houseType.category);
                uiView.onHouseIndexChangeRequested = null;
                uiView.onHouseIndexChangeRequested += (int newIndex) => OnHouseIndexChangeRequested(game, gameView, subView, houseType.category, newIndex);
            }

            return uiView;
        }

        /// <summary>
        /// This resolves the current house of the category when the request arrives and passes its
        /// view to HouseViewExt even if the view is null.
        /// </summary>
        private static void OnHouseDecorEditStart(HouseGame game, HouseGameView gameView, HouseSubView subView, UIHouseView uiView, HouseCategory houseCategory, long decorInstanceId)
        {
            var curHouseTypeByCategory = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, houseCategory);
            var houseView = GetHouseView(game, gameView, subView, curHouseTypeByCategory);
            HouseViewExt.OnHouseDecorEditStart(game, gameView, houseView, uiView, decorInstanceId);

            uiView?.OnHouseDecorEditStart(decorInstanceId);

            // Disable fade animation and block raycasts when entering edit mode
            ResourcesSubView resourcesSubView = gameView.GetSubView<ResourcesSubView>();
            // The ResourcesSubView animation is turned off and it stops blocking raycasts for the
            // duration of editing. OnHouseDecorEditEnd restores both; it must be called once edit
            // ends, or the resources panel stays in this state.
            resourcesSubView.anim.enabled = false;
            resourcesSubView.GetComponent<CanvasGroup>().blocksRaycasts = false;

        }

        private static void OnHouseDecorEditEnd(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseCategory houseCategory)
        {
            var curHouseTypeByCategory = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, houseCategory);
            var houseView = GetHouseView(game, gameView, subView, curHouseTypeByCategory);
            houseView?.OnHouseDecorEditEnd();

            var anchorUI = GetInternalHouseData(game, gameView, subView, houseCategory).anchorUi;
            // The UI view is fetched from the anchor at call time rather than captured, so this
            // works with whichever UIHouseView is currently attached.
            var uiView = anchorUI.GetChild<UIHouseView>();
            uiView?.OnHouseDecorEditEnd();

            // Re-enable fade animation and blockRaycast when exiting edit mode
            ResourcesSubView resourcesSubView = gameView.GetSubView<ResourcesSubView>();
            resourcesSubView.anim.enabled = true;
            resourcesSubView.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }

        /// <summary>
        /// Called when house index changed.
        /// </summary>
        public static void OnHouseIndexChanged(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseCategory houseCategory, int oldHouseIndex, int newHouseIndex)
        {
            var newHouseType = new HouseType(houseCategory, newHouseIndex);
            // The new house's view is ensured before the transition starts, so it exists when the
            // midpoint callback shows it.
            CheckAndCreateHouseView(game, gameView, subView, newHouseType);

            SkyDebug.Log($"[HouseSubViewExt].OnHouseIndexChanged {newHouseType}");
            // A running transition is stopped first. Its midpoint callback may then never run,
            // which is why the new transition's callback hides every room except the target.
            if (subView.RoomChangeCoroutine != null)
            {
                subView.StopCoroutine(subView.RoomChangeCoroutine);
            }
            // The coroutine handle is stored on the subview so the next index change can stop it.
            subView.RoomChangeCoroutine = subView.StartCoroutine(PlayRoomTransition(game, gameView, subView, houseCategory, oldHouseIndex, newHouseIndex));
        }

        /// <summary>
        /// Requests the UI to visually transition between rooms and swaps the displayed house views at the midpoint.
        /// </summary>
        private static IEnumerator PlayRoomTransition(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseCategory houseCategory, int oldHouseIndex, int newHouseIndex)
        {
            // If the category has no UI view, this yields null, which in a Unity coroutine waits
            // one frame. The callback then never runs, so no rooms are swapped.
            var uiHouseView = GetUIHouseView(game, gameView, subView, houseCategory);
            // Delegate the entire visual transition effect to UIHouseView
            yield return uiHouseView?.OnHouseIndexChanged(oldHouseIndex, newHouseIndex, () =>
            {
                // Callback invoked at the midpoint of the transition
                var oldHouseType = new HouseType(houseCategory, oldHouseIndex);
                // Example: a category with slots 0 to 3 and a new index of 3 ends with slots 0, 1
                // and 2 at local y=10 and slot 3 at the origin. Slots without a cached view are
                // skipped.
                SetHouseViewDisplay(game, gameView, subView, oldHouseType, false);

                // Rooms left displayed by an earlier transition that was stopped are hidden too.
                int catIndex = (int)houseCategory;
                if (subView.HouseViews != null && subView.HouseViews.Count > catIndex)
                {
                    for (int i = 0; i < subView.HouseViews[catIndex].Count; i++)
                    {
                        if (i != newHouseIndex)
                            SetHouseViewDisplay(game, gameView, subView, new HouseType(houseCategory, i), false);
                    }
                }

                var newHouseType = new HouseType(houseCategory, newHouseIndex);
                SetHouseViewDisplay(game, gameView, subView, newHouseType, true);
            });
        }

        #region Virtual House Data
        /// <summary>
        /// Returns the first entry whose category matches, or the type's default value when none
        /// matches.
        /// </summary>
        public static HouseSubView.HouseData GetInternalHouseData(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseCategory houseCategory)
        {
            foreach (var houseData in subView.houseDataList)
            {
                if (houseData.houseCategory == houseCategory)
                {
                    return houseData;
                }
            }
            return default;
        }
        #endregion

        private static void OnHouseIndexChangeRequested(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseCategory houseCategory, int newHouseIndex)
        {
            var newHouseType = new HouseType(houseCategory, newHouseIndex);
            // The UI request only changes the display type on the game view; the transition itself
            // starts in OnHouseIndexChanged.
            gameView.SetDisplayHouseType(newHouseType, false);
        }

        #region HouseViewCache Management

        /// <summary>
        /// Caches a HouseView by its house type.
        /// </summary>
        public static void CacheHouseView(HouseSubView subView, HouseView houseView)
        {
            // The slot comes from the HouseType the view stores, which Initialize sets before
            // caching. An existing entry in that slot is overwritten without being destroyed.
            var houseType = houseView.HouseType;
            if (subView.HouseViews == null)
                subView.HouseViews = new List<List<HouseView>>();

            int catIndex = (int)houseType.category;
            // Ensure the outer list is large enough to include this category
            if (subView.HouseViews.Count <= catIndex)
            {
                // Example: with an empty outer list and a category value of 2, this adds empty
                // lists for 0, 1 and 2. Then, for house index 3 in an empty inner list, the loop
                // below adds four nulls and slot 3 is filled.
                for (int i = subView.HouseViews.Count; i <= catIndex; i++)
                    subView.HouseViews.Add(new List<HouseView>());
            }

            // Ensure the inner list is large enough to include this house index
            if (subView.HouseViews[catIndex].Count <= houseType.index)
            {
                for (int i = subView.HouseViews[catIndex].Count; i <= houseType.index; i++)
                    subView.HouseViews[catIndex].Add(null);
            }

            subView.HouseViews[catIndex][houseType.index] = houseView;
        }

        /// <summary>
        /// Destroys the house view identified by houseType and removes it from the cache.
        /// Returns true if found and destroyed, false if not found.
        /// </summary>
        public static bool DestroyHouseView(HouseSubView subView, HouseType houseType)
        {
            int catIndex = (int)houseType.category;
            // Returns false for out-of-range types and for empty slots. A destroyed view's slot is
            // set to null, and the list lengths are kept.
            if (subView.HouseViews == null || subView.HouseViews.Count <= catIndex || subView.HouseViews[catIndex].Count <= houseType.index)
                return false;

            var houseView = subView.HouseViews[catIndex][houseType.index];
            if (houseView != null)
            {
                Object.Destroy(houseView.gameObject);
                subView.HouseViews[catIndex][houseType.index] = null;
                return true;
            }
            return false;
        }
        #endregion

        #region Cached House Data Management
        private static void OnObjectClicked(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseType houseType, long instanceId)
        {
            // A click on a house object starts editing that decor instance. This calls the UI
            // first and then HouseViewExt, the reverse of OnHouseDecorEditStart, and it does not
            // change the ResourcesSubView settings.
            var uiHouseView = GetInternalHouseData(game, gameView, subView, houseType.category).anchorUi.GetChild<UIHouseView>();
            uiHouseView?.OnHouseDecorEditStart(instanceId);

            var houseView = GetHouseView(game, gameView, subView, houseType);
            HouseViewExt.OnHouseDecorEditStart(game, gameView, houseView, uiHouseView, instanceId);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Visibility is handled by position, not by deactivating objects. Hidden views stay active
        /// at local (0, 10, 0) and shown views sit at the parent's origin; uncached types are
        /// ignored.
        /// </summary>
        private static void SetHouseViewDisplay(HouseGame game, HouseGameView gameView, HouseSubView subView, HouseType houseType, bool isDisplay)
        {
            // Offset upward when hidden
            var houseView = GetHouseView(game, gameView, subView, houseType);
            if (houseView != null)
            {
                if (isDisplay)
                    houseView.transform.localPosition = Vector3.zero;
                else
                    houseView.transform.localPosition = new Vector3(0f, 10f, 0f);
            }
        }

        #endregion
    }
}
