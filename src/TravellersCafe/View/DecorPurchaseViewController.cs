/*
 * Drives the decor purchase overlay for one decor slot. It builds the list of decor template ids
 * the player may see, feeds them to an EnhancedScroller as lines of several cells, and keeps the
 * selection, details panel and Use/Buy buttons in step. OnInitialize must run first: it stores the
 * slot and its template data on the view and fills DecorTemplateIds, which every later call reads.
 * Selection changes go through OnDecorSelected, which refreshes the details, then the scroller
 * highlight, then the buttons. Use and a successful Buy change the room's decor, raise
 * onDecorUpdated with the slot and decor ids, then close the view.
 */
using System.Collections.Generic;
using Miraren.Loot;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.AI;
using Miraren.UI;
using Miraren.UI.MetaUI;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe;
using UnityEngine;

namespace Miraren.TravellersCafe.View {
    public static class DecorPurchaseViewController {
        public static void OnInitialize(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, DecorSlot decorSlot, string selectedDecorId) {
            // A null slot or an unknown slot template returns before anything is stored, leaving
            // the view as it was.
            var decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlot?.templateId);
            if (decorSlotData == null) {
                return;
            }
            purchaseView.DecorSlotData = decorSlotData;
            purchaseView.DecorSlot = decorSlot;

            // The id list must exist before selection, because OnDecorSelected looks up the
            // selected decor's line in DecorTemplateIds.
            InitializeScroller(game, purchaseView);
            // The previous SelectedDecorData is compared with selectedDecorId, so reinitializing
            // with the same decor skips the details and button refresh.
            OnDecorSelected(game, gameView, purchaseView, decorSlot.templateId, selectedDecorId);
        }

        public static string GetSelectedDecorId(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView) {
            return purchaseView.SelectedDecorData?.templateId;
        }

        /// <summary>
        /// Jumps the scroller to the decor's line with no tween and returns its cell. Returns null
        /// when the id is not in the list or the line is not an active DecorPurchaseLineCellView.
        /// </summary>
        public static DecorPurchaseCellView ScrollTo(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, string decorId) {
            GetLineIndexByDecorTemplateId(purchaseView, decorId, out var lineIndex, out var cellIndex);
            if (lineIndex < 0) return null;
            purchaseView.scroller.MakeVisible(lineIndex, EnhancedScroller.TweenType.immediate, 0, null);
            return (purchaseView.scroller.GetActiveCellView(lineIndex) as DecorPurchaseLineCellView)?.GetCellView(cellIndex);
        }

        public static void SelectDecor(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, string decorId) {
            // Selection from outside the list takes the same path as a cell click.
            OnDecorSelected(game, gameView, purchaseView, purchaseView.DecorSlot?.templateId, decorId);
        }


        /// <summary>
        /// Refreshes the view only when the new id resolves to a decor and differs from the
        /// previous selection.
        /// </summary>
        public static void OnDecorSelected(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, string decorSlotId, string selectedDecorId) {
            var oldDecorData = purchaseView.SelectedDecorData;
            // The new value is stored before the check. An unknown id therefore leaves
            // SelectedDecorData null, without clearing the old highlight or buttons.
            purchaseView.SelectedDecorData = DecorData.GetDecorById(selectedDecorId);
            if (purchaseView.SelectedDecorData == null || oldDecorData?.templateId == purchaseView.SelectedDecorData.templateId) {
                return;
            }

            // The order matters: UpdateScroller needs oldDecorData, captured above, to clear the
            // previous highlight before marking the new one.
            UpdateDecorDetails(game, gameView, purchaseView, purchaseView.SelectedDecorData);
            UpdateScroller(purchaseView, oldDecorData, purchaseView.SelectedDecorData);
            UpdateButtonStates(game, gameView, purchaseView, purchaseView.DecorSlot, purchaseView.SelectedDecorData);
        }

