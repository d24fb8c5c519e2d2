using System.Collections.Generic;
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One room's upgradeable decor slots, several a line; a selected slot is passed on through onDecorSlotSelected.
    /// </summary>
    public partial class DecorUpgradeRoomScroller : DelayScroller
    {
        public Action<string> onDecorSlotSelected;

        public CoreGame Game { get; private set; }
        public Room Room { get; private set; }
        public List<string> SlotTemplateIds { get; } = new List<string>();

        /// <summary>
        /// Lists the room's slots, then (re)loads the lines.
        /// </summary>
        public void Initialize(CoreGame game, Room room, bool isResetScrollerPosition, bool isDelayLoadScroller)
        {
            Game = game;
            Room = room;
            DecorUpgradeRoomScrollerController.OnInitialize(game, this, room, isResetScrollerPosition, isDelayLoadScroller);
            DelayScrollerUtil.OnInitialize(this, isResetScrollerPosition, isDelayLoadScroller);
        }

        public bool IsLoaded() => DecorUpgradeRoomScrollerController.IsLoaded(Game, this);

        public override int GetTotalDataCount() => DecorUpgradeRoomScrollerController.GetTotalDataCount(Game, this);

        public override int GetInitialScrollToDataIndex() => DecorUpgradeRoomScrollerController.GetInitialScrollToDataIndex(Game, this);

        /// <summary>
        /// A blank prefab's cell is a bare object: it is given the slot cell view (which makes its parts).
        /// </summary>
        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            if (cellViewObj.GetComponent<DecorUpgradeCellView>() == null)
            {
                cellViewObj.AddComponent<DecorUpgradeCellView>();
            }
            DecorUpgradeRoomScrollerController.InitializeCellView(Game, this, lineView, cellViewObj, dataCellIndex);
        }

        public override int GetNumberOfCells(EnhancedScroller scroller) => GetLineCount();

        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => GetLineViewSize();

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);

        public DecorUpgradeCellView ScrollTo(string decorSlotId) => DecorUpgradeRoomScrollerController.ScrollTo(Game, this, decorSlotId);
    }
}
