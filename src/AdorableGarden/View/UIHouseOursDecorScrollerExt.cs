/*
 * Builds and drives the cell list for a grid that shows the player's own pets and decors in a
 * house's owned-decor panel. InitializeData fills scroller.CellDatas with CellData entries: pets
 * first, then decors that have unused copies, or an empty-message cell plus a get-more cell when
 * nothing qualifies. The grid callbacks GetCellCount, GetCellPrefab and UpdateChildCell then read
 * that list by data index to pick prefabs and bind cells. Decor cells bound while viewable are
 * collected in scroller.SeenDecorIds, and OnHide flags them as seen in the game model. A filter
 * view created once in OnInitialize re-runs the scroller's Initialize whenever its filter changes.
 */
using System;
using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using TMPro;
using UnityEngine;


namespace Miraren.AdorableGarden.View
{
    public static class UIHouseOursDecorScrollerExt
    {
        /// <summary>
        /// One grid entry; content holds a pet or decor template id, or the message text for an
        /// Empty cell, and stays unset for GetMore.
        /// </summary>
        private class CellData
        {
            public CellType dataType;
            public string   content;
        }

        private enum CellType
        {
            Empty,
            Decor,
            Pet,
            GetMore
        }

        #region Lifecycle

        public static void PreInitialize(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller,
                                         HouseCategory houseCategory)
        {
        }

        /// <summary>
        /// Creates the filter view only on the first call; later calls keep the existing view and
        /// its filter state.
        /// </summary>
        public static void OnInitialize(HouseGame game,
                                        HouseGameView gameView,
                                        UIHouseOursDecorScroller scroller,
                                        bool isDelayLoad)
        {
            House house = game.houseManager.GetHouse(scroller.HouseType);

            if (scroller.FilterView == null) {
                scroller.FilterView = scroller.anchorFilterView.AddOrGetChild<UIHouseDecorFilterView>();

                HouseDecorFilterTreeModel filterModel = HouseDecorFilterTreeModel.CreateOurHouseFilterModel();

                scroller.FilterView.Initialize(game, gameView, house, filterModel);
                // Clearing the delegate before adding leaves exactly one filter handler on the
                // view.
                scroller.FilterView.onFilterChanged = null;
                scroller.FilterView.onFilterChanged += () => { OnFilterChanged(game, gameView, scroller); };
            }
        }

        /// <summary>
        /// Rebuilds CellDatas from the model and the current filter, reusing the list when it
        /// exists; the order pets, then sorted decors, is the data index order the grid callbacks
        /// rely on.
        /// </summary>
        public static void InitializeData(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller)
        {
            SkyDebug.Log("[UIHouseOursDecorScrollerExt].InitializeData");

            // Seen ids collected for the previous list are dropped without being written to the
            // model.
            scroller.SeenDecorIds.Clear();

            House house = game.houseManager.GetHouse(scroller.HouseType);

            if (scroller.CellDatas == null) {
                scroller.CellDatas = new List<object>();
            }
            else {
                scroller.CellDatas.Clear();
            }


            CellData cellData;

            // pet
            if (game.petManager.GetPetCount() > 0) {
                var allPets = game.petManager.GetAllPets();
                foreach (Pet pet in allPets) {
                    // With no filter view the comparison against true fails, so no pets are
                    // listed.
                    if (scroller.FilterView?.IsPetInFilter(pet.templateId) == true) {
                        cellData = new CellData {dataType = CellType.Pet, content = pet.templateId};
                        scroller.CellDatas.Add(cellData);
                    }
                }
            }


            var  unseenDecorList = new List<string>();
            var  uniqueDecorSet  = new HashSet<string>();
            // Walks every decor type except the enum's zero value and skips types with no owned
            // dictionary.
            foreach (HouseDecorType decorType in EnumUtil.GetValues<HouseDecorType>()) {
                if (decorType == 0) {
                    continue;
                }

                var ownedDecorDic = game.houseManager.GetHouseDecorOwnedByType(decorType);
                if (ownedDecorDic == null) {
                    continue;
                }

                foreach (var kvp in ownedDecorDic) {
                    string decorId = kvp.Key;
                    uniqueDecorSet.Add(decorId);

                    // A decor is listed only when it passes the filter and more copies are owned
                    // than used: owned 3 with 2 used is listed, owned 2 with 2 used is not.
                    if (scroller.FilterView?.IsInFilter(decorId) == true) {
                        int decorUseCount = game.houseManager.GetHouseDecorUsedCount(kvp.Key, false);
                        if (kvp.Value > decorUseCount) {
                            unseenDecorList.Add(decorId);
                        }
                    }
                }
            }

            // With no pet cells and no listable decors, the list becomes exactly two entries, the
            // localized how-to message and the get-more cell, and the method returns before
            // sorting.
            if (scroller.CellDatas.Count == 0 && unseenDecorList.Count == 0) {
                cellData = new CellData {dataType = CellType.Empty, content = I2.Loc.ScriptLocalization.House.HowToGetDecor};
                scroller.CellDatas.Add(cellData);

                cellData = new CellData {dataType = CellType.GetMore};
                scroller.CellDatas.Add(cellData);
                return;
            }

            // Only decor ids are sorted, so pets stay ahead of decors.
            if (unseenDecorList.Count > 0) {
                scroller.SortDecorIds(game, unseenDecorList);
                foreach (string decorId in unseenDecorList) {
                    cellData = new CellData {dataType = CellType.Decor, content = decorId};
                    scroller.CellDatas.Add(cellData);
                }
            }
        }