        public static void OnUseButtonClick(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView) {
            if (purchaseView.DecorSlot != null && purchaseView.SelectedDecorData != null) {
                // The decor change goes through the room that owns the slot. If no room is found,
                // the change is skipped but onDecorUpdated still fires.
                game.GetRoomByDecorSlot(purchaseView.DecorSlot.templateId)?.UpdateDecor(purchaseView.DecorSlot.templateId, purchaseView.SelectedDecorData.templateId);

                purchaseView.onDecorUpdated?.Invoke(purchaseView.DecorSlot.templateId, purchaseView.SelectedDecorData.templateId);
            }
            // The view closes even when no slot or selection is set.
            purchaseView.Close();
        }

        /// <summary>
        /// A purchase passes three gates in order: requirements, then costs, then the unlock.
        /// Failing either check returns before anything is unlocked, and the view stays open.
        /// </summary>
        public static void OnBuyButtonClick(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView) {
            if (purchaseView.DecorSlot != null && purchaseView.SelectedDecorData != null) {
                if (purchaseView.SelectedDecorData.requirements != null) {
                    foreach (var requirement in purchaseView.SelectedDecorData.requirements) {
                        if (game.IsUnlockRequirementMet(requirement) == false) {
                            // For the first unmet requirement, a battle pass requirement also
                            // opens the battle pass screen if the battle pass is unlocked. Any
                            // unmet requirement shows its short text as floating text and stops
                            // the purchase.
                            if (requirement.specType == SpecType.BattlePassLevel || requirement.specType == SpecType.BattlePassPass) {
                                if (game.IsBattlePassUnlocked()) {
                                    gameView.OnViewEventBattlePassOpenRequested(EventDataPool.instance.GetViewEventBattlePassOpenRequestedData());
                                }
                            }
                            UIUtil.AddFloatingText(requirement.GetUnlockRequirementShortString());
                            return;
                        }
                    }
                }

                // A null cost array counts as affordable. Only the first unaffordable cost opens
                // the store for that resource.
                var hasEnoughResource = true;
                var costs = purchaseView.SelectedDecorData.GetCosts(game);
                if (costs != null) {
                    foreach (var cost in costs) {
                        if (game.IsHaveEnough(cost) == false) {
                            hasEnoughResource = false;
                            StoreOverlay.OpenStoreByChestWhenNotEnough(game, gameView, cost);
                            break; // No need to check other costs if one is already not enough
                        }
                    }
                }

                if (hasEnoughResource) {
                    // As with Use, a missing room skips the unlock, but the callback and close
                    // still run.
                    game.GetRoomByDecorSlot(purchaseView.DecorSlot.templateId)?.UnlockDecor(purchaseView.DecorSlot.templateId, purchaseView.SelectedDecorData.templateId, true, true);
                    purchaseView.onDecorUpdated?.Invoke(purchaseView.DecorSlot.templateId, purchaseView.SelectedDecorData.templateId);
                    purchaseView.Close(); // Close the overlay after purchase
                }
            }
        }

        /// <summary>
        /// Returns the number of lines, not decors: ids are rounded up into lines of GetViewCount
        /// cells. For example, 7 ids with 3 cells per line gives ceil(7/3) = 3 lines; no ids gives
        /// 0.
        /// </summary>
        public static int GetNumberOfCells(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, EnhancedScroller scroller) {
            return Mathf.CeilToInt((float)(purchaseView.DecorTemplateIds?.Count ?? 0) / (float)purchaseView.linePrefab.GetViewCount());
        }

