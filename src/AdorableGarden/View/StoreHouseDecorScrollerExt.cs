/*
 * Fills and lays out the house decor grid in the store: one list of decor not yet owned and one of
 * owned decor, each led by a header cell. InitializeData sorts the house template's decor ids into
 * the two lists, and GetCellCount, GetCellPrefab and UpdateCell must all read those lists with the
 * same index layout. In that layout data index 0 is the first header, unowned items follow, and
 * then come the owned header and owned items. Clicks on a decor cell travel up through the
 * scroller's onDecorClick callback. The alert refresh methods look cells up by data index with the
 * same layout.
 */
using System;
using echo17.EnhancedUI.EnhancedGrid;
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Miraren.AdorableGarden.View
{
    public static class StoreHouseDecorScrollerExt
    {
        public static void PreInitialize(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller, string houseTemplateId)
        {
            // Resets the grid to visible and hides the empty-state panel before data is loaded, so
            // a previous empty state does not linger.
            scroller.scrollerCanvasGroup.alpha = 1f;
            scroller.noDecorPanel.SetActive(false);
        }

        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller, bool isDelayLoad, bool isKeepPosition)
        {
            // When neither list has an entry, the grid is made fully transparent and the "no
            // decor" panel is shown in its place.
            bool isAnyDecorFound = scroller.DecorIds.Count > 0 || scroller.OwnedDecorIds.Count > 0;
            scroller.scrollerCanvasGroup.alpha = isAnyDecorFound ? 1 : 0;
            scroller.noDecorPanel.SetActive(!isAnyDecorFound);
        }

        public static void InitializeData(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller)
        {
            // Initialize decor IDs
            scroller.DecorIds.Clear();
            scroller.OwnedDecorIds.Clear();

            var houseTemplate = HouseTemplate.GetById(scroller.HouseTemplateId);
            if (houseTemplate == null)
            {
                return;
            }

            var catalogHouseTemplate = houseTemplate as CatalogBaseHouseTemplate;
            // Old festival items are hidden only for catalog house templates, and only while the
            // config check returns true.
            bool isOldFestivalDecorHidden = catalogHouseTemplate != null && ConfigUtilExt.IsOctober2026_DecorSeries();

            foreach (var keyValue in houseTemplate.decorCount)
            {
                var decorTemplate = HouseDecorTemplate.GetById(keyValue.key);

                if (isOldFestivalDecorHidden && catalogHouseTemplate.IsOldFestivalItem(keyValue.key))
                {
                    continue;
                }

                // A scroller type of None accepts decor of every type; otherwise only decor of the
                // scroller's own type is listed.
                if (scroller.DecorType == HouseDecorType.None || decorTemplate.decorType == scroller.DecorType)
                {
                    // Owned decor never goes into the unowned list. For wall or floor scrollers,
                    // owned entries are dropped entirely rather than moved to the owned list.
                    if (game.houseManager.GetHouseDecorOwnedCount(keyValue.key) > 0)
                    {
                        if (!HouseViewUtil.IsWallOrFloor(scroller.DecorType))
                        {
                            scroller.OwnedDecorIds.Add(keyValue.key);
                        }
                        continue;
                    }

                    scroller.DecorIds.Add(keyValue.key);
                }
            }
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller)
        {
            // Rebuilds the scroller from scratch, reusing its stored house template id and decor
            // type.
            scroller.Initialize(game, gameView, scroller.HouseTemplateId, scroller.DecorType, false, true);
        }

        public static void RefreshAlerts(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller)
        {
            // Only cells currently on screen are refreshed; off-screen cells pick up their alert
            // state when they are next updated.
            foreach (var cell in scroller.GetActiveCells())
            {
                var decorCell = cell as StoreHouseDecorCell;
                if (decorCell != null)
                {
                    StoreHouseDecorCellExt.UpdateAlert(game, gameView, decorCell);
                }
            }
        }

        public static void RefreshAlert(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller, string decorTemplateId)
        {
            // Maps the decor id to its grid position using the header-aware layout, then updates
            // that cell only if it is active.
            int dataIndex = GetDecorCellDataIndex(scroller, decorTemplateId);
            var decorCell = scroller.GetActiveCellByDataIndex(dataIndex) as StoreHouseDecorCell;
            if (decorCell != null)
            {
                StoreHouseDecorCellExt.UpdateAlert(game, gameView, decorCell);
            }
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller)
        {
        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller, int dataIndex)
        {
            int itemCountInUnowned = scroller.DecorIds.Count;
            // When there are unowned items, the owned header sits after the first header and those
            // items. For example, with 3 unowned items the owned header is at index 4. With no
            // unowned items it is at 0.
            int indexOfheaderBeforeOwned = itemCountInUnowned > 0 ? itemCountInUnowned + 1 : 0;

            if (dataIndex == 0)
            {
                return scroller.headerPrefab;
            }
            if (dataIndex <= itemCountInUnowned)
            {
                return scroller.decorCellWithCostPrefab;
            }
            // Reached only for indices past the unowned items. When the unowned list is empty,
            // index 0 has already returned the same header prefab above.
            if (dataIndex - indexOfheaderBeforeOwned == 0)
            {
                return scroller.headerPrefab;
            }
            return scroller.decorCellWithCostPrefab;
        }

        /// <summary>
        /// Each non-empty list adds one header cell. For example, 3 unowned and 2 owned give 3 + 1
        /// + 2 + 1 = 7 cells, while 0 unowned and 2 owned give 3.
        /// </summary>
        public static int GetCellCount(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller, EnhancedGrid grid)
        {
            int itemCountInUnowned = scroller.DecorIds.Count;
            int itemCountInOwned = scroller.OwnedDecorIds.Count;

            // +1 for owned item header, +1 for unowned item header
            int cellCount = itemCountInUnowned;

            if (itemCountInUnowned > 0)
            {
                ++cellCount;
            }

            cellCount += itemCountInOwned;

            if (itemCountInOwned > 0)
            {
                ++cellCount;
            }

            return cellCount;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, StoreHouseDecorScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            string headerText = null;
            string decorId = null;

            int itemCountInUnowned = scroller.DecorIds.Count;
            int indexOfheaderBeforeOwned = itemCountInUnowned > 0 ? itemCountInUnowned + 1 : 0;
            // With no unowned items, index 0 first gets the "not owned" text here. The
            // owned-section check below then overwrites it with the "owned" text, because the
            // owned header is at 0 in that case.
            if (dataIndex == 0)
            {
                headerText = ScriptLocalization.Common.NotOwned;
            }
            else if (dataIndex <= itemCountInUnowned)
            {
                decorId = scroller.DecorIds[dataIndex - 1];
            }

            // Recalculate private indices within owned section
            int indexInOwned = dataIndex - indexOfheaderBeforeOwned;
            if (indexInOwned >= 0)
            {
                if (indexInOwned == 0)
                {
                    headerText = ScriptLocalization.Common.Owned;
                }
                else
                {
                    decorId = scroller.OwnedDecorIds[indexInOwned - 1];
                }
            }

            if (!string.IsNullOrEmpty(headerText))
            {
                // Header cells carry a UIText component that displays the section title.
                var uiText = (cell as EnhancedGridCell).GetComponent<UIText>();
                uiText.text.SetText(headerText);
            }
            else if (!string.IsNullOrEmpty(decorId))
            {
                var decorCell = cell as StoreHouseDecorCell;
                decorCell.Initialize(game, gameView, scroller.HouseTemplateId, decorId);
                // The handler is cleared before being added, so a reused cell does not fire clicks
                // for the decor it showed earlier.
                decorCell.onClick = null;
                decorCell.onClick += decorId => OnCellClick(scroller, decorId);
            }
        }

        /// <summary>
        /// Returns the grid data index for a decor id, or -1 when the id is in neither list. It
        /// uses the same layout as GetCellPrefab and UpdateCell.
        /// </summary>
        private static int GetDecorCellDataIndex(StoreHouseDecorScroller scroller, string decorTemplateId)
        {
            int dataIndex = -1;

            // Check unowned decors
            if (scroller.DecorIds != null)
            {
                for (int i = 0; i < scroller.DecorIds.Count; ++i)
                {
                    if (scroller.DecorIds[i] == decorTemplateId)
                    {
                        dataIndex = i + 1; // +1 for header
                        break;
                    }
                }
            }

            // Check owned decors
            if (dataIndex < 0 && scroller.OwnedDecorIds != null)
            {
                int itemCountInUnowned = scroller.DecorIds?.Count ?? 0;
                int indexOfheaderBeforeOwned = itemCountInUnowned > 0 ? itemCountInUnowned + 1 : 0;

                for (int i = 0; i < scroller.OwnedDecorIds.Count; ++i)
                {
                    if (scroller.OwnedDecorIds[i] == decorTemplateId)
                    {
                        // For example, with 3 unowned items the owned header is at 4, so the first
                        // owned id (i = 0) is at index 5.
                        dataIndex = indexOfheaderBeforeOwned + i + 1; // +1 for header
                        break;
                    }
                }
            }

            return dataIndex;
        }

        private static void OnCellClick(StoreHouseDecorScroller scroller, string decorId)
        {
            SkyDebug.Log($"[StoreHouseDecorScroller].OnCellClick [{decorId}]");

            // Forwards the clicked decor id to whoever subscribed to the scroller; nothing happens
            // if there is no subscriber.
            scroller.onDecorClick?.Invoke(decorId);
        }
    }
}
