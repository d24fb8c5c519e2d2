/*
 * Builds and lays out a store grid of offer cells for one offer type. InitializeData walks the
 * store's offers and keeps two parallel lists: OfferDatas with per-offer layout data, and
 * CellDatas with the ids the grid shows. Offers that are still purchasable are placed ahead of
 * maxed ones, and narrow cells are then paired into two-column rows. The grid callbacks read both
 * lists by data index to pick prefabs, sizes and offsets. UpdateCell initializes each
 * StoreItemCell with the current offer and routes its purchase requests.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
    public static class StoreOfferScrollerExt {
        /// <summary>
        /// Layout data for one offer, held in OfferDatas at the same index as its CellDatas entry.
        /// </summary>
        class OfferCellData {
            public SkyAssetPrefab cellPrefab;
            public SkyAssetPrefab bgPrefab;
            public bool isShowItems;
            /// <summary>
            /// Index of the cell sharing this cell's row, or -1 when it sits alone.
            /// </summary>
            public int partnerIndex;
            /// <summary>
            /// Size of the offer's StoreOfferBackground prefab; UpdateCell sizes the cell to it.
            /// </summary>
            public Vector2 cellSize;
            /// <summary>
            /// Width and row height handed to the grid as the cell's minimum size.
            /// </summary>
            public Vector2 displaySize;
            /// <summary>
            /// Downward shift applied in UpdateCell, set when the two columns above have stacked to
            /// different heights.
            /// </summary>
            public float displayOffset;
        }

        static OfferCellData GetOfferData(this StoreOfferScroller scroller, int i) {
            // Returns null if the entry at i is not an OfferCellData.
            return (scroller.OfferDatas[i] as OfferCellData);
        }

        public static void InitializeData(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller) {
            if (game.storeManager.skyStoreData == null) {
                return;
            }

            scroller.OfferDatas.Clear();
            // Need to regenerate offer datas prior to regenerating cell datas
            // Offer Datas are the datas for STORE OFFERS to created
            // Cell Datas are ALL the datas to be displayed
            if (scroller.CellDatas == null) {
                scroller.CellDatas = new List<object>();
            } else {
                scroller.CellDatas.Clear();
            }

            List<SkySpecialOfferSetBase[]> offersByCategory = game.storeManager.skyStoreData.GetOffersByType(scroller.OfferType);
            if (offersByCategory == null) {
                return;
            }

            // Index of the first maxed offer in the lists, or -1 until one is seen. Purchasable
            // offers met afterwards are inserted at this index, which then advances. For offers A
            // (purchasable), B (maxed), C (purchasable) and D (maxed), the lists go [A], then
            // [A,B] with this set to 1, then [A,C,B] with it at 2, then [A,C,B,D].
            int listPurchased = -1;

            foreach (SkySpecialOfferSetBase[] offers in offersByCategory) {
                foreach (SkySpecialOfferSetBase currOfferSet in offers) {
                    foreach (SkySpecialOffer offer in currOfferSet.offers) {
                        int boughtCount = offer.boughtCount;
                        int limit = offer.maxPurchaseCount;
                        bool isNotMaximized = (boughtCount < limit);

                        OfferCellData cellData = new OfferCellData();

                        SkyOfferGenerator generator = SkyOfferGenerator.GetGeneratorByOfferId(offer.id);
                        cellData.cellPrefab = generator.GetStoreOfferCellPrefab();
                        cellData.bgPrefab = generator.GetStoreOfferPrefab();
                        cellData.isShowItems = generator.IsShowBuyItems();

                        cellData.partnerIndex = -1;
                        cellData.displaySize = Vector2.zero;
                        cellData.displayOffset = 0f;

                        // Offers whose generator has no background prefab get no entry in either
                        // list, so they are not shown.
                        if (cellData.bgPrefab != null) {
                            StoreOfferBackground background = cellData.bgPrefab.GetPrefab<StoreOfferBackground>();
                            cellData.cellSize = background.size;

                            StoreScrollerBaseExt.CellData dataCell = new StoreScrollerBaseExt.CellData() {
                                cellType = StoreScrollerBaseExt.CellType.Offer,
                                id = offer.id,
                                cellPrefab = scroller.cellPrefab
                            };

                            // Both lists grow together, so OfferDatas.Count and CellDatas.Count
                            // give the same end index.
                            int offerIndex = scroller.OfferDatas.Count;
                            if (isNotMaximized) {
                                if (listPurchased >= 0) {
                                    offerIndex = listPurchased;
                                    listPurchased++;
                                }
                            } else {
                                if (listPurchased < 0) {
                                    listPurchased = scroller.CellDatas.Count;
                                }
                            }

                            scroller.OfferDatas.Insert(offerIndex, cellData);
                            scroller.CellDatas.Insert(offerIndex, dataCell);
                        }
                    }
                }
            }

            // Verify if two cells can be displayed on the same row
            float leftOffset = 0f, rightOffset = 0f;
            // leftOffset and rightOffset hold the total cell height stacked in the left and right
            // columns since the last long cell. A pair of non-long cells advances both, a lone
            // non-long cell advances only leftOffset, and a long cell resets both to zero.
            for (int i = 0; i < scroller.CellDatas.Count;) {
                float leftCellSizeY = scroller.GetOfferData(i).cellSize.y;
                OfferCellData leftCell = scroller.GetOfferData(i);

                // Long cells will always be taken as a single cell
                if (!IsLongCell(scroller, scroller.GetOfferData(i).cellSize.x)) {
                    float initialLeftOffset = leftOffset;
                    float initialRightOffset = rightOffset;

                    // Next cell is also a non-long cell, we can display it in the same line
                    if (i + 1 < scroller.CellDatas.Count && !IsLongCell(scroller, scroller.GetOfferData(i + 1).cellSize.x)) {
                        int nextIndex = i + 1;
                        OfferCellData rightCell = scroller.GetOfferData(nextIndex);

                        leftCell.partnerIndex = nextIndex;
                        rightCell.partnerIndex = i;

                        // When the columns are level, neither offset is written, so both cells
                        // keep the 0 set in the first loop.
                        if (leftOffset > rightOffset) {
                            leftCell.displayOffset = leftOffset - rightOffset;
                            rightCell.displayOffset = 0f;
                        } else if (rightOffset > leftOffset) {
                            leftCell.displayOffset = 0f;
                            rightCell.displayOffset = rightOffset - leftOffset;
                        }
                        // Max height will depend of the offsets
                        float rightCellSizeY = scroller.GetOfferData(nextIndex).cellSize.y;
                        leftOffset += leftCellSizeY;
                        rightOffset += rightCellSizeY;

                        // Example with four non-long cells of heights 100, 150, 100 and 100. The
                        // first pair gets no offsets, the columns reach 100 and 150, and since
                        // another pair follows, the row height is min(100,150) minus min(0,0),
                        // which is 100. The second pair starts from 100 and 150, so the right cell
                        // gets offset 50. The columns then reach 200 and 250, and as the last row
                        // its height is max(200,250) minus min(100,150), which is 150.
                        float rowHeight;
                        if (nextIndex + 1 < scroller.CellDatas.Count && !IsLongCell(scroller, scroller.GetOfferData(nextIndex + 1).cellSize.x)) {
                            // current row are both cells,
                            // use the lowest height between them
                            rowHeight = Mathf.Min(leftOffset, rightOffset) - Mathf.Min(initialLeftOffset, initialRightOffset);
                        } else {
                            // current row contains last cell,
                            // only one cell, use the highest height between them
                            rowHeight = Mathf.Max(leftOffset, rightOffset) - Mathf.Min(initialLeftOffset, initialRightOffset);
                        }

                        leftCell.displaySize = new Vector2(leftCell.cellSize.x, rowHeight);
                        rightCell.displaySize = new Vector2(rightCell.cellSize.x, rowHeight);

                        i += 2;
                    }
                    else {
                        // Right cell ends the line,
                        // also check the offsetting between the left and right cells
                        if (leftOffset > rightOffset) {
                            leftCell.displayOffset = leftOffset - rightOffset;
                        } else if (rightOffset > leftOffset) {
                            // this shouldn't happen, but covering it just in case
                            leftCell.displayOffset = 0f;
                        }

                        // The lone cell's row height is its own height plus its displayOffset; for
                        // example, height 200 with offset 50 gives 250.
                        float rowHeight = leftCellSizeY + leftCell.displayOffset;
                        leftCell.displaySize = new Vector2(leftCell.cellSize.x, rowHeight);

                        leftOffset += leftCellSizeY;
                        i += 1;
                    }
                }
                else {
                    // This is a long cell,
                    // always display it in a single row
                    leftCell.displaySize = leftCell.cellSize;

                    // rewind offsets
                    leftOffset = 0f;
                    rightOffset = 0f;

                    i += 1;
                }
            }
        }

        public static void OnUnload(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller) {
            // Releases the cached background prefab of every offer stored by InitializeData;
            // entries without one are skipped.
            foreach (object cellData in scroller.OfferDatas) {
                (cellData as OfferCellData).bgPrefab?.UnloadCachedPrefab();
            }
        }

        public static void OnRefresh(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller) {
            scroller.Initialize(game, gameView, scroller.OfferType, scroller.StartOfferId, false, false);
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller) {

        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller, int dataIndex) {
            OfferCellData cellData = scroller.GetOfferData(dataIndex);
            // Without a generator cell prefab, the scroller's own prefabs are used, picking the
            // item variant when the generator shows bought items. Otherwise, the generator's
            // prefab provides the StoreItemCell.
            if (cellData.cellPrefab == null) {
                if (cellData.isShowItems) {
                    return scroller.cellWithItemsPrefab;
                }
                return scroller.cellPrefab;
            }
            else {
                return cellData.cellPrefab.GetPrefab<StoreItemCell>();
            }
        }

        public static CellProperties GetCellProperties(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller, EnhancedGrid grid, int dataIndex) {
            // displaySize comes from the row pass in InitializeData, so paired cells share one row
            // height.
            Vector2 cellSize = scroller.GetOfferData(dataIndex).displaySize;

            return new CellProperties {
                minSize = cellSize,
                expansionWeight = 0, // Same size for all cells
            };

        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller, EnhancedGrid grid) {
            // Returns zero before InitializeData has created CellDatas.
            return scroller.CellDatas?.Count ?? 0;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, StoreOfferScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) {
            OfferCellData offerData = scroller.GetOfferData(dataIndex);
            // The cell keeps its background size while its row may be taller; moving it down by
            // displayOffset places it within the row.
            StoreItemCell itemCell = cell as StoreItemCell;
            (itemCell.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, offerData.cellSize.x);
            (itemCell.transform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, offerData.cellSize.y);
            itemCell.transform.localPosition = new Vector3(itemCell.transform.localPosition.x, -scroller.GetOfferData(dataIndex).displayOffset, itemCell.transform.localPosition.z);

            StoreScrollerBaseExt.CellData storeCell = scroller.CellDatas[dataIndex] as StoreScrollerBaseExt.CellData;

            SkySpecialOffer offerSetBase = game.storeManager.skyStoreData.GetOfferById(storeCell.id);
            itemCell.Initialize(game, gameView, offerSetBase);
            // Clearing the delegate first drops any handler left from an earlier UpdateCell on the
            // same cell object, so each click raises one request.
            itemCell.onPurchaseRequested = null;
            itemCell.onPurchaseRequested += (string offerId) => OnPurchaseRequested(game, gameView, offerId);
        }

        private static bool IsLongCell(StoreOfferScroller scroller, float cellWidth) {
            // Cells wider than longCellWidthThreshold take a whole row, while a width equal to the
            // threshold still counts as normal.
            return cellWidth > scroller.longCellWidthThreshold;
        }

        private static void OnPurchaseRequested(BaseGame game, BaseGameView gameView, string offerId) {
            SkySpecialOffer offer = game.storeManager.skyStoreData.GetOfferById(offerId);
            if (offer == null) {
                // An id missing from the store data throws instead of returning quietly.
                throw new UnityException("[StoreOfferScrollerExt].OnPurchaseRequested Offer not found: " + offerId);
            }

            // Offers with several bought items go to a confirmed purchase when the generator shows
            // bought items, and open the details view otherwise. Single-item offers are requested
            // directly.
            if (offer.buy.Length > 1) {
                if (SkyOfferGenerator.GetGeneratorByOfferId(offerId).IsShowBuyItems()) {
                    ViewStoreUtil.RequestOfferPurchaseWithConfirmation(game, gameView, offerId);
                    return;
                } else {
                    ViewStoreUtil.OpenDetailsView(game, gameView, offer);
                }
            } else {
                ViewStoreUtil.RequestOfferPurchase(game, gameView, offerId);
            }
        }
    }
}