        public static EnhancedScrollerCellView GetCellView(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, EnhancedScroller scroller, int dataIndex, int cellIndex) {
            var cellLineView = scroller.GetCellView(purchaseView.linePrefab) as DecorPurchaseLineCellView; // Cast to LineCellView

            var viewCount = purchaseView.linePrefab.GetViewCount();
            for (var i = 0; i < viewCount; i++) {
                var index = dataIndex * viewCount + i;
                if (index >= purchaseView.DecorTemplateIds.Count) break;

                var templateId = purchaseView.DecorTemplateIds[index];

                // The selected flag lets a line that scrolls back into view draw the current
                // highlight, since UpdateScroller only touches lines that are active at selection
                // time.
                cellLineView.Initialize(game, gameView, purchaseView.DecorSlot, templateId, i, 
                                        purchaseView.cellViewPool,
                                        purchaseView.SelectedDecorData?.templateId == templateId);
            }

            // The scroller reuses line views, so removing the handler before adding it keeps one
            // subscription per line. Without this, each reuse would add another handler and one
            // click would select repeatedly.
            DecorPurchaseView.DecorUpdatedDelegate onDecorSelectedDelegate = purchaseView.OnDecorSelected; // Store delegate to allow removal
            cellLineView.onDecorSelected -= onDecorSelectedDelegate; // Remove old if exists
            cellLineView.onDecorSelected += onDecorSelectedDelegate;

            return cellLineView;
        }

        public static bool IsLoaded(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView) {
            // The view counts as loaded once OnInitialize has found the slot data and
            // InitializeScroller has built the id list.
            return purchaseView.DecorSlotData != null && purchaseView.DecorTemplateIds != null;
        }

        /// <summary>
        /// Rebuilds DecorTemplateIds from the slot's player templates in index order, keeping only
        /// those DecorViewUtil.IsShowDecorInList allows, then reloads the scroller.
        /// </summary>
        private static void InitializeScroller(global::Miraren.TravellersCafe.Core.CoreGame game, DecorPurchaseView purchaseView) {
            var decorTemplateIds = new List<string>();
            var numDecorTemplates = purchaseView.DecorSlotData.GetNumDecorTemplatesForPlayer();
            for (var i = 0; i < numDecorTemplates; i++) {
                var decorTemplateId = purchaseView.DecorSlotData.GetDecorTemplateIdForPlayerByIndex(i);
                if (DecorViewUtil.IsShowDecorInList(game, decorTemplateId)) {
                    decorTemplateIds.Add(decorTemplateId);
                }
            }
            purchaseView.DecorTemplateIds = decorTemplateIds;

            // The view is assigned as scroller delegate only when none is set, so repeated
            // rebuilds keep an existing delegate.
            if (purchaseView.scroller.Delegate == null) {
                purchaseView.scroller.Delegate = purchaseView;
            }
            // Reloading after the list is replaced makes the line count and cell contents come
            // from the new ids.
            purchaseView.scroller.ReloadData(true);
        }

