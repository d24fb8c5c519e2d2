/*
 * Static logic for the barn item menu scroller. The item list, the initial index and the selected
 * item id are stored on the scroller object. Cell views are built on demand by data index, and
 * their lock state and selection highlight are derived afresh each time. Every cell's click is
 * routed to the scroller's own handler. Item ids are mapped to list indices by linear search.
 * Scrolling uses that index to make the row visible before fetching its active cell view, which
 * can be null when the row is not active.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
public static class BarnItemMenuScrollerController
{
    //-----------------------------------------------
    // Initialize
    //-----------------------------------------------

    //--------------------------------------
    public static void OnInitialize(CoreGame game, CoreGameView gameView, 
        BarnItemMenuScroller scroller, List<BarnItemData> barnItems, int initialItemIndex)
    {
        scroller.BarnItems = barnItems;
        // Negative starting indices are clamped to 0, so -1 starts the list at its first item.
        scroller.InitialItemIndex = Mathf.Max(0, initialItemIndex);
    }


    //--------------------------------------
    // IDelayEnrollCellViewInitializer
    public static int GetInitialScrollToDataIndex(CoreGame game, CoreGameView gameView, BarnItemMenuScroller scroller)
    {
        return scroller.InitialItemIndex;
    }

    //--------------------------------------
    // ICellViewInitializer
    public static void InitializeCellView(CoreGame game, CoreGameView gameView, 
        BarnItemMenuScroller scroller, DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
    {
        var cellView = cellViewObj.GetComponent<BarnItemMenuCellView>();
        var itemId = scroller.BarnItems[dataCellIndex]?.templateId;
        cellView.Initialize(game, gameView, itemId, IsBarnItemUnlocked(game, itemId));
        // Selection is recomputed from SelectedItemId on every initialization, so a cell view
        // initialized again for another index does not keep a stale highlight.
        cellView.SetIsSelected(scroller.SelectedItemId == itemId);
        cellView.onBarnItemClicked -= scroller.onBarnItemClicked; // 중복 방지
        cellView.onBarnItemClicked += scroller.onBarnItemClicked;
    }


    //--------------------------------------
    public static BarnItemMenuCellView GetCellViewByBarnItemId(CoreGame game, CoreGameView gameView, 
        BarnItemMenuScroller scroller, string barnItemId)
    {
        int itemIndex = GetDataIndexByBarnItemId(game, gameView, scroller, barnItemId);
        // Each line view holds its barn item cell at position 0. If the row is not an active
        // DelayLineCellView, the cast yields null and so does this method.
        var lineView = scroller.scroller.GetActiveCellView(itemIndex) as DelayLineCellView;
        if (lineView != null)
        {
            var itemView = lineView.GetCellView<BarnItemMenuCellView>(0);
            return itemView;
        }
        return null;
    }


    //--------------------------------------
    public static BarnItemMenuCellView ScrollTo(CoreGame game, CoreGameView gameView, 
        BarnItemMenuScroller scroller, string barnItemId)
    {
        int itemIndex = GetDataIndexByBarnItemId(game, gameView, scroller, barnItemId);
        scroller.scroller.MakeVisible(itemIndex, scroller.scroller.snapTweenType, scroller.scroller.snapTweenTime);

        // The cell lookup runs after MakeVisible; if the row is still not active, null is
        // returned.
        return GetCellViewByBarnItemId(game, gameView, scroller, barnItemId);
    }


    //--------------------------------------
    public static BarnItemMenuCellView ScrollToAndSelectBarnItem(CoreGame game, CoreGameView gameView, 
        BarnItemMenuScroller scroller, string barnItemId)
    {
        // The old selection is cleared through its own cell view; if that cell is not active the
        // null-conditional skips it, and InitializeCellView re-derives its highlight when it is
        // built again.
        if (!string.IsNullOrEmpty(scroller.SelectedItemId))
            GetCellViewByBarnItemId(game, gameView, scroller, scroller.SelectedItemId)?.SetIsSelected(false);

        int itemIndex = GetDataIndexByBarnItemId(game, gameView, scroller, barnItemId);
        scroller.scroller.MakeVisible(itemIndex, scroller.scroller.snapTweenType, scroller.scroller.snapTweenTime);
        var cellView = GetCellViewByBarnItemId(game, gameView, scroller, barnItemId);
        cellView?.SetIsSelected(true);

        // SelectedItemId is stored even when no cell view was found, so a cell built later for
        // that id comes up selected via InitializeCellView.
        scroller.SelectedItemId = barnItemId;

        return cellView;
    }


    //-----------------------------------------------
    // Utilities
    //-----------------------------------------------

    //--------------------------------------
    public static bool IsBarnItemUnlocked(CoreGame game, string barnItemId)
    {
        var itemData = ItemData.GetItemById(barnItemId) as BarnItemData;
        // A GrowItemData or CraftItemData picks the matching unlock check; anything else,
        // including an id that is not a BarnItemData, counts as locked.
        if (itemData is GrowItemData)
            return game.IsGrowItemUnlocked(barnItemId); 
        else if (itemData is CraftItemData)
            return game.IsCraftItemUnlocked(barnItemId);

        return false;
    }

    static int GetDataIndexByBarnItemId(CoreGame game, CoreGameView gameView, BarnItemMenuScroller scroller, string barnItemId)
    {
        if (scroller.BarnItems != null)
        {
            for (int i = 0; i < scroller.BarnItems.Count; ++i)
            {
                if (scroller.BarnItems[i].templateId == barnItemId)
                    return i;
            }
        }
        // -1 means not found, including when BarnItems is null; callers pass it straight to the
        // scroller.
        return -1;
    }
}
}
