/*
 * Runs a daily decor shop screen: a grid of offers, a buy widget built on demand, a staged preview
 * of the tapped decor in its own room view, and a guest who speaks short lines. All per-open state
 * lives on the UIDailyDecorShopStoreView passed in. The lifecycle hooks build that state and
 * OnUnload resets it. Every preview change goes through RequestStageItem, which restarts one
 * StageItemTransition coroutine per view; it raises the preview event, paints coverings onto frame
 * decors, aligns wall and floor items once they report bounds, then updates the guest speech. A
 * tap opens the widget, OnBuyRequested raises a confirmation, and OnDecorPurchaseCommitted closes
 * the widget.
 */
using DG.Tweening;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Keeps no mutable static state; the only static field is the read-only speech tag table, so
    /// two open views never share anything through this class.
    /// </summary>
    public static class UIDailyDecorShopStoreViewExt
    {
        // The DecorShop room prefab's two frame-area placement points.
        private const string WALL_AREA_PLACEMENT_ID = "Placement_FItem_DecorShopFrameWall";
        private const string FLOOR_AREA_PLACEMENT_ID = "Placement_FItem_DecorShopFrameFloor";

        // How many frames to wait for a freshly-staged item's renderers to turn up.
        private const int WALL_ITEM_BOUNDS_WAIT_FRAMES = 10;

        #region Buy Widget Flow (SHOP_BUY_FLOW.md)

        /// <summary>
        /// Returns the widget already stored on the view, or builds it by adding a child under
        /// buyWidgetAnchor and hiding it at once so it starts closed. Returns null when the view or
        /// anchor is missing or the anchor gives no child, so every caller null-checks. OnUnload
        /// removes the child and nulls the field, so the first call after a reopen builds a new
        /// widget.
        /// </summary>
        private static UIHouseDecorBuyWidget EnsureBuyWidget(UIDailyDecorShopStoreView view)
        {
            if (view == null)
            {
                return null;
            }
            if (view.buyWidget != null)
            {
                return view.buyWidget;
            }
            if (view.buyWidgetAnchor == null)
            {
                SkyDebug.LogWarning("[DecorShopDraft] EnsureBuyWidget: view.buyWidgetAnchor is not wired - there will be no buy widget");
                return null;
            }

            UIAnchorChild anchorChild = view.buyWidgetAnchor.AddChild();
            if (anchorChild == null)
            {
                return null;
            }
            view.buyWidget = anchorChild.GetComponent<UIHouseDecorBuyWidget>();
            // Hidden right away so a new widget never shows before a tap; UpdateGridVisibility
            // treats an inactive widget GameObject as closed.
            view.buyWidget?.widget?.Hide();
            return view.buyWidget;
        }

        #endregion Buy Widget Flow (SHOP_BUY_FLOW.md)

        #region UIWidget Lifecycle Methods

        /// <summary>
        /// Order matters: the widget must exist before InitializeGrid hides it, and the house view
        /// must be resolved before InitializeGrid ends by staging an empty preview against
        /// view.HouseView. Grid and guest set-up are deferred while the view is inactive in the
        /// hierarchy, and OnDisplayChanged retries them.
        /// </summary>
        public static void Initialize(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            EnsureBuyWidget(view);
            CreateHouseView(game, gameView, view);
            if (DailyDecorShopController.IsDecorShopEnabled() && view.titleText != null)
            {
                view.titleText.text = DailyDecorShopController.GetEventName();
            }

            EnsureGridInitialized(game, gameView, view);
            EnsureGuestPanelInitialized(game, gameView, view);
        }

        public static void OnDisplayChanged(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view, bool isDisplay)
        {
            // Only the display-on case does work; hiding leaves all state in place. The Ensure
            // calls do nothing once their flags are set, so repeated display events cost little.
            if (isDisplay)
            {
                EnsureBuyWidget(view);
                EnsureGridInitialized(game, gameView, view);
                EnsureGuestPanelInitialized(game, gameView, view);
                UpdateRefreshTimer(view);
            }
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            // After the first success EnsureBuyWidget just returns the stored widget, so calling
            // it every tick only matters when the anchor was not ready earlier.
            EnsureBuyWidget(view);
            UpdateGuestPanel(view);
            UpdateRefreshTimer(view);
            UpdateGridVisibility(view);
        }

        // Grid is hidden while the buy widget is open OR while there are no offers in the current pool (empty-event placeholder case).
        private static void UpdateGridVisibility(UIDailyDecorShopStoreView view)
        {
            UIHouseDecorScroller slotScroller = view.slotWidget?.scroller;
            if (slotScroller?.scrollerCanvasGroup == null)
            {
                return;
            }

            // A missing widget counts as hidden, so the grid stays usable when buyWidgetAnchor was
            // never wired.
            bool isBuyWidgetHidden = view.buyWidget == null || !view.buyWidget.gameObject.activeSelf;
            bool isAnyDecorPresent = slotScroller.DecorIds.Count > 0;
            bool isGridInteractable = isBuyWidgetHidden && isAnyDecorPresent;
            // Alpha and raycasts are set apart: widget closed with 3 decors gives alpha 1 and
            // blocking; widget closed with 0 decors gives alpha 0 but still blocking; widget open
            // gives alpha 0 and no blocking, so taps reach the widget.
            slotScroller.scrollerCanvasGroup.alpha = isGridInteractable ? 1f : 0f;
            slotScroller.scrollerCanvasGroup.blocksRaycasts = isBuyWidgetHidden;
        }

        /// <summary>
        /// Writes the countdown only when the whole-second value changes. lastRefreshSecondsShown
        /// holds the last value written, and OnUnload resets it to -1 so the first tick after a
        /// reopen writes again.
        /// </summary>
        private static void UpdateRefreshTimer(UIDailyDecorShopStoreView view)
        {
            if (view == null || view.refreshTimer == null)
            {
                return;
            }

            long secs = DailyDecorShopController.GetSecondsLeftInWindow();
            if (secs == view.lastRefreshSecondsShown)
            {
                return;
            }
            view.lastRefreshSecondsShown = secs;

            view.refreshTimer.enabled = true;
            // Example: 3725 seconds left becomes a TimeSpan of 1 h 2 min 5 s for the timer to
            // show.
            view.refreshTimer.SetTimeSpan(TimeSpan.FromSeconds(secs));
        }

        #endregion UIWidget Lifecycle Methods      

        #region Initialize And UI Event Handling Methods      

        /// <summary>
        /// The flag is raised before InitializeGrid runs, so a second call during the same open
        /// returns early, and OnUnload lowers it. An inactive view is skipped without setting the
        /// flag, which leaves the work for OnDisplayChanged once the view is shown.
        /// </summary>
        private static void EnsureGridInitialized(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            if (view.IsGridInitialized || !view.gameObject.activeInHierarchy)
            {
                return;
            }

            view.IsGridInitialized = true;
            InitializeGrid(game, gameView, view);
        }

        /// <summary>
        /// Same deferral rule as the grid. The guest unit is set up only if the shop is enabled at
        /// this moment, but the flag is set either way, so a shop enabled later in the same open
        /// does not set up the guest.
        /// </summary>
        private static void EnsureGuestPanelInitialized(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            if (view.IsGuestPanelInitialized || !view.gameObject.activeInHierarchy)
            {
                return;
            }

            view.IsGuestPanelInitialized = true;
            if (DailyDecorShopController.IsDecorShopEnabled() && view.guestUnitInfo != null)
            {
                // Key of the visual config the guest unit is built from, passed through unchanged.
                string visualConfigKey = "DailyDecorShopGuestUnitTemplate";
                view.guestUnitInfo.Initialize(game, gameView, visualConfigKey);
            }
        }

        /// <summary>
        /// Keeps the guest panel in step with the shop's enabled state on every tick, so a shop
        /// that switches off while open hides its guest.
        /// </summary>
        private static void UpdateGuestPanel(UIDailyDecorShopStoreView view)
        {
            if (view.guestPanel == null)
            {
                return;
            }

            if (!DailyDecorShopController.IsDecorShopEnabled())
            {
                view.guestPanel.SetActive(false);
                return;
            }

            view.guestPanel.SetActive(true);
        }

        private static void InitializeGrid(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            // Call order is PreInitialize, Initialize, then Display. The lambda captures game,
            // gameView and view, so each tap reaches OnDecorTapped with this view's state.
            if (view.slotWidget != null)
            {
                view.slotWidget.PreInitialize(HouseCategory.DecorShop);
                view.slotWidget.onDecorClick = null; // Re-register every init so no stale delegate stays attached.
                view.slotWidget.onDecorClick += (decorId) => OnDecorTapped(game, gameView, view, decorId);
                view.slotWidget.Initialize(game, gameView, HouseCategory.DecorShop, HouseDecorType.Unknown);
                view.slotWidget.Display();
            }

            // Any widget left open from before is hidden so the grid starts uncovered.
            view.buyWidget?.widget?.Hide();

            // Copies the manager's opener index onto the view; UpdatePreviewHost uses it once and
            // sets it to -1. Staging null next clears any leftover preview and lets the opener
            // line be shown.
            view.openerIndex = game.dailyDecorShopManager.openerIndex;
            RequestStageItem(game, gameView, view, null);
        }

        // A grid cell was tapped: open the UIHouseDecorBuyWidget. Re-taps while the widget is already open are ignored.
        private static void OnDecorTapped(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view, string decorTemplateId)
        {
            // Taps with an empty id are ignored.
            if (string.IsNullOrEmpty(decorTemplateId))
            {
                return;
            }
            if (view.buyWidget != null && view.buyWidget.widget != null && view.buyWidget.widget.IsDisplayed)
            {
                return; // Already showing a decor - re-tapping the grid does nothing.
            }

            // The widget opens first so its Buy/Owned state is set at once; staging runs later as
            // a coroutine and may still drop the item.
            OpenBuyWidget(game, gameView, view, decorTemplateId);
            RequestStageItem(game, gameView, view, decorTemplateId);
        }

        /// <summary>
        /// Shows and initialises the widget for one decor and binds its buy and close callbacks,
        /// clearing each first so one open holds exactly one handler. It fills the cost button from
        /// DailyDecorShopController.GetShopCost, then sets the Buy/Owned state and hides the grid
        /// behind the widget. With an unknown template or no cost the cost button keeps its last
        /// set-up, and RefreshBuyWidgetState still decides whether it shows.
        /// </summary>
        private static void OpenBuyWidget(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view, string decorTemplateId)
        {
            UIHouseDecorBuyWidget widget = view.buyWidget;
            if (widget == null || widget.widget == null)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] OpenBuyWidget: view.buyWidget{(widget == null ? "" : ".widget")} is not wired - no buy widget for {decorTemplateId}");
                return;
            }

            widget.widget.Display();
            widget.Initialize(game, gameView, decorTemplateId);
            
            widget.onBuyRequested = null; // Re-register every open.
            widget.onBuyRequested += (id) => OnBuyRequested(game, gameView, id);
            
            widget.onCloseRequested = null;
            widget.onCloseRequested += () => OnBuyWidgetCloseRequested(game, gameView, view);

            if (widget.costButton != null)
            {
                HouseDecorTemplate template = HouseDecorTemplate.GetById(decorTemplateId);
                LootChest loot = template != null ? DailyDecorShopController.GetShopCost(game, template): null;
                if (loot != null)
                {
                    widget.costButton.Initialize(game, gameView, loot, null);
                }
            }

            RefreshBuyWidgetState(game, view, decorTemplateId);
            UpdateGridVisibility(view);
        }

        // The widget's close handoff: close the widget, redisplay the grid, clear the preview.
        private static void OnBuyWidgetCloseRequested(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            // Closing makes the widget inactive, so the visibility check brings the grid back at
            // alpha 1 when there are offers; staging null then clears the preview and returns the
            // guest to the no-decor case.
            view.buyWidget?.Close();
            view.slotWidget?.Display();
            UpdateGridVisibility(view);
            RequestStageItem(game, gameView, view, null);
        }

        // Buy/Owned panel reflection for the decor shown in the buy widget.
        private static void RefreshBuyWidgetState(HouseGame game, UIDailyDecorShopStoreView view, string decorTemplateId)
        {
            // Three states: an empty id shows the "more content soon" text with buy disabled and
            // no cost; a purchased id shows "Owned" with buy disabled; any other id shows the cost
            // and enables buy. Each control is null-checked, so a widget missing one still gets
            // the others set.
            UIHouseDecorBuyWidget widget = view?.buyWidget;
            if (widget == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(decorTemplateId))
            {
                if (widget.costButton != null)
                    widget.costButton.gameObject.SetActive(false);

                if (widget.buyButton != null)
                    widget.buyButton.buttonState = ButtonState.Disabled;

                if (widget.ownedCountText != null)
                {
                    widget.ownedCountText.gameObject.SetActive(true);
                    widget.ownedCountText.SetText((string)new StringParamLoc("Common/MoreContentSoon"), true);
                }
            }
            else if (game.dailyDecorShopManager.IsPurchased(decorTemplateId))
            {
                if (widget.costButton != null)
                    widget.costButton.gameObject.SetActive(false);

                if (widget.buyButton != null)
                    widget.buyButton.buttonState = ButtonState.Disabled;

                if (widget.ownedCountText != null)
                {
                    widget.ownedCountText.gameObject.SetActive(true);
                    widget.ownedCountText.SetText((string)new StringParamLoc("Common/Owned"), true);
                }
            }
            else
            {
                if (widget.costButton != null)
                    widget.costButton.gameObject.SetActive(true);

                if (widget.ownedCountText != null)
                    widget.ownedCountText.gameObject.SetActive(false);

                if (widget.buyButton != null)
                    widget.buyButton.buttonState = ButtonState.Enabled;
            }
        }

        // The committed-purchase acknowledgement: close the widget, refresh the bought cell in place,
        // and play the Loot unboxing for the decor itself.
        public static void OnDecorPurchaseCommitted(HouseGame game, HouseGameView gameView, string decorTemplateId)
        {
            // Finds the view through the open overlay instead of taking it as a parameter; with no
            // overlay open nothing happens, not even the unboxing animation.
            var view = GetStoreView();
            if (view == null)
            {
                return;
            }

            // (1) Close the widget.
            OnBuyWidgetCloseRequested(game, gameView, view);

            // (2) Refresh the Catalog cell to "Owned".
            OnPurchaseCommittedRefresh(view, decorTemplateId);

            // (3) Play the Loot animation for the decor we just bought.
            LootChest purchased = LootChest.ChestHouseDecor(decorTemplateId, 1);
            // The chest holds one unit of the bought decor.
            UIChestOpeningViewExt.PlayChestOpening(
                game,
                gameView,
                new[] { purchased },
                null,
                null,
                false,
                true);
        }

        // Active-store lookup resolved through the opened overlay.
        public static UIDailyDecorShopStoreView GetStoreView()
        {
            // Null when no overlay is open, so callers must handle a missing store view.
            var overlay = UIDailyDecorShopOverlayExt.GetOpenedOverlay();
            if (overlay == null)
            {
                return null;
            }
            return overlay.storeView;
        }

        #endregion Initialize And UI Event Handling Methods

        #region Filling In UI State

        private static void CreateHouseView(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            // Gets the DecorShop-type house view through the game's HouseSubView. Previews, frame
            // lookups and placement all read view.HouseView, and OnUnload sets it back to null.
            HouseSubView houseSubView = gameView.GetSubView<HouseSubView>();
            view.HouseView = HouseSubViewExt.GetHouseView(game, gameView, houseSubView, HouseType.DecorShop);
        }

        // Close event: clear cached HouseView.
        public static void OnUnload(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view)
        {
            // -1 makes the next UpdateRefreshTimer write the timer after a reopen.
            view.lastRefreshSecondsShown = -1;

            if (view.slotWidget != null)
            {
                view.slotWidget.onDecorClick = null; // Cleared before Unload so the dying widget cannot fire it.
                view.slotWidget.Unload();
            }

            // Close before removing the anchor child.
            view.buyWidget?.Close();
            // The anchor child goes only after Close, and the reference is dropped so
            // EnsureBuyWidget rebuilds on the next open.
            view.buyWidgetAnchor?.RemoveChild();
            view.buyWidget = null;

            // Lowering both flags lets Initialize and OnDisplayChanged run grid and guest set-up
            // again after a reopen.
            view.guestUnitInfo?.Unload();
            view.IsGuestPanelInitialized = false;
            view.IsGridInitialized = false;

            // Reset preview/speech state so a re-open starts fresh.
            view.previewDecorId = null;
            // Clearing usedSpeechKeys restarts the no-repeat rule; openerIndex -1 means no opener
            // until InitializeGrid copies a new one.
            view.usedSpeechKeys.Clear();
            view.openerIndex = -1;

            // The speech coroutine is stopped and the bubble gets its resting scale and alpha,
            // then is hidden, so a reopen never starts mid-animation.
            view.guestSpeechHideAt = 0f;
            if (view.guestSpeechRoutine != null)
            {
                view.StopCoroutine(view.guestSpeechRoutine);
                view.guestSpeechRoutine = null;
            }
            SetGuestSpeechAnimationScale(view, Vector3.one);
            if (view.guestSpeechCanvasGroup != null) { view.guestSpeechCanvasGroup.alpha = 1f; }
            if (view.guestSpeechBubble != null) { view.guestSpeechBubble.gameObject.SetActive(false); }

            // Stopping the transition keeps it from touching HouseView after it is nulled below;
            // ClearFramedPreview runs while HouseView is still set because it does nothing without
            // one.
            if (view.stageTransitionRoutine != null)
            {
                view.StopCoroutine(view.stageTransitionRoutine);
                view.stageTransitionRoutine = null;
            }

            ClearFramedPreview(view);

            view.HouseView = null;
        }

        // Refresh the bought grid cell in place. A missed cell refresh is only a missed visual.
        public static void OnPurchaseCommittedRefresh(UIDailyDecorShopStoreView view, string decorTemplateId)
        {
            // Scrolls the grid to the bought decor's cell and refreshes it; a cell that comes back
            // null is skipped.
            UIHouseDecorScroller slotScroller = view.slotWidget?.scroller;
            if (slotScroller == null || string.IsNullOrEmpty(decorTemplateId))
            {
                return;
            }

            EnhancedGridCell grid = slotScroller.ScrollToAndGetDecorCell(decorTemplateId);
            grid?.Refresh();
        }

        #endregion Filling In UI State

        #region Different UI Events

        /// <summary>
        /// Reads the cost again at request time; if ViewStoreUtil reports it cannot be afforded,
        /// nothing is raised. Otherwise only the confirmation view event is raised, with pooled
        /// event data. This method does not close the widget; OnDecorPurchaseCommitted does that
        /// once the purchase is committed.
        /// </summary>
        private static void OnBuyRequested(HouseGame game, HouseGameView gameView, string decorTemplateId)
        {
            HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
            LootChest cost = decorTemplate != null ? DailyDecorShopController.GetShopCost(game, decorTemplate) : null;
            if (!ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, cost, null))
            {
                return;
            }

            gameView.ViewEventDecorShopPurchaseConfirmed?.Invoke(
                EventDataPool.instance.GetViewEventDecorShopPurchaseConfirmedData(decorTemplateId) as ViewEventDecorShopPurchaseConfirmedData);
        }

        /// <summary>
        /// Rebuilds the cost button only when the widget is active and showing the decor named in
        /// the event, reading the cost again from GetShopCost. Events for other decors, or while
        /// the widget is inactive, are ignored.
        /// </summary>
        public static void OnModelEventHouseWatchAdUnlockCountChanged(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view, ModelEventHouseWatchAdUnlockCountChangedData eventData)
        {
            if (view == null || eventData == null)
            {
                return;
            }

            UIHouseDecorBuyWidget widget = view.buyWidget;
            if (widget != null)
            {
                if (widget.gameObject.activeSelf && widget.costButton != null && widget.DecorId == eventData.houseDecorTemplateId)
                {
                    HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(widget.DecorId);
                    LootChest cost = decorTemplate != null ? DailyDecorShopController.GetShopCost(game, decorTemplate) : null;
                    if (cost != null)
                    {
                        widget.costButton.Initialize(game, gameView, cost, null);
                    }
                }
            }
        }

        #endregion Different UI Events

        #region Preview (PreviewDecorPanel.md)

        // Sole preview entry point: stages a single decor, a covering decor, or nothing (null), then hands off to the transition coroutine.
        public static void RequestStageItem(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view, string houseDecorTemplateId)
        {
            // These defaults (zero position, unit scale) are what covering decors and the empty
            // preview send; only non-covering decors compute a real position.
            Vector2 placement = Vector2.zero;
            Vector2 placementScale = Vector2.one;
            bool isCovering = IsCoveringDecor(houseDecorTemplateId);
            if (!string.IsNullOrEmpty(houseDecorTemplateId) && !isCovering)
            {
                // On failure the method calls itself with null, which clears any staged item. With
                // a null id IsCoveringDecor is false and placement is skipped, so the recursion
                // stops after one level.
                if (!TryComputeStagePlacement(view?.HouseView, houseDecorTemplateId, out placement))
                {
                    RequestStageItem(game, gameView, view, null); // Clears any prior staged item on this failure path too.
                    return;
                }
            }

            // Without a view there is no MonoBehaviour to run the transition on, so only the
            // preview event is raised; covering ids are sent as null, as in the coroutine.
            if (view == null)
            {
                gameView.ViewEventDecorShopPreviewRequested?.Invoke(
                    EventDataPool.instance.GetViewEventDecorShopPreviewRequestedData(isCovering ? null : houseDecorTemplateId, placement, placementScale));
                return;
            }

            // Only one transition runs per view: a newer request stops the older one mid-wait, so
            // an older coroutine cannot move or check the wrong item. The coroutine nulls this
            // handle itself when it ends.
            if (view.stageTransitionRoutine != null)
            {
                view.StopCoroutine(view.stageTransitionRoutine);
            }
            view.stageTransitionRoutine = view.StartCoroutine(StageItemTransition(game, gameView, view, houseDecorTemplateId, placement, placementScale, isCovering));
        }

        // Hand-off order: (1) stage, (2) wall / floor items wait a few frames for their renderers then
        // slide onto their area, (3) the preview host updates the guest speech. Covering previews skip the centering.
        private static IEnumerator StageItemTransition(HouseGame game, HouseGameView gameView, UIDailyDecorShopStoreView view, string houseDecorTemplateId, Vector2 pos, Vector2 scale, bool isCovering)
        {
            // Coverings are sent with no id, so no item is staged while a covering is painted onto
            // a frame instead.
            gameView.ViewEventDecorShopPreviewRequested?.Invoke(
                EventDataPool.instance.GetViewEventDecorShopPreviewRequestedData(isCovering ? null : houseDecorTemplateId, pos, scale));

            // Both frames are cleared first, so moving from a wall covering to a floor covering,
            // or to an item, leaves no old paint behind.
            ClearFramedPreview(view);

            // BuildFramedPreview returns the frame width; zero or less means nothing was shown, so
            // the id is dropped and the guest reacts as if nothing were previewed.
            if (isCovering && BuildFramedPreview(view, houseDecorTemplateId) <= 0f)
            {
                // No frame to show the covering on - nothing is staged, so the id is cleared.
                houseDecorTemplateId = null;
                ClearFramedPreview(view);
            }

            // The overlay applies its stage layer to the house view before any item is measured or
            // moved.
            UIDailyDecorShopOverlayExt.ApplyStageLayer(view.HouseView);
            // Each check reads the template's single decorType (DecoWallItem versus Rug or
            // DecoFloorItem), so at most one of the two alignment steps runs.
            if (!isCovering && !string.IsNullOrEmpty(houseDecorTemplateId) && IsWallItemDecor(houseDecorTemplateId))
            {
                yield return CenterWallItemOnWallArea(view, houseDecorTemplateId);
            }

            if (!isCovering && !string.IsNullOrEmpty(houseDecorTemplateId) && IsFloorStandingDecor(houseDecorTemplateId))
            {
                yield return StandFloorItemOnFloorArea(view, houseDecorTemplateId);
            }

            // A staged item that reports no positive render bounds would sit in an unknown place, so it is dropped.
            if (!isCovering && !string.IsNullOrEmpty(houseDecorTemplateId))
            {
                // Index 0 is read as the staged item, as in the alignment coroutines. If it has no
                // visible bounds, the id is cleared and an empty preview event empties the stage.
                HouseDecorContainer staged = view.HouseView.GetHouseObjectView(0) as HouseDecorContainer;
                if (staged == null || !TryGetVisibleArtWorldBounds(staged.transform, out _))
                {
                    houseDecorTemplateId = null;
                    gameView.ViewEventDecorShopPreviewRequested?.Invoke(
                        EventDataPool.instance.GetViewEventDecorShopPreviewRequestedData(null, Vector2.zero, Vector2.one));
                }
            }

            // The guest sees the final id, so a dropped item counts as nothing previewed.
            UpdatePreviewHost(game, view, houseDecorTemplateId);
            // Cleared last so a later RequestStageItem does not stop a coroutine that has already
            // finished.
            view.stageTransitionRoutine = null;
        }

        // Guest speech: a new previewed decor may roll a decor-specific line (20% chance); with nothing previewed the
        // one-shot opener is shown.
        private static void UpdatePreviewHost(HouseGame game, UIDailyDecorShopStoreView view, string decorId)
        {
            bool hasDecor = !string.IsNullOrEmpty(decorId);
            // Compared before previewDecorId is overwritten, so staging the same decor again
            // leaves the speech as it is.
            bool isDifferent = view.previewDecorId != decorId;
            view.previewDecorId = decorId;

            if (view.guestSpeechBubble != null)
            {
                // Keeps the bubble the last child of its parent, so it draws over its siblings.
                view.guestSpeechBubble.transform.SetAsLastSibling(); // Always on top of the guest portrait.
            }

            if (view.guestSpeechText == null)
            {
                return; // No host wired - preview still flows; nothing else to drive.
            }

            // Example: first tap on decor A makes isDifferent true. In about 80% of cases the
            // bubble is hidden and the method returns. Otherwise a line is picked and the method
            // falls through to show a timed bubble.
            if (hasDecor && isDifferent)
            {
                // Hovering a new decor: hide the speech unless the 20% pick lands (then it shows below).
                if (view.guestSpeechRoutine != null) { view.StopCoroutine(view.guestSpeechRoutine); }
                view.guestSpeechRoutine = null;
                view.guestSpeechBubble?.gameObject.SetActive(false);

                // Random.value lies in [0, 1], so below 0.2 gives the 20% chance.
                if (Random.value < 0.2f)
                {
                    // A StringParamLoc built from a null string converts back to null here, which
                    // means no line fits this decor.
                    string specificLine = (string)PickSpeech(view, decorId, game);
                    if (specificLine == null)
                    {
                        return; // No composable line for this decor - stay silent.
                    }
                    view.guestSpeechText.text = specificLine;
                  
                }  
                else
                {
                    return;
                }
            }
            else if (!hasDecor)
            {
                // Nothing previewed: cancel any in-flight line and show the opener once.
                if (view.guestSpeechRoutine != null) { view.StopCoroutine(view.guestSpeechRoutine); }
                view.guestSpeechRoutine = null;
                view.guestSpeechBubble?.gameObject.SetActive(false);
                // Below 0 means the opener was already used or never set for this open.
                if (view.openerIndex < 0)
                {
                    return; // Opener already spoken for this open.
                }
                int idx = view.openerIndex;
                view.openerIndex = -1; // One-shot.
                // idx was read before openerIndex was cleared, so the opener still uses the
                // original index.
                view.guestSpeechText.text = (string)BuildOpener(game, idx);
            }

            // Reached only with a new decor line or the opener; hasDecor chooses a timed bubble,
            // while the opener stays up until something replaces it.
            if (view.guestSpeechBubble != null && (!hasDecor || isDifferent))
            {
                ShowGuestSpeech(view, timedReaction: hasDecor);
            }
        }

        // Shop-entry opener: openers 01/02/04 (indices 1, 2, 4) splice in one section term from this window's offers,
        // preferring Festival for index 1 and Catalog otherwise. A missing term falls back to the first opener.
        private static StringParamLoc BuildOpener(HouseGame game, int openerIndex)
        {
            // Example: index 1 tries a "Festival/" term, then "Catalog/", with key
            // "DailyDecorShop/Guest/Open02". Index 2 with neither term found becomes 0, giving
            // "Open01". Indices 0 and 3 never look up a term and give "Open01" and "Open04".
            if (openerIndex == 1 || openerIndex == 2 || openerIndex == 4)
            {
                bool includeEventFirst = openerIndex == 1;
                string sectionTerm = GetSectionTerm(game, includeEventFirst ? "Festival/" : "Catalog/");
                sectionTerm ??= GetSectionTerm(game, includeEventFirst ? "Catalog/" : "Festival/");
                if (sectionTerm != null)
                {
                    // The :00 format pads to two digits, so index 4 gives Open05 and index 9 would
                    // give Open10.
                    return new StringParamLoc($"DailyDecorShop/Guest/Open{(openerIndex + 1):00}", new StringParamLoc(sectionTerm));
                }
                openerIndex = 0;
            }
            return new StringParamLoc($"DailyDecorShop/Guest/Open{(openerIndex + 1):00}");
        }

        /// <summary>
        /// Walks the window's offers in order and returns the first whose display section term
        /// starts with the prefix, such as "Catalog/Camp" for "Catalog/". Offers missing from the
        /// term map are skipped, and the result is null when none match.
        /// </summary>
        private static string GetSectionTerm(HouseGame game, string prefix)
        {
            List<string> offerIds = game.dailyDecorShopManager.GetWindowOfferIds();
            Dictionary<string, string> sectionTerms = DailyDecorShopController.GetOfferDisplaySectionTerms(offerIds);
            for (int offerIndex = 0; offerIndex < offerIds.Count; offerIndex++)
            {
                if (sectionTerms.TryGetValue(offerIds[offerIndex], out string term) && term.StartsWith(prefix))
                {
                    return term;
                }
            }
            return null;
        }

        // Decor tags that have their own guest speech lines.
        private static readonly HouseDecorTags[] s_speechTags =
        {
            HouseDecorTags.DecoTagCandles,
            HouseDecorTags.DecoTagPaper,
            HouseDecorTags.DecoTagBookish,
            HouseDecorTags.DecoTagConfections,
            HouseDecorTags.DecoTagFabric,
            HouseDecorTags.DecoTagGreen,
            HouseDecorTags.DecoTagCozy,
            HouseDecorTags.DecoTagWorkshop
        };

        /// <summary>
        /// Appends every localization key that could fit this decor to outKeys, in a fixed order,
        /// without clearing it first. Example: a "Catalog/Camp" offer with a Price cost and the
        /// Candles and Cozy tags gives Theme Camp01/02, Gems02, Gems01, Tag DecoTagCandles01/02 and
        /// DecoTagCozy01/02, eight keys; the Sub line is skipped because a tag is set.
        /// </summary>
        private static void CollectCandidateKeys(string decorId, HouseDecorTemplate template, LootChest cost, List<string> outKeys)
        {
            // Theme terms from the offer's section.
            string topic = null;
            string offerSectionTerm = DailyDecorShopController.GetOfferSectionTerm(decorId);
            // Any section term not listed, null included, leaves topic null and adds no theme
            // lines. "Catalog/Winter" and "Festival/Winter/Name" map to different topics.
            switch (offerSectionTerm)
            {
                case "Catalog/Camp": topic = "Camp"; break;
                case "Catalog/Stargazing": topic = "Stargazing"; break;
                case "Catalog/FarmHoney": topic = "FarmHoney"; break;
                case "Catalog/ForestWedding": topic = "ForestWedding"; break;
                case "Catalog/OfficeChic": topic = "OfficeChic"; break;
                case "Catalog/Coffeeshop": topic = "Coffeeshop"; break;
                case "Catalog/Winter": topic = "WinterLodge"; break;
                case "Festival/Valentine/Name": topic = "Valentine"; break;
                case "Festival/Spooky/Name": topic = "Spooky"; break;
                case "Festival/Lantern/Name": topic = "Lantern"; break;
                case "Festival/Summer/Name": topic = "Summer"; break;
                case "Festival/Winter/Name": topic = "WinterFestival"; break;
            }
            if (topic != null)
            {
                outKeys.Add($"DailyDecorShop/Guest/Theme/{topic}01");
                outKeys.Add($"DailyDecorShop/Guest/Theme/{topic}02");
            }

            // Gems: the second line always, the first only for a plain-money cost.
            outKeys.Add("DailyDecorShop/Guest/Gems02");
            // Gems01 is added only for the Price and Price2 spec types; a null cost skips it.
            if (cost != null && (cost.specType == SpecType.Price || cost.specType == SpecType.Price2))
            {
                outKeys.Add("DailyDecorShop/Guest/Gems01");
            }

            // Per decor tag: both lines.
            for (int i = 0; i < s_speechTags.Length; ++i)
            {
                // decorTag is tested as a bit set, so a decor with several listed tags gets both
                // lines for each; the tag's enum name forms the key.
                if ((template.decorTag & s_speechTags[i]) != 0)
                {
                    string tag = s_speechTags[i].ToString();
                    outKeys.Add($"DailyDecorShop/Guest/Tag/{tag}01");
                    outKeys.Add($"DailyDecorShop/Guest/Tag/{tag}02");
                }
            }

            // Item kind line, only for decors without any tag.
            if (template.decorTag == 0)
            {
                switch (template.decorSubType)
                {
                    case HouseDecorSubType.HouseDecorTypePlant: outKeys.Add("DailyDecorShop/Guest/Sub/Plants"); break;
                    case HouseDecorSubType.HouseDecorTypeSeating: outKeys.Add("DailyDecorShop/Guest/Sub/Seating"); break;
                    case HouseDecorSubType.HouseDecorTypeLighting: outKeys.Add("DailyDecorShop/Guest/Sub/Lighting"); break;
                    case HouseDecorSubType.HouseDecorTypeTable: outKeys.Add("DailyDecorShop/Guest/Sub/Tables"); break;
                    case HouseDecorSubType.HouseDecorTypeRug: outKeys.Add("DailyDecorShop/Guest/Sub/Rugs"); break;
                    case HouseDecorSubType.HouseDecorTypeStorage: outKeys.Add("DailyDecorShop/Guest/Sub/Storage"); break;
                    case HouseDecorSubType.HouseDecorTypeWallDecoration: outKeys.Add("DailyDecorShop/Guest/Sub/PicturesAndSigns"); break;
                    case HouseDecorSubType.HouseDecorTypeYard: outKeys.Add("DailyDecorShop/Guest/Sub/Outdoor"); break;
                }
            }
        }

        // Pick one specific-to-this-decor line, preferring keys not yet used in this sitting; once all are used the
        // used set is reset. Returns a null line when no composable line exists for this decor.
        private static StringParamLoc PickSpeech(UIDailyDecorShopStoreView view, string decorId, HouseGame game)
        {
            // An unknown template gives a StringParamLoc built from a null string, which the
            // caller turns back into null and treats as silence.
            HouseDecorTemplate template = HouseDecorTemplate.GetById(decorId);
            if (template == null)
            {
                return (StringParamLoc)(string)null;
            }
            LootChest cost = DailyDecorShopController.GetShopCost(game, template);

            var keys = new List<string>();
            CollectCandidateKeys(decorId, template, cost, keys);
            if (keys.Count == 0)
            {
                return (StringParamLoc)(string)null;
            }

            // No-repeat-within-the-sitting rule.
            var fresh = new List<string>();
            
            for (int i = 0; i < keys.Count; i++)  
            {
                if (!view.usedSpeechKeys.Contains(keys[i])) 
                { 
                    fresh.Add(keys[i]); 
                }
            }                                                  
            // If no fresh ones, reset.
            if (fresh.Count == 0) 
            { 
                view.usedSpeechKeys.Clear(); fresh = keys; 
            }

            // The int overload of Random.Range excludes its upper bound, so the pick is an index
            // from 0 to Count - 1.
            string key = fresh[Random.Range(0, fresh.Count)];
            // usedSpeechKeys covers all decors for the whole open, so a key shared by many decors,
            // such as Gems02, is used up for all of them at once.
            view.usedSpeechKeys.Add(key);
            return new StringParamLoc(key);
        }

        /// <summary>
        /// Adds 0.04 s per character to 2 s and clamps to 2–5 s: 25 characters give 3 s, 100
        /// characters give 6 s clamped to 5 s, and null gives 2 s.
        /// </summary>
        private static float GetSpeechDuration(string resolvedText)
        {
            int textLength = resolvedText != null ? resolvedText.Length : 0;
            return Mathf.Clamp(2f + 0.04f * textLength, 2f, 5f);
        }

        private static void SetGuestSpeechAnimationScale(UIDailyDecorShopStoreView view, Vector3 animationScale)
        {
            // Sets localScale directly on the bubble; both the animation and OnUnload go through
            // here, so the bubble must be assigned.
            view.guestSpeechBubble.localScale = animationScale;
        }

        /// <summary>
        /// Greedy word wrap with explicit newlines. It measures each growing line with TMP's
        /// preferred width and breaks before the word that pushes it past 600 minus the layout's
        /// horizontal padding; padding of 24 each side gives 552. A word wider than that stays
        /// alone on its line, since a break is added only when the line already holds text. Runs of
        /// spaces collapse to one and CRLF becomes LF.
        /// </summary>
        private static void WrapGuestSpeech(UIDailyDecorShopStoreView view)
        {
            HorizontalOrVerticalLayoutGroup layout = view.guestSpeechBubble.GetComponent<HorizontalOrVerticalLayoutGroup>();
            float wrapWidth = 600f - (layout != null ? layout.padding.horizontal : 0);
            TMP_Text text = view.guestSpeechText;
            StringBuilder wrapped = new StringBuilder();
            string[] paragraphs = text.text.Replace("\r\n", "\n").Split('\n');
            
            for (int paragraph = 0; paragraph < paragraphs.Length; ++paragraph)
            {
                if (paragraph > 0) { wrapped.Append('\n'); }
                string lineText = string.Empty;
                string[] words = paragraphs[paragraph].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                
                for (int word = 0; word < words.Length; ++word)
                {
                    string candidate = lineText.Length == 0 ? words[word] : lineText + " " + words[word];
                    if (lineText.Length > 0 && text.GetPreferredValues(candidate, float.PositiveInfinity, float.PositiveInfinity).x > wrapWidth)
                    {
                        wrapped.Append(lineText).Append('\n');
                        lineText = words[word];
                    }
                    else
                    {
                        lineText = candidate;
                    }
                }
                wrapped.Append(lineText);
            }
            // The wrapped text replaces the original, so the newlines are now part of the shown
            // line.
            text.text = wrapped.ToString();
        }

        private static void ShowGuestSpeech(UIDailyDecorShopStoreView view, bool timedReaction)
        {
            if (view.guestSpeechRoutine != null)
            {
                view.StopCoroutine(view.guestSpeechRoutine);
            }

            view.guestSpeechBubble.gameObject.SetActive(true);
            WrapGuestSpeech(view); // After activation, because the layout only participates while its root is active.
            // Forces the layout to fit the new text at once, not at the next layout pass, before
            // the grow animation starts scaling the bubble.
            LayoutRebuilder.ForceRebuildLayoutImmediate(view.guestSpeechBubble);
            // Infinity makes the hold never end, so the opener stays up until a later call hides
            // it. Unscaled time keeps the timing independent of Time.timeScale.
            view.guestSpeechHideAt = timedReaction ? Time.unscaledTime + GetSpeechDuration(view.guestSpeechText.text) : float.PositiveInfinity;
            // The old routine was stopped above, so only one animation drives the bubble.
            view.guestSpeechRoutine = view.StartCoroutine(AnimateGuestSpeech(view, timedReaction));
        }

        // The opener lingers until the next hover (infinite timer); a hover line hides after a text-length-scaled duration.
        private static IEnumerator AnimateGuestSpeech(UIDailyDecorShopStoreView view, bool timedReaction)
        {
            const float growDuration = 0.14f;
            const float growSettleDuration = 0.10f;
            const float settleBackDuration = 0.12f;
            const float fadeInDuration = 0.08f;
            // The entry lasts 0.36 s in total: a 0.14 s grow from squashed to overshoot, a 0.10 s
            // settle, then 0.12 s back to 1. Alpha fades in over only the first 0.08 s.
            const float totalEnterDuration = growDuration + growSettleDuration + settleBackDuration;
            const float fadeOutDuration = 0.18f;
            float elapsed = 0f;
            while (elapsed < totalEnterDuration)
            {
                if (elapsed < growDuration)
                {
                    // Cubic ease-out: halfway through the grow (0.07 s), normalized = 1 − 0.5³ =
                    // 0.875, so most of the size change happens early.
                    float normalized = 1f - Mathf.Pow(1f - elapsed / growDuration, 3f);
                    SetGuestSpeechAnimationScale(view, Vector3.Lerp(new Vector3(0.72f, 0.45f, 1f), new Vector3(1.08f, 1.14f, 1f), normalized));
                }
                else if (elapsed < growDuration + growSettleDuration)
                {
                    float normalized = Mathf.SmoothStep(0f, 1f, (elapsed - growDuration) / growSettleDuration);
                    SetGuestSpeechAnimationScale(view, Vector3.Lerp(new Vector3(1.08f, 1.14f, 1f), new Vector3(1.02f, 0.96f, 1f), normalized));
                }
                else
                {
                    float normalized = Mathf.SmoothStep(0f, 1f, (elapsed - growDuration - growSettleDuration) / settleBackDuration);
                    SetGuestSpeechAnimationScale(view, Vector3.Lerp(new Vector3(1.02f, 0.96f, 1f), Vector3.one, normalized));
                }
                view.guestSpeechCanvasGroup.alpha = Mathf.Clamp01(elapsed / fadeInDuration);
                // Unscaled delta time keeps the animation running even when the time scale is 0.
                elapsed += Time.unscaledDeltaTime;
                yield return null;
            }
            // Snaps to the exact end values, since the loop can stop a little past its last
            // sampled step.
            SetGuestSpeechAnimationScale(view, Vector3.one);
            view.guestSpeechCanvasGroup.alpha = 1f;

            if (timedReaction)
            {
                // Waits frame by frame until guestSpeechHideAt, which ShowGuestSpeech sets before
                // starting this routine.
                while (Time.unscaledTime < view.guestSpeechHideAt)
                {
                    yield return null;
                }

                elapsed = 0f;
                while (elapsed < fadeOutDuration)
                {
                    float normalized = Mathf.SmoothStep(0f, 1f, elapsed / fadeOutDuration);
                    // Over 0.18 s the bubble shrinks toward (0.92, 0.82) while alpha falls to 0,
                    // and then it is deactivated.
                    SetGuestSpeechAnimationScale(view, Vector3.Lerp(Vector3.one, new Vector3(0.92f, 0.82f, 1f), normalized));
                    view.guestSpeechCanvasGroup.alpha = 1f - normalized;
                    elapsed += Time.unscaledDeltaTime;
                    yield return null;
                }
                view.guestSpeechBubble.gameObject.SetActive(false);
            }
            // For the untimed opener the routine ends here with the bubble still showing.
            view.guestSpeechRoutine = null;
        }

        #endregion Preview (PreviewDecorPanel.md)

        #region Wall Item Centering (WallItemCentering.md)

        /// <summary>True for wall items, which are centred on the wall area after staging.</summary>
        private static bool IsWallItemDecor(string houseDecorTemplateId)
        {
            // Unknown ids return false.
            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            return template != null && template.decorType == HouseDecorType.DecoWallItem;
        }

        /// <summary>True for the floor-standing decor types, which are stood on the room's floor after staging.</summary>
        private static bool IsFloorStandingDecor(string houseDecorTemplateId)
        {
            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            return template != null
                && (template.decorType == HouseDecorType.Rug || template.decorType == HouseDecorType.DecoFloorItem);
        }

        /// <summary>Slides the staged wall item so its rendered bounds centre on the DecorShop room's wall area.</summary>
        private static IEnumerator CenterWallItemOnWallArea(UIDailyDecorShopStoreView view, string houseDecorTemplateId)
        {
            HouseView houseView = view?.HouseView;
            if (houseView == null)
            {
                yield break;
            }

            // The wall area is measured first; without one the item keeps the position it was
            // staged at.
            if (!TryGetWallAreaWorldRect(houseView, out Vector2 wallCenter, out Vector2 wallSize))
            {
                SkyDebug.LogWarning($"[DecorShopDraft] CenterWallItemOnWallArea: no wall frame decor to measure the wall area from - {houseDecorTemplateId} left where it was staged");
                yield break;
            }

            HouseDecorContainer staged = houseView.GetHouseObjectView(0) as HouseDecorContainer;
            Bounds itemBounds = default;
            bool hasBounds = false;

            // Polls up to WALL_ITEM_BOUNDS_WAIT_FRAMES (10) frames, yielding once after each miss,
            // since a just-staged item's renderers may report empty bounds at first. Full renderer
            // bounds are used here, not the sprite art box the floor step uses.
            for (int frame = 0; frame < WALL_ITEM_BOUNDS_WAIT_FRAMES; ++frame)
            {
                if (staged == null)
                {
                    // Re-resolve each pass: the staged instance can be replaced between frames.
                    staged = houseView.GetHouseObjectView(0) as HouseDecorContainer;
                }
                if (staged != null && TryGetRenderedWorldBounds(staged.transform, out itemBounds))
                {
                    hasBounds = true;
                    break;
                }
                yield return null;
            }

            if (!hasBounds)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] CenterWallItemOnWallArea: {houseDecorTemplateId} reported no rendered bounds within {WALL_ITEM_BOUNDS_WAIT_FRAMES} frames - left where it was staged");
                yield break;
            }

            // The size check runs only when the area has a real size. The placement-point fallback
            // gives zero size, so an oversized item is then centred without a warning.
            if (wallSize.x > 0f && wallSize.y > 0f && (itemBounds.size.x > wallSize.x || itemBounds.size.y > wallSize.y))
            {
                SkyDebug.LogWarning($"[DecorShopDraft] CenterWallItemOnWallArea: {houseDecorTemplateId} art {(Vector2)itemBounds.size} is larger than the wall area {wallSize} on at least one axis - centred anyway, not scaled down");
            }

            // Only x and y move, so z and depth order stay. Example: wall centre (0, 2) and item
            // centre (0.5, 1.2) give delta (−0.5, 0.8).
            Vector3 delta = new Vector3(wallCenter.x - itemBounds.center.x, wallCenter.y - itemBounds.center.y, 0f);
            staged.transform.position += delta; // World-space slide.
        }

        // The wall frame sprite's world-space bounds are the wall area. Without a wall frame sprite the
        // wall-area placement point supplies the centre only.
        private static bool TryGetWallAreaWorldRect(HouseView houseView, out Vector2 worldCenter, out Vector2 worldSize)
        {
            // Outputs are zeroed first, so every false return leaves zeros.
            worldCenter = Vector2.zero;
            worldSize = Vector2.zero;
            if (houseView == null)
            {
                return false;
            }

            // The wall frame's sprite is used when present; the placement point is used only if
            // the frame, its renderer or its sprite is missing.
            HouseDecorSpriteFramed wallFrame = GetFrameDecor(houseView, isFloor: false);
            SpriteRenderer wallRenderer = wallFrame != null ? wallFrame.spriteRndr : null;
            if (wallRenderer == null || wallRenderer.sprite == null)
            {
                PlacementPt wallPlacement = houseView.GetPlacementPoint(WALL_AREA_PLACEMENT_ID);
                if (wallPlacement == null)
                {
                    return false;
                }
                // Returns true with zero size here; callers use the centre and skip the size
                // checks.
                worldCenter = (Vector2)wallPlacement.GetPositionInWorldSpace();
                return true;
            }

            // Local sprite bounds transformed by the renderer's own lossyScale.
            Bounds localBounds = wallRenderer.sprite.bounds;
            Vector3 wallScale = wallRenderer.transform.lossyScale;
            worldCenter = (Vector2)wallRenderer.transform.TransformPoint(localBounds.center);
            // Taking abs of lossyScale keeps the size positive for mirrored frames. Example: a
            // 10×6-unit sprite under lossyScale (−0.5, 0.5) gives 5×3.
            worldSize = new Vector2(localBounds.size.x * Mathf.Abs(wallScale.x), localBounds.size.y * Mathf.Abs(wallScale.y));
            return worldSize.x > 0f && worldSize.y > 0f;
        }

        /// <summary>
        /// The floor twin of <see cref="CenterWallItemOnWallArea"/>: slides a staged floor-standing item so it is
        /// centred horizontally on the floor area and its visible bottom rests on the floor area's lower edge.
        /// </summary>
        private static IEnumerator StandFloorItemOnFloorArea(UIDailyDecorShopStoreView view, string houseDecorTemplateId)
        {
            HouseView houseView = view?.HouseView;
            if (houseView == null)
            {
                yield break;
            }

            if (!TryGetFloorAreaWorldRect(houseView, out Vector2 floorCenter, out Vector2 floorSize))
            {
                SkyDebug.LogWarning($"[DecorShopDraft] StandFloorItemOnFloorArea: no floor frame decor to measure the floor area from - {houseDecorTemplateId} left where it was staged");
                yield break;
            }

            // Items are measured by their sprite art boxes, so the base of the stored art, not the
            // full renderer box, lands on the floor.
            HouseDecorContainer staged = houseView.GetHouseObjectView(0) as HouseDecorContainer;
            Bounds itemBounds = default;
            bool hasBounds = false;

            for (int frame = 0; frame < WALL_ITEM_BOUNDS_WAIT_FRAMES; ++frame)
            {
                if (staged == null)
                {
                    // Re-resolve each pass: the staged instance can be replaced between frames.
                    staged = houseView.GetHouseObjectView(0) as HouseDecorContainer;
                }
                if (staged != null && TryGetVisibleArtWorldBounds(staged.transform, out itemBounds))
                {
                    hasBounds = true;
                    break;
                }
                yield return null;
            }

            if (!hasBounds)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] StandFloorItemOnFloorArea: {houseDecorTemplateId} reported no rendered bounds within {WALL_ITEM_BOUNDS_WAIT_FRAMES} frames - left where it was staged");
                yield break;
            }

            // Only width is checked, since the item stands on the edge and its height can rise
            // freely.
            if (floorSize.x > 0f && itemBounds.size.x > floorSize.x)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] StandFloorItemOnFloorArea: {houseDecorTemplateId} art {(Vector2)itemBounds.size} is wider than the floor area {floorSize} - stood anyway, not scaled down");
            }

            // floorTopY is the floor rect's lower edge, centre minus half its height. Example:
            // centre y −3 and height 2 give −4; with the item's visible bottom at −2.5 the landing
            // y is −1.5, while x centres the item's box on the floor.
            float floorTopY = floorCenter.y - floorSize.y * 0.5f;
            Vector3 landing = new Vector3(floorCenter.x - itemBounds.center.x, floorTopY - itemBounds.min.y, 0f);
            staged.transform.position += landing; // World-space landing delta - same convention as the wall twin's slide.
            // Sends the moved transform to 2D physics at once, before the room sorts its items
            // again.
            Physics2D.SyncTransforms();
            HouseViewExt.SortItems(houseView, null, 0L);
        }

        /// <summary>
        /// The floor twin of TryGetWallAreaWorldRect: the floor frame sprite's world-space bounds, falling back to
        /// the floor-area placement point for the centre only.
        /// </summary>
        private static bool TryGetFloorAreaWorldRect(HouseView houseView, out Vector2 worldCenter, out Vector2 worldSize)
        {
            worldCenter = Vector2.zero;
            worldSize = Vector2.zero;
            if (houseView == null)
            {
                return false;
            }

            // Same fallback as the wall rect: frame sprite first, placement point for the centre
            // only.
            HouseDecorSpriteFramed floorFrame = GetFrameDecor(houseView, isFloor: true);
            SpriteRenderer floorRenderer = floorFrame != null ? floorFrame.spriteRndr : null;
            if (floorRenderer == null || floorRenderer.sprite == null)
            {
                PlacementPt floorPlacement = houseView.GetPlacementPoint(FLOOR_AREA_PLACEMENT_ID);
                if (floorPlacement == null)
                {
                    return false;
                }
                worldCenter = (Vector2)floorPlacement.GetPositionInWorldSpace();
                return true;
            }

            Bounds spriteBounds = floorRenderer.sprite.bounds;
            Vector3 spriteScale = floorRenderer.transform.lossyScale;
            worldCenter = (Vector2)floorRenderer.transform.TransformPoint(spriteBounds.center);
            // Same conversion as the wall rect: centre through TransformPoint, size scaled by the
            // absolute lossyScale.
            worldSize = new Vector2(spriteBounds.size.x * Mathf.Abs(spriteScale.x), spriteBounds.size.y * Mathf.Abs(spriteScale.y));
            return worldSize.x > 0f && worldSize.y > 0f;
        }

        /// <summary>
        /// Union of the active, enabled renderers under root in world space. Renderers with no size yet are skipped;
        /// returns false when nothing usable was found.
        /// </summary>
        private static bool TryGetRenderedWorldBounds(Transform root, out Bounds worldBounds)
        {
            worldBounds = default;
            if (root == null)
            {
                return false;
            }

            // Passing false leaves out inactive GameObjects; disabled renderers are skipped in the
            // loop.
            Renderer[] renderers = root.GetComponentsInChildren<Renderer>(false);
            bool any = false;
            for (int i = 0; i < renderers.Length; ++i)
            {
                Renderer renderer = renderers[i];
                if (renderer == null || !renderer.enabled)
                {
                    continue;
                }
                Bounds b = renderer.bounds;
                // Skipped only when both axes are zero or less, so a flat renderer with width but
                // no height still counts.
                if (b.size.x <= 0f && b.size.y <= 0f)
                {
                    continue; // Not yet populated.
                }
                if (!any)
                {
                    worldBounds = b;
                    any = true;
                }
                else
                {
                    worldBounds.Encapsulate(b);
                }
            }
            // True when at least one renderer counted and the union has size on some axis.
            return any && (worldBounds.size.x > 0f || worldBounds.size.y > 0f);
        }

        // Like TryGetRenderedWorldBounds, but sprite renderers are measured by their sprite's texture rect box.
        private static bool TryGetVisibleArtWorldBounds(Transform root, out Bounds worldBounds)
        {
            worldBounds = default;
            if (root == null)
            {
                return false;
            }

            Renderer[] renderers = root.GetComponentsInChildren<Renderer>(false);
            bool any = false;
            for (int i = 0; i < renderers.Length; ++i)
            {
                Renderer renderer = renderers[i];
                if (renderer == null || !renderer.enabled)
                {
                    continue;
                }

                // SpriteRenderers with a sprite use their art box; all other renderers use
                // renderer.bounds.
                if (!TryGetSpriteArtWorldBounds(renderer as SpriteRenderer, out Bounds artBounds))
                {
                    artBounds = renderer.bounds; // Non-sprite and spriteless renderers fall back to the rendered bounds.
                }
                if (artBounds.size.x <= 0f && artBounds.size.y <= 0f)
                {
                    continue; // Not yet populated.
                }
                if (!any)
                {
                    worldBounds = artBounds;
                    any = true;
                }
                else
                {
                    worldBounds.Encapsulate(artBounds);
                }
            }

            return any && (worldBounds.size.x > 0f || worldBounds.size.y > 0f);
        }

        /// <summary>
        /// Builds a world-space box around the part of the sprite stored in its texture: the
        /// texture rect, offset by the sprite rect and pivot, is converted to local units, then its
        /// four corners are transformed and their min and max taken, so rotation and scale are
        /// included. Returns false when there is no sprite or pixelsPerUnit is not positive.
        /// </summary>
        private static bool TryGetSpriteArtWorldBounds(SpriteRenderer rndr, out Bounds worldBounds)
        {
            worldBounds = default;
            Sprite sprite = rndr != null ? rndr.sprite : null;
            if (sprite == null || sprite.pixelsPerUnit <= 0f)
            {
                return false;
            }

            // Unity's sprite rect origin is bottom-left; the pivot maps the texture-rect box into local space.
            Rect texRect = sprite.textureRect;
            Rect rect = sprite.rect;
            float ppu = sprite.pivot.x, ppu2 = sprite.pivot.y;
            // Example: pixelsPerUnit 100, rect.xMin 0, texture rect x from 10 to 90 and ppu 50
            // give local x from −0.4 to 0.4.
            float xMin = (texRect.xMin - rect.xMin - ppu) / sprite.pixelsPerUnit;
            float xMax = (texRect.xMax - rect.xMin - ppu) / sprite.pixelsPerUnit;
            float yMin = (texRect.yMin - rect.yMin - ppu2) / sprite.pixelsPerUnit;
            float yMax = (texRect.yMax - rect.yMin - ppu2) / sprite.pixelsPerUnit;

            Transform t = rndr.transform;
            Vector3 p00 = t.TransformPoint(new Vector3(xMin, yMin, 0f));
            Vector3 p10 = t.TransformPoint(new Vector3(xMax, yMin, 0f));
            Vector3 p01 = t.TransformPoint(new Vector3(xMin, yMax, 0f));
            Vector3 p11 = t.TransformPoint(new Vector3(xMax, yMax, 0f));
            Vector3 min = Vector3.Min(Vector3.Min(p00, p10), Vector3.Min(p01, p11));
            Vector3 max = Vector3.Max(Vector3.Max(p00, p10), Vector3.Max(p01, p11));
            // The box is axis-aligned in world space, so a rotated sprite gives a box larger than
            // its art.
            worldBounds = new Bounds((min + max) * 0.5f, max - min);
            return true;
        }

        #endregion Wall Item Centering (WallItemCentering.md)

        #region Framed Preview (PreviewDecorPanel.md section 4c)

        // Wall and floor coverings are previewed on the room's frame decors instead of being staged as items.
        private static bool IsCoveringDecor(string houseDecorTemplateId)
        {
            if (string.IsNullOrEmpty(houseDecorTemplateId))
            {
                return false;
            }
            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            // Wall and floor types, as judged by IsWallOrFloor, go through BuildFramedPreview
            // instead of item staging.
            return template != null && HouseViewUtil.IsWallOrFloor(template.decorType);
        }

        // Paint the covering decor's sprite onto the matching wall or floor frame.
        // Returns the frame's world width, or 0 when nothing could be shown.
        private static float BuildFramedPreview(UIDailyDecorShopStoreView view, string houseDecorTemplateId)
        {
            HouseView houseView = view?.HouseView;
            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            if (houseView == null || template == null)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] BuildFramedPreview: no HouseView / template for {houseDecorTemplateId} - not staged");
                return 0f;
            }

            // Any type other than Floor is sent to the wall frame.
            bool isFloor = template.decorType == HouseDecorType.Floor;
            HouseDecorSpriteFramed framed = GetFrameDecor(houseView, isFloor);
            if (framed == null)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] BuildFramedPreview: the {(isFloor ? "floor" : "wall")} frame decor is not on the DecorShop stage - {houseDecorTemplateId} not staged");
                return 0f;
            }

            // The frame is activated before painting; ClearFramedPreview deactivates it again on
            // the next stage.
            framed.gameObject.SetActive(true);
            framed.ShowCovering(new SkyAssetSprite(template.decorSprite));

            // A missing covering sprite returns 0 without a warning, and the caller then clears
            // the frame.
            if (framed.coveringAssetRndr?.GetSpriteRenderer()?.sprite == null)
            {
                return 0f; // Nothing to show on the covering.
            }

            // A zero width is returned as it is, which the caller treats as nothing shown.
            float frameWidth = HouseDecorSpriteFramedExt.GetFrameWorldWidth(framed);
            if (frameWidth <= 0f)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] BuildFramedPreview: the {(isFloor ? "floor" : "wall")} frame reports zero width - its own decorSprite did not load");
            }
            else
            {
                PlayFramedAppear(houseView, framed, frameWidth);
            }

            return frameWidth;
        }

        // Appear feedback for the painted frame: the "Ping" trigger plus a decor-create VFX sized to the frame.
        private static void PlayFramedAppear(HouseView houseView, HouseDecorSpriteFramed framed, float frameWidth)
        {
            if (framed.anim != null)
            {
                framed.anim.SetTrigger("Ping");
            }

            if (houseView.vfxDecorCreatePool == null)
            {
                return;
            }

            GameObject vfx = houseView.vfxDecorCreatePool.Get();
            vfx.transform.position = framed.spriteRndr.transform.position;
            // The VFX is placed on the frame sprite, with x scale half the frame width: an 8-unit
            // frame gives 4, while y and z stay 1.
            vfx.transform.localScale = new Vector3(frameWidth * 0.5f, 1f, 1f);
        }

        // Hide both frames' coverings, no matter which one was showing.
        private static void ClearFramedPreview(UIDailyDecorShopStoreView view)
        {
            HouseView houseView = view?.HouseView;
            if (houseView == null)
            {
                return;
            }

            HideFrameDecor(GetFrameDecor(houseView, isFloor: true));
            HideFrameDecor(GetFrameDecor(houseView, isFloor: false));
        }

        private static void HideFrameDecor(HouseDecorSpriteFramed framed)
        {
            if (framed == null)
            {
                return;
            }

            // The covering is cleared before the frame is deactivated.
            framed.ClearCovering();
            framed.gameObject.SetActive(false);
        }

        private static HouseDecorSpriteFramed GetFrameDecor(HouseView houseView, bool isFloor)
        {
            // Frames are found by their decor template id among the room's objects; if the
            // container's view is not a HouseDecorSpriteFramed, the result is null.
            HouseDecorContainer container = GetDecorContainerByTemplateId(houseView, isFloor ? "DecorShopFrameFloorFItemHDecorTemplate" : "DecorShopFrameWallFItemHDecorTemplate");
            return container?.decorView as HouseDecorSpriteFramed;
        }

        private static HouseDecorContainer GetDecorContainerByTemplateId(HouseView houseView, string templateId)
        {
            if (houseView?.HouseObjects == null)
            {
                return null;
            }

            // Linear scan; if the id occurs more than once, the first match is returned.
            foreach (KeyValuePair<long, IHouseObjectView> pair in houseView.HouseObjects)
            {
                if (pair.Value is HouseDecorContainer container && container.DecorId == templateId)
                {
                    return container;
                }
            }
            return null;
        }

        #endregion Framed Preview (PreviewDecorPanel.md section 4c)

        #region Stage Item Data (Batch 5 sub-batch precursor)

        // Computes the room-space stage position: the decor's art stands on the bottom centre of the room's drag bounds.
        // A pivot inside the lower half of the sprite's rendered rect is used as is; any other pivot is treated as bottom-centre.
        private static bool TryComputeStagePlacement(HouseView houseView, string houseDecorTemplateId, out Vector2 pos)
        {
            pos = Vector2.zero;
            // The collider's box in world space is the area the staged item is set into.
            BoxCollider2D dragBounds = houseView?.DragBoundsColl;
            if (dragBounds == null)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] TryComputeStagePlacement missing DragBoundsColl on the DecorShop room prefab - {houseDecorTemplateId} not staged");
                return false;
            }

            HouseDecorTemplate template = HouseDecorTemplate.GetById(houseDecorTemplateId);
            // The sprite is loaded only to be measured, and it is unloaded on every return after
            // it loads.
            Sprite sprite = template?.decorSprite.GetSprite();
            if (sprite == null)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] TryComputeStagePlacement failed to load decorSprite for {houseDecorTemplateId}");
                return false;
            }

            AspectRatioScaler scaler = houseView.transform.GetComponentInParentRecursive<AspectRatioScaler>();
            // Gets the art's true world size through the AspectRatioScaler found above the house
            // view; -1 is passed through as is.
            Vector2 art = HouseViewUtil.GetDecorWorldSize(scaler, sprite, -1f);
            if (art.x <= 0f || art.y <= 0f)
            {
                template.decorSprite.UnloadSprite(sprite);
                SkyDebug.LogWarning($"[DecorShopDraft] TryComputeStagePlacement zero art bounds for {houseDecorTemplateId}");
                return false;
            }

            // Offset and size are local to the collider's transform, so both are converted; abs
            // keeps the size positive under mirroring.
            Vector2 dbWorldCenter = dragBounds.transform.TransformPoint(dragBounds.offset);
            Vector2 dbWorldSize = dragBounds.transform.TransformVector(dragBounds.size);
            dbWorldSize.x = Mathf.Abs(dbWorldSize.x);
            dbWorldSize.y = Mathf.Abs(dbWorldSize.y);
            if (art.x > dbWorldSize.x || art.y > dbWorldSize.y)
            {
                SkyDebug.LogWarning($"[DecorShopDraft] TryComputeStagePlacement {houseDecorTemplateId} true-scale art {art} overflows DragBoundsColl {dbWorldSize} on at least one axis - staging at true scale anyway, not clamped");
            }

            // Pivot normalized to the sprite's rendered (texture) rect.
            Rect texRect = sprite.textureRect, rect = sprite.rect;
            // The pivot is made relative to the texture rect. Example: a 100-px rect, a texture
            // rect starting 10 px in and 80 px wide, and pivot x 50 give (50 − 10) / 80 = 0.5.
            Vector2 pivot = new Vector2((sprite.pivot.x - (texRect.min.x - rect.min.x)) / texRect.size.x, (sprite.pivot.y - (texRect.min.y - rect.min.y)) / texRect.size.y);
            template.decorSprite.UnloadSprite(sprite);

            bool pivotContained = pivot.x >= 0f && pivot.x <= 1f && pivot.y >= 0f && pivot.y <= 1f;
            bool pivotInUpperHalf = pivot.y > 0.5f;
            // Example: a pivot of (0.5, 0.2) is kept, while (0.5, 0.75) or any pivot outside [0,
            // 1] becomes (0.5, 0). A y of exactly 0.5 counts as lower half.
            Vector2 anchorPivot = pivotContained && !pivotInUpperHalf ? pivot : new Vector2(0.5f, 0f);

            Vector2 dbWorldBottom = new Vector2(dbWorldCenter.x, dbWorldCenter.y - dbWorldSize.y * 0.5f);
            Vector2 shift = new Vector2((anchorPivot.x - pivot.x) * art.x, (anchorPivot.y - pivot.y) * art.y);
            // The shift moves the pivot so the anchor point lands on the bottom centre. Example:
            // art 2 units tall, pivot y 0.75 and anchor y 0 give a shift of −1.5, so the pivot
            // sits 1.5 above the bottom and the art's base rests on the edge.
            Vector2 finalWorld = dbWorldBottom - shift;

            // Converted to room space, which is what the preview event carries.
            pos = houseView.WorldToRoomPosition(finalWorld);
            return true;
        }

        #endregion Stage Item Data
    }
}