        public static void OnModelEventDecorUnlocked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, ModelEventDecorUnlockedData eventData) {
            var decorData = DecorData.GetDecorById(eventData.unlockedDecorId);
            // Unlocking a decor whose isPurchaseList is false rebuilds the list, so the visibility
            // filter runs again. Unlocks of purchase-list decor leave the list as it is.
            if (!decorData.isPurchaseList) {
                InitializeScroller(game, purchaseView);
            }
        }

        private static void UpdateDecorDetails(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, DecorData decorData) {
            // Every template id takes the default branch, which reinitializes the details panel
            // for the selected decor.
            switch (decorData.templateId) {
                default:
                    purchaseView.decorInfo.Initialize(game, gameView, decorData.templateId);
                    break;
            }
        }

        /// <summary>
        /// Clears the highlight on the old decor's line, then scrolls to the new decor with the
        /// scroller's snap tween and highlights it. Either step is skipped when its id is not in
        /// the list or its line is not active.
        /// </summary>
        private static void UpdateScroller(DecorPurchaseView purchaseView, DecorData oldDecorData, DecorData selectedDecorData) {
            GetLineIndexByDecorTemplateId(purchaseView, oldDecorData?.templateId, out var oldLineIndex, out var oldCellIndex);
            if (oldLineIndex >= 0) {
                if (purchaseView.scroller.GetActiveCellView(oldLineIndex) is DecorPurchaseLineCellView oldLineCell) { // Cast to LineCellView
                    oldLineCell.OnDecorSelectionChanged(oldCellIndex, false);
                }
            }

            GetLineIndexByDecorTemplateId(purchaseView, selectedDecorData?.templateId, out var newLineIndex, out var newCellIndex);
            if (newLineIndex >= 0) {
                purchaseView.scroller.MakeVisible(newLineIndex, purchaseView.scroller.snapTweenType, purchaseView.scroller.snapTweenTime, null);
                if (purchaseView.scroller.GetActiveCellView(newLineIndex) is DecorPurchaseLineCellView newLineCell) { // Cast to LineCellView
                    newLineCell.OnDecorSelectionChanged(newCellIndex, true);
                }
            }
        }

        private static void UpdateButtonStates(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, DecorPurchaseView purchaseView, DecorSlot decorSlot, DecorData selectedDecorData) {
            if (decorSlot == null || selectedDecorData == null) return;

            // Button state follows the slot: the decor in use shows the in-use marker, an unlocked
            // decor shows Use, and anything else shows Buy with its costs.
            if (decorSlot.curDecorId == selectedDecorData.templateId) { // In use
                purchaseView.useButton?.gameObject.SetActive(false);
                if (purchaseView.inUseButton != null) purchaseView.inUseButton.SetActive(true);
                purchaseView.buyButton?.gameObject.SetActive(false);
            } else if (decorSlot.IsUnlocked(selectedDecorData.templateId)) { // Purchased but not in use
                purchaseView.useButton?.gameObject.SetActive(true);
                if (purchaseView.inUseButton != null) purchaseView.inUseButton.SetActive(false);
                purchaseView.buyButton?.gameObject.SetActive(false);
            } else { // Not purchased
                purchaseView.useButton?.gameObject.SetActive(false);
                if (purchaseView.inUseButton != null) purchaseView.inUseButton.SetActive(false);
                purchaseView.buyButton?.gameObject.SetActive(true);

                var costs = selectedDecorData.GetCosts(game);
                // Costs are redrawn only in the Buy state; in the other two states the cost pool
                // is left as it was.
                if (purchaseView.uiCostPool != null && costs != null) {
                    var showCostPanel = false;
                    // Asks the pool for one UIResource per cost. Costs and the returned entries
                    // are paired by position through index.
                    var costUIResources = (((GameObjectPool)purchaseView.uiCostPool).GetAndReleaseRemaining<UIResource>(costs.Length));
                    var index = 0;
                    foreach (var costUIResource in costUIResources) {
                        // Each cost is rounded to a whole number. The pool object is shown if any
                        // rounded cost is above zero, so an all-zero cost list hides it.
                        var costValueCount = costs[index].dropCount.RoundToLong();
                        var costInfoCount = costUIResource.info.Find<Miraren.UI.MetaUI.UIResourceInfoCount>();
                        if (costInfoCount != null) {
                            var isShard = costs[index].specType.IsShard();
                            // showOwnedCount is turned on for shard costs and off for every other
                            // cost.
                            costInfoCount.showOwnedCount = isShard;
                        }

                        costUIResource.Initialize(game, gameView, costs[index]);
                        if (showCostPanel == false && costValueCount > 0) { // Show if any cost is > 0, not just the first one
                            showCostPanel = true;
                        }
                        index++;
                    }
                     ((GameObjectPool)purchaseView.uiCostPool).gameObject.SetActive(showCostPanel);
                }
            }
        }

        private static void GetLineIndexByDecorTemplateId(DecorPurchaseView purchaseView, string decorTemplateId, out int lineIndex, out int cellIndex) {
            lineIndex = -1;
            cellIndex = -1;
            if (string.IsNullOrEmpty(decorTemplateId) || purchaseView.DecorTemplateIds == null ) {
                return;
            }

            var globalCellIndex = -1;
            var templateIds = purchaseView.DecorTemplateIds;
            for (var i = 0; i < templateIds.Count; i++) {
                if (templateIds[i] == decorTemplateId) {
                    globalCellIndex = i;
                    break;
                }
            }

            if (globalCellIndex >= 0) {
                var viewCount = purchaseView.linePrefab.GetViewCount();
                lineIndex = Mathf.FloorToInt((float)globalCellIndex / (float)viewCount);
                cellIndex = globalCellIndex % viewCount;
            }
        }
    }
}
