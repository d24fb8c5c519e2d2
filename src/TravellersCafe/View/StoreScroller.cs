using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One store tab's list: a header line per named offer set, then a line per offer row.
    /// </summary>
    public class StoreScroller : DelayScroller
    {
        public DelayLineCellView rowLineViewPrefab;
        public SkyAssetPrefab genericRowViewPrefab;
        public UIObjectPool genericOfferViewPool;

        public Action<string> onOfferSelected;
        public Action<string> onOfferSetVisible;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public SkySpecialOfferType OfferType { get; private set; }
        public bool IsInitialized { get; set; }
        /// <summary>
        /// (offer set, row index) per line; row -1 is the set's header.
        /// </summary>
        public List<Tuple<SkySpecialOfferSetBase, int>> OfferData { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the scroller, a header line and an offer-row line of one cell each, the
        /// generic row prefab, the header cells' pool and the offer views' pool are made here.
        /// </summary>
        void Awake()
        {
            scroller ??= gameObject.AddComponent<EnhancedScroller>();
            lineViewPrefab ??= AddLine("HeaderLine");
            rowLineViewPrefab ??= AddLine("RowLine");
            genericRowViewPrefab ??= new SkyAssetPrefab(AssetLoadType.Bundle, "store/prefabs", "SkySpecialOfferRowView");
            cellViewPool ??= AddPart<UIObjectPool>(transform, "HeaderCells");
            genericOfferViewPool ??= AddPart<UIObjectPool>(transform, "OfferViews");
        }

        DelayLineCellView AddLine(string lineName)
        {
            DelayLineCellView line = AddPart<DelayLineCellView>(transform, lineName);
            line.anchorCellViews = new[] { AddPart<UIPoolAnchor>(line.transform, "AnchorCellView") };
            return line;
        }

        static T AddPart<T>(Transform parent, string partName) where T : Component
        {
            T part = new GameObject(partName).AddComponent<T>();
            part.transform.SetParent(parent, false);
            return part;
        }

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOfferType offerType, bool isDelayLoad)
        {
            Game = game;
            GameView = gameView;
            OfferType = offerType;
            StoreScrollerController.OnInitialize(game, gameView, this, offerType, isDelayLoad);
        }

        public void Refresh() => StoreScrollerController.Refresh(Game, GameView, this);

        public void RefreshOfferView(string offerId) => StoreScrollerController.RefreshOfferView(Game, GameView, this, offerId);

        public void ScrollToOfferId(string offerId) => StoreScrollerController.ScrollToOfferId(Game, this, offerId);

        public override int GetTotalDataCount() => StoreScrollerController.GetTotalDataCount(Game, GameView, this);

        public override int GetInitialScrollToDataIndex() => StoreScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);

        /// <summary>
        /// A blank prefab's cell is a bare object: it is given the view its line shows (a set's header or an offer
        /// row), with blank parts.
        /// </summary>
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            if (cellViewObj.GetComponent<StoreHeaderCellView>() == null && cellViewObj.GetComponent<SkySpecialOfferRowView>() == null)
            {
                BlankPrefabParts.Add(cellViewObj.AddComponent(OfferData[lineView.DataIndex].Item2 == -1 ? typeof(StoreHeaderCellView) : typeof(SkySpecialOfferRowView)));
            }
            StoreScrollerController.InitializeCellView(Game, GameView, this, lineView, cellViewObj, dataCellIndex);
        }

        public override int GetNumberOfCells(EnhancedScroller scroller) => GetTotalDataCount();

        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => StoreScrollerController.GetCellViewSize(Game, GameView, this, dataIndex);

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) =>
            StoreScrollerController.GetCellView(Game, GameView, this, dataIndex, cellIndex);
    }
}
