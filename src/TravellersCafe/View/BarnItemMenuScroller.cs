/*
 * The barn item list is a delayed-load scroller. It stores the game, the game view and the items
 * to list, and hands scrolling, cell setup and lookup by item id to BarnItemMenuScrollerController
 * and DelayScrollerUtil. Three Initialize overloads build on each other. One builds the held-items
 * list from the game, one adds loading of the lines, and one stores the data for the controller. A
 * click on an item reaches the owner through onBarnItemClicked with the item's id.
 */
using System.Collections.Generic;
using System;
using EnhancedUI.EnhancedScroller;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The barn's item list, one item a line; a click on an item is passed on through onBarnItemClicked.
    /// </summary>
    public partial class BarnItemMenuScroller : DelayScroller
    {
        public Action<string> onBarnItemClicked;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public List<BarnItemData> BarnItems { get; set; }
        public int InitialItemIndex { get; set; }
        public string SelectedItemId { get; set; }

        /// <summary>
        /// Stores the game and view and lets the controller take the item list and starting index;
        /// the lines are not loaded here.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, List<BarnItemData> barnItems, int initialItemIndex)
        {
            Game = game;
            GameView = gameView;
            BarnItemMenuScrollerController.OnInitialize(game, gameView, this, barnItems, initialItemIndex);
        }

        /// <summary>
        /// Lists these items and (re)loads the lines, scrolled to initialItemIndex.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, bool isDelayLoad, List<BarnItemData> barnItems, int initialItemIndex)
        {
            // The state must be stored before DelayScrollerUtil loads the lines, because loading
            // calls back into GetTotalDataCount and InitializeCellView.
            Initialize(game, gameView, barnItems, initialItemIndex);
            DelayScrollerUtil.OnInitialize(this, false, isDelayLoad);
        }

        /// <summary>
        /// Lists the items the barn holds (grown, then crafted).
        /// </summary>
        public void Initialize(CoreGame game, bool isDelayLoad)
        {
            // Only items with a count above zero are kept. Grown items come first, then crafted
            // items, each in template order. An item in both template lists would be listed twice.
            List<BarnItemData> heldItems = new List<BarnItemData>();
            foreach (BarnItemData itemData in ItemData.GetGrowItems())
            {
                if (game.GetBarnItemCount(itemData.templateId) > 0)
                {
                    heldItems.Add(itemData);
                }
            }
            foreach (BarnItemData itemData in ItemData.GetCraftItems())
            {
                if (game.GetBarnItemCount(itemData.templateId) > 0)
                {
                    heldItems.Add(itemData);
                }
            }
            // Always starts scrolled to the first item.
            Initialize(game, GameView, isDelayLoad, heldItems, 0);
        }

        /// <summary>
        /// Gives zero lines while no item list has been set.
        /// </summary>
        public override int GetTotalDataCount() => BarnItems?.Count ?? 0;

        public override int GetInitialScrollToDataIndex() => BarnItemMenuScrollerController.GetInitialScrollToDataIndex(Game, GameView, this);

        public override void InitializeCellView(DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex) => BarnItemMenuScrollerController.InitializeCellView(Game, GameView, this, lineView, cellViewObj, dataCellIndex);

        /// <summary>
        /// The cell count is the number of lines, not of items, and comes from the DelayScroller
        /// base.
        /// </summary>
        public override int GetNumberOfCells(EnhancedScroller scroller) => GetLineCount();

        public override float GetCellViewSize(EnhancedScroller scroller, int dataIndex) => GetLineViewSize();

        public override EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) => DelayScrollerUtil.GetCellView(this, dataIndex);

        public BarnItemMenuCellView GetCellViewByBarnItemId(string barnItemId) => BarnItemMenuScrollerController.GetCellViewByBarnItemId(Game, GameView, this, barnItemId);

        public BarnItemMenuCellView ScrollTo(string barnItemId) => BarnItemMenuScrollerController.ScrollTo(Game, GameView, this, barnItemId);

        public BarnItemMenuCellView ScrollToAndSelectBarnItem(string barnItemId) => BarnItemMenuScrollerController.ScrollToAndSelectBarnItem(Game, GameView, this, barnItemId);
    }
}