        public static void OnPostInitialize(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller)
        {
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Refreshes only the cells currently active in the grid, looking up each cell's type
        /// through its data index; Empty and GetMore cells are left as they are.
        /// </summary>
        public static void Refresh(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller)
        {
            var activeCells = scroller.GetActiveCells();
            foreach (IEnhancedGridCell cell in activeCells) {
                int       dataIndex = cell.DataIndex;
                CellType  cellType  = (scroller.CellDatas[dataIndex] as CellData).dataType;
                switch (cellType) {
                    case CellType.Decor: {
                        (cell as UIHouseDecorCell).Refresh();
                        break;
                    }
                    case CellType.Pet: {
                        (cell as UIHousePetCell).Refresh();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Updates alerts on every active decor cell; cells of other types fail the cast and are
        /// skipped.
        /// </summary>
        public static void RefreshAlerts(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller)
        {
            var activeCells = scroller.GetActiveCells();
            foreach (IEnhancedGridCell cell in activeCells) {
                UIHouseDecorCell decorCell = cell as UIHouseDecorCell;
                if (decorCell != null) {
                    UIHouseDecorCellExt.UpdateAlert(game, gameView, decorCell);
                }
            }
        }

        /// <summary>
        /// Updates the alert of the first decor cell with this template id, and only when that cell
        /// is currently active.
        /// </summary>
        public static void RefreshAlert(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller,
                                        string decorTemplateId)
        {
            int          cellDataIndex = GetDecorCellDataIndex(scroller, decorTemplateId);
            UIHouseDecorCell cell          = scroller.GetActiveCellByDataIndex(cellDataIndex) as UIHouseDecorCell;
            if (cell != null) {
                UIHouseDecorCellExt.UpdateAlert(game, gameView, cell);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Writes each collected seen id to the model as seen and clears the set, so the next hide
        /// does not repeat them.
        /// </summary>
        public static void OnHide(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller)
        {
            if (scroller.SeenDecorIds.Count == 0) {
                return;
            }

            foreach (string decorId in scroller.SeenDecorIds) {
                game.SetHouseDecorSeen(decorId, true);
            }

            scroller.SeenDecorIds.Clear();
        }

        public static void OnModelEventOwnedPetUpdated(
            HouseGame game,
            HouseGameView gameView,
            UIHouseOursDecorScroller scroller,
            ModelEventOwnedPetUpdatedData eventData)
        {
            // A pet not in the list, for example one hidden by the filter, is ignored.
            int        dataIndex = GetPetCellDataIndex(scroller, eventData.templateId);
            if (dataIndex < 0) {
                return;
            }

            // An off-screen pet cell is not active and is skipped here; it gets fresh data when
            // the grid binds it again.
            UIHousePetCell cell      = scroller.GetActiveCellByDataIndex(dataIndex) as UIHousePetCell;
            if (cell != null) {
                cell.Refresh();
            }
        }

        public static void OnDisplayChanged(UIHouseOursDecorScroller scroller, bool isDisplay)
        {
            // Hiding the panel resets the filters, so it reopens unfiltered.
            if (!isDisplay) {
                scroller.FilterView?.ClearAllFilters();
            }
        }

        private static void OnFilterChanged(HouseGame game, HouseGameView gameView, UIHouseOursDecorScroller scroller)
        {
            // Re-runs the scroller's initialization for the same house type so the list reflects
            // the new filter.
            scroller.Initialize(game, gameView, scroller.HouseType, true, false);
        }

        #endregion

        #region Cell Handling

        public static EnhancedGridCell GetCellPrefab(HouseGame game,
                                                     HouseGameView gameView,
                                                     UIHouseOursDecorScroller scroller,
                                                     int dataIndex)
        {
            // Returns null when the list is missing or the index is at or past its end; otherwise
            // the prefab matches the entry's cell type.
            if (scroller.CellDatas != null && dataIndex < scroller.CellDatas.Count) {
                CellType cellType = (scroller.CellDatas[dataIndex] as CellData).dataType;
                switch (cellType) {
                    case CellType.Empty: {
                        return scroller.emptyPrefab;
                    }
                    case CellType.Decor: {
                        return scroller.decorCellPrefab;
                    }
                    case CellType.Pet: {
                        return scroller.petCellPrefab;
                    }
                    case CellType.GetMore: {
                        return scroller.getMorePrefab;
                    }
                }
            }

            return null;
        }

        public static int GetCellCount(HouseGame game,
                                       HouseGameView gameView,
                                       UIHouseOursDecorScroller scroller,
                                       EnhancedGrid grid)
        {
            return scroller.CellDatas?.Count ?? 0;
        }

        /// <summary>
        /// Binds a recycled grid cell to the entry at dataIndex; each onClick is cleared before
        /// subscribing so a reused cell never keeps a handler from its previous entry.
        /// </summary>
        public static void UpdateChildCell(HouseGame game,
                                           HouseGameView gameView,
                                           UIHouseOursDecorScroller scroller,
                                           EnhancedGrid grid,
                                           IEnhancedGridCell cell,
                                           int dataIndex,
                                           int repeatIndex,
                                           CellLayout cellLayout,
                                           GroupLayout groupLayout)
        {
            CellData  cellData = scroller.CellDatas[dataIndex] as CellData;
            CellType  cellType = cellData.dataType;
            switch (cellType) {
                case CellType.Empty: {
                    (cell as EnhancedGridCell).GetComponent<TMP_Text>().SetText(cellData.content);
                    break;
                }
                case CellType.Decor: {
                    UIHouseDecorCell decorCell = cell as UIHouseDecorCell;

                    // The alert and animated anchors get object pools before the cell is
                    // initialized.
                    var objectPoolSubView = gameView.GetSubView<ObjectPoolSubView>();
                    objectPoolSubView.SetOrCreateUIAnchorPool(decorCell.anchorAlert);
                    objectPoolSubView.SetOrCreateUIAnchorPool(decorCell.anchorAnimated);

                    string decorId = cellData.content;
                    decorCell.Initialize(game, gameView, HouseCategory.OURS, decorId);
                    decorCell.onClick = null;
                    decorCell.onClick += (clickedDecorId) => { OnCellClick(scroller, clickedDecorId); };

                    // A decor counts as seen only if its index is viewable while it is being
                    // bound; OnHide later flags these in the model.
                    if (scroller.enhancedGrid.GetIsDataIndexViewable(dataIndex, false, false)) {
                        scroller.SeenDecorIds.Add(decorId);
                    }

                    break;
                }
                case CellType.Pet: {
                    string     petId      = cellData.content;
                    UIHousePetCell petCell    = cell as UIHousePetCell;
                    petCell.Initialize(game, gameView, HouseCategory.OURS, petId);
                    petCell.onClick = null;
                    petCell.onClick += (clickedPetId) => { OnPetCellClick(scroller, clickedPetId); };
                    break;
                }
                case CellType.GetMore: {
                    UIHouseDecorGetMoreCell getMoreCell = cell as UIHouseDecorGetMoreCell;
                    // The get-more cell always opens on the plain Decor type, whatever decors are
                    // owned.
                    HouseDecorType decorType   = HouseDecorType.Decor;
                    getMoreCell.Initialize(game, gameView, decorType);

                    getMoreCell.onClick = null;
                    getMoreCell.onClick += (HouseDecorType clickedDecorType) => {
                        // The get-more shop handler gets the first chance; only when it declines
                        // is the store opened on the deals category.
                        if (DecorShopGetMoreExt.TryHandleGetMore(game, gameView)) {
                            return;
                        }

                        var storeView = ViewStoreUtil.OpenStoreView(
                            game, gameView, SkySpecialOfferType.Profile_Cate_Deals);
                        storeView.tabWidget.GetTab(SkySpecialOfferType.Profile_Cate_Deals);
                    };

                    break;
                }
            }
        }

        /// <summary>
        /// Returns null when the decor is not in the list; otherwise jumps the grid to make the
        /// entry fully viewable if needed, then returns the active cell, which can still be null if
        /// the grid has not activated it.
        /// </summary>
        public static UIHouseDecorCell ScrollToAndGetDecorCell(UIHouseOursDecorScroller scroller, string decorTemplateId)
        {
            int dataIndex = GetDecorCellDataIndex(scroller, decorTemplateId);
            if (dataIndex < 0) {
                return null;
            }

            if (!scroller.enhancedGrid.GetIsDataIndexViewable(dataIndex)) {
                scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(dataIndex, false);
            }

            return scroller.GetActiveCellByDataIndex(dataIndex) as UIHouseDecorCell;
        }

        /// <summary>
        /// Linear scan returning the first Decor entry with this template id, or -1 when none
        /// matches or the list is missing.
        /// </summary>
        private static int GetDecorCellDataIndex(UIHouseOursDecorScroller scroller, string decorTemplateId)
        {
            int dataIndex = -1;
            if (scroller.CellDatas != null) {
                for (int i = 0; i < scroller.CellDatas.Count; i++) {
                    CellData cellData = scroller.CellDatas[i] as CellData;
                    if (cellData.dataType == CellType.Decor && cellData.content == decorTemplateId) {
                        dataIndex = i;
                        break;
                    }
                }
            }

            return dataIndex;
        }

        /// <summary>
        /// Same scan as the decor lookup but matching Pet entries only, so a pet and a decor
        /// sharing an id never collide.
        /// </summary>
        private static int GetPetCellDataIndex(UIHouseOursDecorScroller scroller, string petTemplateId)
        {
            int dataIndex = -1;
            if (scroller.CellDatas != null) {
                for (int i = 0; i < scroller.CellDatas.Count; i++) {
                    CellData cellData = scroller.CellDatas[i] as CellData;
                    if (cellData.dataType == CellType.Pet && cellData.content == petTemplateId) {
                        dataIndex = i;
                        break;
                    }
                }
            }

            return dataIndex;
        }

        #endregion

        /// <summary>
        /// Forwards the click to the scroller's decor subscribers after logging; nothing happens if
        /// none are subscribed.
        /// </summary>
        private static void OnCellClick(UIHouseOursDecorScroller scroller, string decorId)
        {
            SkyDebug.Log("[UIHouseOursDecorScrollerExt].OnCellClick [" + decorId + "]");
            scroller.onDecorClick?.Invoke(decorId);
        }

        private static void OnPetCellClick(UIHouseOursDecorScroller scroller, string petTemplateId)
        {
            SkyDebug.Log("[UIHouseOursDecorScrollerExt].OnPetCellClick [" + petTemplateId + "]");
            scroller.onPetClick?.Invoke(petTemplateId);
        }
    }
}
