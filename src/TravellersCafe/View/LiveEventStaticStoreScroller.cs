/*
 * Lays the event store's items out in lines of several views and leaves all data work to
 * LiveEventStaticStoreScrollerController. The scroller is its own EnhancedScroller delegate: the
 * item count comes from the controller, and the line count and line height come from the line
 * prefab. Item n sits at place n mod k of line n div k, where k is the number of views in a line.
 * Initialize must run first, because it stores the game state and loads the season before the
 * scroller starts.
 */
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The event store's items, several to a line; a selected item's offer id goes out through onOfferSelected.
    /// </summary>
    public class LiveEventStaticStoreScroller : DelayScroller
    {
        /// <summary>
        /// Pool for the item views; a blank prefab uses cellViewPool here as well.
        /// </summary>
        public UIObjectPool itemChestPool;

        /// <summary>
        /// Raised with the offer id of the item that was picked; the store overlay adds its handler
        /// in Awake.
        /// </summary>
        public Action<string> onOfferSelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public SkySpecialOffer[] Offers { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the scroller, a line of one item and the pools are made here.
        /// </summary>
        void Awake()
        {
            scroller ??= gameObject.AddComponent<EnhancedScroller>();
            if (lineViewPrefab == null)
            {
                // A blank line prefab holds one anchor cell view as its child.
                lineViewPrefab = new GameObject("LineView", typeof(RectTransform)).AddComponent<DelayLineCellView>();
                lineViewPrefab.anchorCellViews = new[] { new GameObject("AnchorCellView").AddComponent<UIPoolAnchor>() };
                lineViewPrefab.anchorCellViews[0].transform.SetParent(lineViewPrefab.transform, false);
            }
            cellViewPool ??= gameObject.AddComponent<UIObjectPool>();
            itemChestPool ??= cellViewPool;
        }

        public void Initialize(CoreGame game, CoreGameView gameView, bool isDelayLoad, LiveEventSeasonData seasonData)
        {
            Game = game;
            GameView = gameView;
            // The controller receives the season before the scroller is given its delegate and
            // started.
            OnInitialize(seasonData);
            // A delegate that is already set is kept; otherwise the scroller serves itself.
            if (scroller.Delegate == null)
            {
                scroller.Delegate = this;
            }
            DelayScrollerUtil.OnInitialize(this, true, isDelayLoad);
        }

        public void Unload() => DelayScrollerUtil.OnUnload(this);

        /// <summary>
        /// The line (cellIndex) an item is on and its place in that line (innerIndex).
        /// </summary>
        public void GetIndexByDataIndex(int dataIndex, out int cellIndex, out int innerIndex)
        {
            int viewCount = Mathf.Max(1, lineViewPrefab.GetViewCount());
            cellIndex = dataIndex / viewCount;
            innerIndex = dataIndex % viewCount;
        }

        public void OnInitialize(LiveEventSeasonData seasonData) => LiveEventStaticStoreScrollerController.OnInitialize(Game, GameView, this, seasonData);
        public void Refresh(LiveEventSeasonData seasonData) => LiveEventStaticStoreScrollerController.Refresh(Game, GameView, this, seasonData);
        public override int GetInitialScrollToDataIndex() => LiveEventStaticStoreScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);
        public override int GetTotalDataCount() => LiveEventStaticStoreScrollerController.GetTotalDataCount(Game, GameView, this);
        /// <summary>
        /// A blank prefab's cell is a bare object: it is given the item view, with blank parts.
        /// </summary>
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            // The item view is added only once per object, so a reused cell keeps the view it got
            // first.
            if (cellViewObj.GetComponent<LiveEventStaticStoreItemCellView>() == null)
            {
                BlankPrefabParts.Add(cellViewObj.AddComponent<LiveEventStaticStoreItemCellView>());
            }
            LiveEventStaticStoreScrollerController.InitializeCellView(Game, GameView, this, lineView, cellViewObj, dataCellIndex);
        }
        public bool IsLoaded() => LiveEventStaticStoreScrollerController.IsLoaded(Game, GameView, this);
        public LiveEventStaticStoreItemCellView GetActiveCellView(string offerId) => LiveEventStaticStoreScrollerController.GetActiveCellView(this, offerId);

        public override int GetNumberOfCells(EnhancedScroller scroller)
        {
            int viewCount = Mathf.Max(1, lineViewPrefab.GetViewCount());
            // Rounds up so that a part-filled last line counts: 7 items at 3 a line give (7 + 2) /
            // 3 = 3 lines, and 0 items give 0.
            return (GetTotalDataCount() + viewCount - 1) / viewCount;
        }

        /// <summary>
        /// Every line has the line prefab's height, and dataIndex is not used.
        /// </summary>
        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => lineViewPrefab.GetComponent<RectTransform>().rect.height;

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);
    }
}
