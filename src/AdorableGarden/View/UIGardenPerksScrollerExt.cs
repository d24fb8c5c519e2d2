/*
 * Adapts the garden's manual perk list to a grid. Each cell index is a position in the game's perk
 * list, which is read again on every call. Each cell's buy request is rewired on update to report
 * its data index, and the scroller passes that index on through its own onPerkBuyRequested
 * callback.
 */
using DG.Tweening;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.View;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIGardenPerksScrollerExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller, bool isDelayLoad)
        {

        }

        public static void InitializeData(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller)
        {

        }

        public static void Refresh(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller)
        {
            // Refresh re-runs the scroller's own Initialize rather than updating cells one by one.
            scroller.Initialize(game, gameView, false, true);
        }

        /// <summary>
        /// Only cells currently on screen are updated; others pick up their alert state when
        /// UpdateCell runs for them.
        /// </summary>
        public static void RefreshAlerts(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller)
        {
            foreach(IEnhancedGridCell cell in scroller.GetActiveCells())
            {
                UIGardenPerkCell perkCell = cell as UIGardenPerkCell;
                if (perkCell != null)
                {
                    UIGardenPerkCellExt.UpdateAlert(game, gameView, perkCell);
                }
            }
        }

        public static EnhancedGridCell GetCellPrefab(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        public static int GetCellCount(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller, EnhancedGrid grid)
        {
            List<AutoUpgradeOption> perkList = game.GetManualPerkList();
            // A null perk list counts as an empty grid.
            return (perkList != null) ? perkList.Count : 0;
        }

        public static void UpdateCell(GardenGame game, GardenGameView gameView, UIGardenPerksScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            List<AutoUpgradeOption> perkList = game.GetManualPerkList();
            UIGardenPerkCell perkCell = cell as UIGardenPerkCell;
            AutoUpgradeOption perk = perkList[dataIndex];
            perkCell.Initialize(game, gameView, perkList[dataIndex]);
            // Clearing before adding stops a reused cell from firing the handlers of the perks it
            // showed before.
            perkCell.onBuyRequested = null;
            // The lambda captures this update's perk and index, so a click reports the index the
            // cell was built with.
            perkCell.onBuyRequested += () => OnPerkBuyRequested(scroller, perk, dataIndex);
        }

        private static void OnPerkBuyRequested(UIGardenPerksScroller scroller, AutoUpgradeOption perk, int dataIndex)
        {
            SkyDebug.Log(string.Format("[UIGardenPerksScrollerExt].OnPerkBuyRequested [{0}]", perk));
            if (scroller.onPerkBuyRequested != null)
            {
                scroller.onPerkBuyRequested(dataIndex);
            }
        }

        /// <summary>
        /// Both lookups match the perk by its position in a fresh copy of the perk list.
        /// </summary>
        public static void ScrollTo(GardenGame game, UIGardenPerksScroller scroller, AutoUpgradeOption perk)
        {
            int perkIndex = game.GetManualPerkList().IndexOf(perk);
            scroller.enhancedGrid.JumpToDataIndex(perkIndex);
        }

        public static UIGardenPerkCell GetCell(GardenGame game, UIGardenPerksScroller scroller, AutoUpgradeOption perk)
        {
            int perkIndex = game.GetManualPerkList().IndexOf(perk);
            return scroller.GetActiveCellByDataIndex(perkIndex) as UIGardenPerkCell;
        }
    }
}
