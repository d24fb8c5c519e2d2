/*
 * Static helpers that drive a UIHouseDecorScroller's grid. InitializeData fills the scroller's id
 * lists according to its HouseCategory and DecorType. GetCellCount, GetCellPrefab and
 * UpdateChildCell then read those same lists to lay out rows, including header rows for the
 * sectioned NUB layout and for the HouseTheme daily shop. DecorShopRowIds and DecorShopHeaderTerms
 * run in parallel, one entry per grid row, with a null marking a header row or a decor row
 * respectively. Storage cells that come into view are collected in SeenDecorIds, which OnHide
 * writes to the game and clears. Alert refresh and scroll-to lookups map a decor id back to a grid
 * data index using the same row arithmetic.
 */
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Localize;
using Miraren.SkyStore;
using Miraren.UI;
using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorScrollerExt
    {
        /// <summary>
        /// For every category but NUB, makes the scroller visible and hides the empty-state panel
        /// before any data is known. NUB is left untouched here, and OnInitialize shows it later.
        /// The test reads the scroller's current HouseCategory, not the houseCategory argument.
        /// </summary>
        public static void PreInitialize(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller,
            HouseCategory houseCategory)
        {
            if (scroller.HouseCategory != HouseCategory.NUB)
            {
                scroller.scrollerCanvasGroup.alpha = 1.0f;
                scroller.noDecorPanel.SetActive(false);
            }
        }

        /// <summary>
        /// The sectioned NUB layout is always shown, even with both sections empty. Other
        /// categories fade the scroller to alpha 0 and show the no-decor panel when DecorIds is
        /// empty. BonusDecorIds is not counted here, and for HouseTheme DecorIds holds only offer
        /// ids, so header rows do not count either.
        /// </summary>
        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller,
            bool isDelayLoad)
        {
            if (IsSectionedLayout(scroller))
            {
                scroller.scrollerCanvasGroup.alpha = 1.0f;
                scroller.noDecorPanel.SetActive(false);
                return;
            }

            bool hasDecor = scroller.DecorIds.Count > 0;
            scroller.scrollerCanvasGroup.alpha = hasDecor ? 1.0f : 0.0f;
            scroller.noDecorPanel.SetActive(!hasDecor);
        }

        /// <summary>
        /// NUB is laid out as a bonus section followed by an essential section, each led by a
        /// header row. The index arithmetic in GetDecorCellDataIndex, GetCellPrefab, GetCellCount
        /// and UpdateChildCell all depends on this test.
        /// </summary>
        static bool IsSectionedLayout(UIHouseDecorScroller scroller)
        {
            return scroller.HouseCategory == HouseCategory.NUB;
        }

        public static void InitializeData(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller)
        {
            // All five lists are cleared first, so a repeated call through Refresh rebuilds them
            // from scratch instead of appending.
            scroller.DecorIds.Clear();
            scroller.DecorShopRowIds.Clear();
            scroller.DecorShopHeaderTerms.Clear();
            scroller.BonusDecorIds.Clear();
            scroller.SeenDecorIds.Clear();

            var houseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, scroller.HouseCategory);

            // Storage lists decor the player owns more copies of than are in use. For example, 3
            // owned and 3 used is skipped, while 3 owned and 2 used is listed.
            if (scroller.HouseCategory == HouseCategory.Storage)
            {
                foreach (var decorType in Util.EnumUtil.GetValues<HouseDecorType>())
                {
                    if (scroller.DecorType == HouseDecorType.NUB || decorType == scroller.DecorType)
                    {
                        var houseDecorData = game.houseManager.GetHouseDecorOwnedByType(decorType);
                        if (houseDecorData != null)
                        {
                            foreach (var kv in houseDecorData)
                            {
                                var ownedCount = kv.Value;
                                var usedCount = game.houseManager.GetHouseDecorUsedCount(kv.Key);
                                if (ownedCount > usedCount)
                                {
                                    scroller.DecorIds.Add(kv.Key);
                                }
                            }
                        }

                        // With a specific DecorType filter, only one enum value can match, so the
                        // method returns after that type. With NUB, every type is scanned.
                        if (scroller.DecorType != HouseDecorType.NUB)
                            return;
                    }
                }
            }
            else if (scroller.HouseCategory == HouseCategory.Furniture)
            {
                // With no house of this type, the lists stay empty and OnInitialize shows the
                // no-decor panel.
                var house = game.houseManager.GetHouse(houseType);
                if (house == null)
                    return;
                var houseTemplate = HouseTemplate.GetById(house.houseTemplateId);

                // sort pet must have decor on top for highlight
                List<string> petMustHaveDecorIds = new List<string>();
                List<string> fruitResourceIds = new List<string>();
                List<string> festivalResourceIds = new List<string>();

                //---for each house decor type needed
                foreach (var decorKV in houseTemplate.decorCount)
                {
                    //---check if player does not have enough of current decor
                    if (house.CountHouseDecor(decorKV.key) < decorKV.value)
                    {
                        // Reached only for decor the house still has fewer of than the template
                        // requires.
                        var houseDecorTemplate = HouseDecorTemplate.GetById(decorKV.key);

                        if (scroller.DecorType == HouseDecorType.NUB ||
                            houseDecorTemplate.decorType == scroller.DecorType)
                        {
                            var lootChest = houseDecorTemplate.GetCost(game.houseManager);

                            // Missing decor is grouped by cost kind. Costs that are neither pet
                            // must-have items, fruit resources nor festival resources are not
                            // listed at all in Furniture.
                            if (lootChest.specType == SpecType.PetMustHaveItem)
                            {
                                petMustHaveDecorIds.Add(decorKV.key);
                            }
                            else if (lootChest.specType == SpecType.FruitResource)
                            {
                                fruitResourceIds.Add(decorKV.key);
                            }
                            else if (lootChest.specType.IsFestivalResource())
                            {
                                festivalResourceIds.Add(decorKV.key);
                            }
                        }
                    }
                }

                // Appending the groups in this order puts pet must-have decor first, then
                // fruit-cost decor, then festival-cost decor. Within each group, the template's
                // decorCount order is kept.
                foreach (var id in petMustHaveDecorIds)
                {
                    scroller.DecorIds.Add(id);
                }

                foreach (var id in fruitResourceIds)
                {
                    scroller.DecorIds.Add(id);
                }

                foreach (var id in festivalResourceIds)
                {
                    scroller.DecorIds.Add(id);
                }
            }
            else if (scroller.HouseCategory == HouseCategory.HouseTheme)
            {
                // A null offer list leaves the shop empty.
                var offerIds = game.dailyDecorShopManager.GetWindowOfferIds();
                if (offerIds != null)
                {
                    // The sorted ids are assumed to come grouped by section, because a header row
                    // is inserted each time the section term differs from the previous id's. For
                    // example, A and B in section S1 and C in S2 give rows [null, A, B, null, C]
                    // and header terms [S1, null, null, S2, null].
                    var sortedIds = DailyDecorShopController.SortOffersForDisplay(game, offerIds);
                    var sectionTerms = DailyDecorShopController.GetOfferDisplaySectionTerms(offerIds);
                    string lastSectionTerm = null;
                    foreach (var id in sortedIds)
                    {
                        var sectionTerm = sectionTerms[id];
                        if (sectionTerm != lastSectionTerm)
                        {
                            scroller.DecorShopRowIds.Add(null);
                            // Festival sections with a positive year are stored as "term|year".
                            // UpdateChildCell splits this at the '|' to format the header.
                            var festivalYear = sectionTerm.StartsWith("Festival/")
                                ? DailyDecorShopController.GetFestivalYear(id)
                                : 0;
                            scroller.DecorShopHeaderTerms.Add(festivalYear > 0
                                ? sectionTerm + "|" + festivalYear
                                : sectionTerm);
                            lastSectionTerm = sectionTerm;
                        }

                        scroller.DecorIds.Add(id);
                        scroller.DecorShopRowIds.Add(id);
                        scroller.DecorShopHeaderTerms.Add(null);
                    }
                }
            }
            else
            {
                // Every remaining category, NUB and Gift included, splits missing decor in two.
                // Decor paid with garden exp, festival resources or merge currency becomes
                // essential (DecorIds). All other costs go to BonusDecorIds.
                var house = game.houseManager.GetHouse(houseType);
                if (house != null)
                {
                    var houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
                    foreach (var kv in houseTemplate.decorCount)
                    {
                        if (house.CountHouseDecor(kv.key) < kv.value)
                        {
                            var houseDecorTemplate = HouseDecorTemplate.GetById(kv.key);
                            if (scroller.DecorType == HouseDecorType.NUB ||
                                houseDecorTemplate.decorType == scroller.DecorType)
                            {
                                var lootChest = houseDecorTemplate.GetCost(game.houseManager);
                                if (lootChest.specType == SpecType.HouseGardenExp ||
                                    lootChest.specType.IsFestivalResource() ||
                                    lootChest.specType.IsMergeCurrency())
                                {
                                    scroller.DecorIds.Add(kv.key);
                                }
                                else
                                {
                                    scroller.BonusDecorIds.Add(kv.key);
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void OnPostInitialize(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller)
        {
        }

        /// <summary>
        /// Reruns the scroller's Initialize with its own current category and decor type, which
        /// leads back through InitializeData and rebuilds every list.
        /// </summary>
        public static void Refresh(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller)
        {
            scroller.Initialize(game, gameView, scroller.HouseCategory, scroller.DecorType, false, true);
        }

        /// <summary>
        /// Only cells currently instantiated by the grid are updated. Rows filled later pass
        /// through UpdateChildCell, which sets up their cells again.
        /// </summary>
        public static void RefreshAlerts(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller)
        {
            foreach (var cell in scroller.GetActiveCells())
            {
                if (cell is UIHouseDecorCell decorCell)
                    RefreshCellAlert(game, gameView, decorCell);
            }
        }

        /// <summary>
        /// Does nothing when the id is not in the scroller's lists or its row has no active cell.
        /// </summary>
        public static void RefreshAlert(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller,
            string decorTemplateId)
        {
            var dataIndex = GetDecorCellDataIndex(scroller, decorTemplateId);
            if (dataIndex < 0)
                return;
            if (scroller.GetActiveCellByDataIndex(dataIndex) is UIHouseDecorCell cell)
                RefreshCellAlert(game, gameView, cell);
        }

        /// <summary>
        /// Shop cells re-apply their shop state instead of the standard alert update.
        /// </summary>
        static void RefreshCellAlert(HouseGame game, HouseGameView gameView, UIHouseDecorCell cell)
        {
            if (cell is UIDecorShopDecorCell shopDecorCell)
            {
                shopDecorCell.ApplyShopState();
                return;
            }

            UIHouseDecorCellExt.UpdateAlert(game, gameView, cell);
        }

        public static void OnDisplay(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller)
        {
            RefreshAlerts(game, gameView, scroller);
        }

        /// <summary>
        /// Seen flags are written to the game only when the scroller hides. The set is then cleared
        /// so the same ids are not committed twice.
        /// </summary>
        public static void OnHide(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller)
        {
            if (scroller.SeenDecorIds.Count > 0)
            {
                foreach (var decorId in scroller.SeenDecorIds)
                {
                    game.SetHouseDecorSeen(decorId, true);
                }

                scroller.SeenDecorIds.Clear();
            }
        }

        /// <summary>
        /// Only Storage tracks seen decor. Ids already pending in SeenDecorIds, or already marked
        /// seen in the game, are skipped before the viewability check.
        /// </summary>
        public static void OnGridScrolled(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller,
            Vector2 scrollPosition, Vector2 normalizedScrollPosition)
        {
            if (scroller.HouseCategory == HouseCategory.Storage)
            {
                foreach (var cell in scroller.GetActiveCells())
                {
                    var decorCell = cell as UIHouseDecorCell;
                    if (decorCell != null)
                    {
                        if (scroller.SeenDecorIds.Contains(decorCell.TemplateId))
                            continue;

                        if (game.GetHouseDecorSeen(decorCell.TemplateId))
                            continue;

                        if (scroller.enhancedGrid.GetIsDataIndexViewable(cell.DataIndex, false, false))
                        {
                            scroller.SeenDecorIds.Add(decorCell.TemplateId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Jumps only when the row is not already viewable. Returns null when the id is not found
        /// or the row's cell is not a UIHouseDecorCell.
        /// </summary>
        public static UIHouseDecorCell ScrollToAndGetDecorCell(UIHouseDecorScroller scroller, string decorTemplateId)
        {
            var dataIndex = GetDecorCellDataIndex(scroller, decorTemplateId);
            if (dataIndex < 0)
                return null;
            if (!scroller.enhancedGrid.GetIsDataIndexViewable(dataIndex, false, false))
            {
                scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(dataIndex);
            }

            return scroller.GetActiveCellByDataIndex(dataIndex) as UIHouseDecorCell;
        }

        static int GetDecorCellDataIndex(UIHouseDecorScroller scroller, string decorTemplateId)
        {
            // DecorShopRowIds holds one entry per grid row, headers included, so its index is the
            // grid data index directly. A null or empty id returns -1 instead of matching a
            // header's null.
            if (scroller.HouseCategory == HouseCategory.HouseTheme)
            {
                return string.IsNullOrEmpty(decorTemplateId)
                    ? -1
                    : scroller.DecorShopRowIds.IndexOf(decorTemplateId);
            }

            // Row 0 is the Bonus header, so the bonus entry at position i sits at row i + 1.
            if (IsSectionedLayout(scroller))
            {
                var bonusIndex = -1;
                if (scroller.BonusDecorIds != null)
                {
                    for (var i = 0; i < scroller.BonusDecorIds.Count; i++)
                    {
                        if (scroller.BonusDecorIds[i] == decorTemplateId)
                        {
                            bonusIndex = i + 1;
                            break;
                        }
                    }
                }

                if (bonusIndex < 0 && scroller.DecorIds != null)
                {
                    var decorOffset = 0;
                    // The essential rows follow the bonus rows and the Essential header. For
                    // example, with 2 bonus ids the offset is 3, and the first essential id lands
                    // at row 4: rows 0 Bonus header, 1–2 bonus, 3 Essential header, 4 onward
                    // essential.
                    if (scroller.BonusDecorIds != null && scroller.BonusDecorIds.Count > 0)
                        decorOffset = scroller.BonusDecorIds.Count + 1;
                    for (var i = 0; i < scroller.DecorIds.Count; i++)
                    {
                        if (scroller.DecorIds[i] == decorTemplateId)
                        {
                            bonusIndex = decorOffset + i + 1;
                            break;
                        }
                    }
                }

                return bonusIndex;
            }

            // Flat layouts map the list position straight to the row. An id that is not listed
            // gives -1.
            return scroller.DecorIds != null ? scroller.DecorIds.IndexOf(decorTemplateId) : -1;
        }

        public static EnhancedGridCell GetCellPrefab(HouseGame game, HouseGameView gameView,
            UIHouseDecorScroller scroller, int dataIndex)
        {
            // A null row id marks a section header.
            if (scroller.HouseCategory == HouseCategory.HouseTheme)
            {
                return scroller.DecorShopRowIds[dataIndex] != null
                    ? scroller.decorCellWithCostPrefab
                    : scroller.headerPrefab;
            }

            switch (scroller.HouseCategory)
            {
                case HouseCategory.NUB:
                {
                    var bonusCount = scroller.BonusDecorIds.Count;
                    var bonusSectionCount = bonusCount > 0 ? bonusCount + 1 : 0;
                    // With bonus decor present, row 0 is the Bonus header and rows 1 through
                    // bonusCount are bonus cells.
                    if (bonusSectionCount > 0)
                    {
                        if (dataIndex == 0)
                        {
                            return scroller.headerPrefab;
                        }
                        else if (dataIndex <= bonusCount)
                        {
                            return scroller.decorCellWithCostPrefab;
                        }
                    }

                    // Without a bonus section, bonusSectionCount is 0, so row 0 becomes the
                    // Essential header. With 2 bonus ids, row 3 gives essentialIndex 0 and so the
                    // header.
                    var essentialIndex = dataIndex - bonusSectionCount;
                    if (essentialIndex == 0)
                    {
                        return scroller.headerPrefab;
                    }
                    else
                    {
                        return scroller.decorCellWithCostPrefab;
                    }
                }
                // Furniture and Gift have no header or extra rows. Every row is a decor cell with
                // its cost.
                case HouseCategory.Furniture:
                case HouseCategory.Gift:
                {
                    return scroller.decorCellWithCostPrefab;
                }
                default:
                {
                    // The default layout appends one row past DecorIds, which uses the get-more
                    // prefab.
                    return (dataIndex < scroller.DecorIds.Count)
                        ? scroller.decorCellPrefab
                        : scroller.getMorePrefab;
                }
            }
        }

        /// <summary>
        /// The count must match the row layout assumed by GetCellPrefab and UpdateChildCell.
        /// </summary>
        public static int GetCellCount(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller,
            EnhancedGrid grid)
        {
            if (scroller.HouseCategory == HouseCategory.HouseTheme)
                return scroller.DecorShopRowIds.Count;

            switch (scroller.HouseCategory)
            {
                case HouseCategory.NUB:
                {
                    // bonus resources, essential resources
                    int count = 0;
                    // Each non-empty NUB section adds one header row. For example, 3 essential and
                    // 2 bonus ids give 4 + 3 = 7 rows, and empty sections add nothing.
                    if (scroller.DecorIds.Count > 0)
                        count = scroller.DecorIds.Count + 1;
                    if (scroller.BonusDecorIds.Count > 0)
                        count += scroller.BonusDecorIds.Count + 1;
                    return count;
                }
                case HouseCategory.Furniture:
                case HouseCategory.Gift:
                {
                    return scroller.DecorIds.Count;
                }
                default:
                {
                    // One extra row for the get-more cell, so even an empty list yields a single
                    // row.
                    return scroller.DecorIds.Count + 1;
                }
            }
        }

        /// <summary>
        /// Resolves the row to either header text or a decor id, then configures the cell from
        /// whichever was found. Rows with neither are treated as get-more rows.
        /// </summary>
        public static void UpdateChildCell(HouseGame game, HouseGameView gameView, UIHouseDecorScroller scroller,
            EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout,
            GroupLayout groupLayout)
        {
            string text = null;
            string decorId = null;
            var isSectionedLayout = IsSectionedLayout(scroller);

            if (scroller.HouseCategory == HouseCategory.HouseTheme)
            {
                decorId = scroller.DecorShopRowIds[dataIndex];
                var headerTerm = scroller.DecorShopHeaderTerms[dataIndex];
                if (headerTerm != null)
                {
                    // A header without '|' is localized as is. "term|year" is formatted through
                    // the FestivalYear term, with the localized section name and the year as
                    // parameters.
                    var separatorIndex = headerTerm.IndexOf('|');
                    text = separatorIndex < 0
                        ? (string)new StringParamLoc(headerTerm)
                        : (string)new StringParamLoc("DailyDecorShop/Section/FestivalYear",
                            new StringParamLoc(headerTerm.Substring(0, separatorIndex)),
                            headerTerm.Substring(separatorIndex + 1));
                }
            }
            else if (isSectionedLayout)
            {
                var bonusCount = scroller.BonusDecorIds.Count;
                var bonusSectionCount = bonusCount > 0 ? bonusCount + 1 : 0;

                // Bonus rows are handled first. For rows inside the bonus section, essentialIndex
                // below comes out negative, so the essential block is skipped.
                if (bonusSectionCount > 0)
                {
                    if (dataIndex == 0)
                    {
                        text = ScriptLocalization.Word.Bonus;
                    }
                    else if (dataIndex <= bonusCount)
                    {
                        decorId = scroller.BonusDecorIds[dataIndex - 1];
                    }
                }

                // For example, with 2 bonus ids, row 3 gives essentialIndex 0, the Essential
                // header, and row 4 gives DecorIds[0].
                var essentialIndex = dataIndex - bonusSectionCount;
                if (essentialIndex >= 0)
                {
                    if (essentialIndex == 0)
                    {
                        text = ScriptLocalization.Word.Essential;
                    }
                    else
                    {
                        decorId = scroller.DecorIds[essentialIndex - 1];
                    }
                }
            }
            else if (dataIndex < scroller.DecorIds.Count)
            {
                decorId = scroller.DecorIds[dataIndex];
            }
            else
            {
                // Rows past DecorIds in the flat layouts fall through to the get-more branch.
                decorId = null;
            }

            // Header text takes precedence. Header rows are expected to carry a UIText component.
            if (!string.IsNullOrEmpty(text))
            {
                (cell as EnhancedGridCell).GetComponent<Miraren.UI.UIText>().text.SetText(text);
            }
            else if (!string.IsNullOrEmpty(decorId))
            {
                // The pooled alert and animated anchors are filled before Initialize, which runs
                // on the now-populated cell.
                UIHouseDecorCell decorCell = cell as UIHouseDecorCell;
                var objectPoolSubView = gameView.GetSubView<ObjectPoolSubView>();
                objectPoolSubView.AddUIFromPool<Transform>(decorCell.anchorAlert);
                objectPoolSubView.SetOrCreateUIAnchorPool(decorCell.anchorAnimated);
                decorCell.Initialize(game, gameView, scroller.HouseCategory, decorId);
                (decorCell as UIDecorShopDecorCell)?.ApplyShopState();
                // Cells are recycled between rows, so the click handler is reset before the new
                // one is attached. Otherwise a cell would also fire handlers left over from
                // earlier rows.
                decorCell.onClick = null;
                decorCell.onClick += clickedDecorId => OnCellClick(scroller, clickedDecorId);

                // Storage rows that are already viewable when bound are marked seen at once,
                // without waiting for a scroll event.
                if (scroller.HouseCategory == HouseCategory.Storage &&
                    scroller.enhancedGrid.GetIsDataIndexViewable(dataIndex, false, false))
                {
                    scroller.SeenDecorIds.Add(decorId);
                }
            }
            else
            {
                // The get-more click first offers the decor-shop handling. Only when that declines
                // does it open the store on the house tab. The sub-tab is then chosen from the
                // scroller's DecorType, not from the decorType passed to the delegate.
                if (cell is UIHouseDecorGetMoreCell)
                {
                    (cell as UIHouseDecorGetMoreCell).Initialize(game, gameView, scroller.DecorType);
                    (cell as UIHouseDecorGetMoreCell).onClick = null;
                    (cell as UIHouseDecorGetMoreCell).onClick += delegate(HouseDecorType decorType)
                    {
                        if (DecorShopGetMoreExt.TryHandleGetMore(game, gameView))
                        {
                            return;
                        }

                        var storeView =
                            ViewStoreUtil.OpenStoreView(game, gameView, SkySpecialOfferType.house);
                        var storeTab =
                            storeView.tabWidget.GetTab(SkySpecialOfferType.house) as StoreTabSubWidgetHouse;
                        var tabIndex = StoreTabSubWidgetHouseExt.HouseDecorTypeToTabIndex(scroller.DecorType);
                        storeTab.decorTabWidget.SetTabDisplay(tabIndex, true);
                    };
                }
            }
        }

        /// <summary>
        /// Logs the click and forwards the id to the scroller's onDecorClick, doing nothing beyond
        /// the log when no listener is attached.
        /// </summary>
        static void OnCellClick(UIHouseDecorScroller scroller, string decorId)
        {
            SkyDebug.Log($"[UIHouseDecorScrollerExt].OnCellClick [{decorId}]");
            scroller.onDecorClick?.Invoke(decorId);
        }
    }
}
