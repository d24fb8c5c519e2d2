/*
 * Feeds one offer type into an EnhancedScroller. InitData flattens the type's offer sets into
 * OfferData entries of (set, row index), where row index -1 marks a header line for a named set.
 * The scroller's delegate calls the count, size and cell-view methods, which choose header or row
 * prefabs by that marker, and InitializeCellView binds each line's header text or row view. Row
 * views forward offer selection and report a set through onOfferSetVisible when they become
 * visible. Refresh rebuilds everything, and ScrollToOfferId maps an offer id to its entry's data
 * index.
 */
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class StoreScrollerController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, StoreScroller storeScroller, SkySpecialOfferType offerType, bool isDelayLoad)
        {
            InitData(game, storeScroller, offerType);

            // The delegate is assigned only once, so later refreshes keep whatever was set.
            if (storeScroller.scroller.Delegate == null)
            {
                storeScroller.scroller.Delegate = storeScroller;
            }

            storeScroller.scroller.ReloadData(true);
            // Set after the reload, so IsInitialized is true only once the data has been rebuilt.
            storeScroller.IsInitialized = true;
        }

        public static int GetTotalDataCount(CoreGame game, CoreGameView gameView, StoreScroller scroller)
        {
            return scroller.OfferData?.Count ?? 0;
        }

        public static int GetInitialScrollToDataIndex(CoreGame game, CoreGameView gameView, StoreScroller scroller)
        {
            return -1;
        }

        public static EnhancedScrollerCellView GetCellView(CoreGame game, CoreGameView gameView, StoreScroller scroller, int dataIndex, int cellIndex)
        {
            var linePrefab = GetLineViewPrefab(scroller, dataIndex);

            DelayLineCellView delayLineCellView = null;
            UIObjectPool listViewPool = null;
            // Header entries pass the scroller's cellViewPool to the line initializer. Row entries
            // instead set the line's first anchor to the row's prefab and pass no pool.
            if (scroller.OfferData[dataIndex].Item2 == -1)
            {
                delayLineCellView = scroller.scroller.GetCellView(linePrefab) as DelayLineCellView;
                listViewPool = scroller.cellViewPool;
            }
            else
            {
                delayLineCellView = scroller.scroller.GetCellView(linePrefab) as DelayLineCellView;

                var cellViewPrefab = GetCellViewPrefab(scroller, dataIndex);
                delayLineCellView.anchorCellViews[0].SetPrefab(cellViewPrefab);
            }

            if (delayLineCellView != null)
            {
                DelayLineCellViewUtil.Initialize(scroller, delayLineCellView, dataIndex, listViewPool);

                if (delayLineCellView.IsInitializing == true)
                {
                    // Data indices whose line view is still initializing are recorded in
                    // InitializingIndices.
                    scroller.InitializingIndices.Add(dataIndex);
                }
            }
            return delayLineCellView;
        }

        public static void InitializeCellView(CoreGame game, CoreGameView gameView, StoreScroller scroller, DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            // The entry comes from the line view's DataIndex, not from dataCellIndex.
            var offer = scroller.OfferData[lineView.DataIndex];

            if (offer.Item2 == -1)
            {
                var headerView = cellViewObj.GetComponent<StoreHeaderCellView>();
                headerView.headerText.SetText(offer.Item1.name);
            }
            else
            {
                var offerRow = offer.Item1.offerRows[offer.Item2];

                var offerRowView = cellViewObj.GetComponent<SkySpecialOfferRowView>();

                // Removing before adding keeps a single selection handler on a reused row view.
                offerRowView.onOfferSelected -= scroller.onOfferSelected;
                offerRowView.onOfferSelected += scroller.onOfferSelected;

                // Cleared before the add, so a reused cell keeps only the handler for its current set.
                offerRowView.onVisibilityChange = null;
                offerRowView.onVisibilityChange += (bool isVisible) => OnCellVisibilityChanged(scroller, offer.Item1, isVisible);

                offerRowView.Initialize(game, gameView, offer.Item1, offerRow, scroller.genericOfferViewPool);
            }
        }

        public static float GetCellViewSize(CoreGame game, CoreGameView gameView, StoreScroller scroller, int dataIndex)
        {
            // Lines take the size of their prefab; an out-of-range index gives 0.
            return GetLineViewPrefab(scroller, dataIndex)?.size ?? 0.0f;
        }

        public static void Refresh(CoreGame game, CoreGameView gameView, StoreScroller storeScroller)
        {
            // Cleared first so that OnInitialize runs as a full rebuild, which sets the flag
            // again.
            storeScroller.IsInitialized = false;
            OnInitialize(game, gameView, storeScroller, storeScroller.OfferType, false);
        }

        public static void RefreshOfferView(CoreGame game, CoreGameView gameView, StoreScroller storeScroller, string offerId)
        {
            // The offer id is not used; the whole list is rebuilt.
            Refresh(game, gameView, storeScroller);
        }

        public static void ScrollToOfferId(CoreGame game, StoreScroller storeScroller, string offerId)
        {
            if (GetDataIndexByOfferId(game, storeScroller, offerId, out int dataIndex, out int anchorIndex))
            {
                // The 0.5 scroller offset places the row at the scroller's midpoint, with the jump
                // eased over 0.5 seconds. An id not in this scroller's entries causes no scroll.
                storeScroller.scroller.JumpToDataIndex(dataIndex, 0.5f, 0, true, EnhancedUI.EnhancedScroller.EnhancedScroller.TweenType.easeOutQuad, 0.5f);
            }
        }

        //=====================================

        private static void InitData(CoreGame game, StoreScroller storeScroller, SkySpecialOfferType offerType)
        {
            if (storeScroller.OfferData == null)
            {
                storeScroller.OfferData = new List<Tuple<SkySpecialOfferSetBase, int> >();
            }
            else
            {
                storeScroller.OfferData.Clear();
            }

            var offerSets = game.GetStoreOffersByType(offerType);
            foreach (var offerSet in offerSets)
            {
                if (string.IsNullOrEmpty(offerSet.name) == false)
                {
                    storeScroller.OfferData.Add(Tuple.Create(offerSet, -1));
                }

                for (int ii = 0; ii < offerSet.offerRows.Length; ii++)
                {
                    storeScroller.OfferData.Add(Tuple.Create(offerSet, ii));
                }
            }
        }

        private static DelayLineCellView GetLineViewPrefab(StoreScroller storeScroller, int dataIndex)
        {
            if (storeScroller.OfferData == null || dataIndex < 0 || dataIndex >= storeScroller.OfferData.Count)
            {
                return null;
            }

            // Header entries use lineViewPrefab and row entries use rowLineViewPrefab.
            return storeScroller.OfferData[dataIndex].Item2 == -1 ? storeScroller.lineViewPrefab : storeScroller.rowLineViewPrefab;
        }

        private static SkyAssetPrefab GetCellViewPrefab(StoreScroller storeScroller, int dataIndex)
        {
            if (storeScroller.OfferData == null || dataIndex < 0 || dataIndex >= storeScroller.OfferData.Count)
            {
                return null;
            }

            var offer = storeScroller.OfferData[dataIndex];
            if (offer.Item2 == -1)
            {
                return null;
            }

            // A row without its own prefab falls back to genericRowViewPrefab.
            return storeScroller.OfferData[dataIndex].Item1.offerRows[offer.Item2].prefab ?? storeScroller.genericRowViewPrefab;
        }

        /// <summary>
        /// Finds the set that owns the offer, then the first row containing it, then the OfferData
        /// entry with that set id and row. With the example from InitData, an offer in B's only row
        /// gives dataIndex 3. It returns false when the offer's set is not listed in this scroller.
        /// </summary>
        private static bool GetDataIndexByOfferId(CoreGame game, StoreScroller storeScroller, string offerId, out int dataIndex, out int anchorIndex)
        {
            dataIndex = -1;
            anchorIndex = -1;

            var offers = storeScroller.OfferData;
            if (offers == null)
            {
                return false;
            }

            var offerSet = game.GetStoreOfferSetByOfferId(offerId);
            if(offerSet == null)
            {
                return false;
            }

            int rowIndex = -1;
            for (int ii = 0; ii < offerSet.offerRows.Length; ii++)
            {
                var findOfferIndex = offerSet.offerRows[ii].FindOfferIndexById(offerId);
                if (findOfferIndex >= 0)
                {
                    rowIndex = ii;
                    anchorIndex = findOfferIndex;
                    break;
                }
            }

            if(rowIndex >= 0)
            {
                for (int ii = 0; ii < offers.Count; ii++)
                {
                    if (offers[ii].Item1.id == offerSet.id && offers[ii].Item2 == rowIndex)
                    {
                        dataIndex = ii;
                        return true;
                    }
                }
            }

            return false;
        }

        private static void OnCellVisibilityChanged(StoreScroller scroller, SkySpecialOfferSetBase offerSet, bool isVisible)
        {
            // Only a row becoming visible is reported; hiding is ignored.
            if(isVisible == true && offerSet != null)
            {
                scroller.onOfferSetVisible?.Invoke(offerSet.id);
            }
        }
    }
}
