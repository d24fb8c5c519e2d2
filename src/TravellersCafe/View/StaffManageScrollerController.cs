/*
 * Sets up the staff management grid. InitializeData copies the configured staff template ids, in
 * their configured order, into the scroller's StaffIds list, and the delayed scroller setup runs
 * after that. Each cell view is then bound to the id at its data index.
 * GetInitialScrollToDataIndex picks the grid row of the first staff member that needs attention.
 */
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.Util;
using System.Collections.Generic;
using UnityEngine;
using StaffManager = Miraren.TravellersCafe.Model.StaffManager;

namespace Miraren.TravellersCafe.View
{
    public static class StaffManageScrollerController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, StaffManageScroller manageScroller)
        {
            InitializeData(game, manageScroller);

            DelayScrollerUtil.OnInitialize(
                (DelayScroller)manageScroller,
                false,
                true);
        }

        private static void InitializeData(CoreGame game, StaffManageScroller manageScroller)
        {
            // The existing list is cleared and reused if there is one, so earlier ids never stay
            // in it.
            if (manageScroller.StaffIds == null)
            {
                manageScroller.StaffIds = new List<string>();
            }
            else
            {
                manageScroller.StaffIds.Clear();
            }

            foreach (string staffId in CoreGameSettings.GetSettings().staffTemplateIds)
            {
                manageScroller.StaffIds.Add(staffId);
            }
        }

        public static void InitializeCellView(
            CoreGame game,
            CoreGameView gameView,
            StaffManageScroller staffScroller,
            StaffManageLineCellView lineView,
            GameObject cellViewObj,
            int dataCellIndex)
        {
            StaffManageCellView cellView = cellViewObj.GetComponent<StaffManageCellView>();

            cellView.Initialize(game, gameView, staffScroller.StaffIds[dataCellIndex]);

            // Removing the same method-group delegate before adding it keeps one subscription per
            // cell when a pooled cell is initialized again.
            cellView.onStaffSelected -= staffScroller.OnStaffSelected;
            cellView.onStaffSelected += staffScroller.OnStaffSelected;
        }

        public static int GetInitialScrollToDataIndex(
            CoreGame game,
            CoreGameView gameView,
            StaffManageScroller manageScroller)
        {
            if (manageScroller.StaffIds != null)
            {
                for (int staffIdx = 0; staffIdx < manageScroller.StaffIds.Count; staffIdx++)
                {
                    string staffId = (string)manageScroller.StaffIds[staffIdx];
                    // A staff member counts as owned when the staff manager returns an entry for
                    // it. Owned staff qualify if a skin upgrade is available, and unowned staff
                    // qualify if they can be unlocked.
                    if (game.staffManager.Get(staffId) != null)
                    {
                        if (StaffUtil.IsCanUpgradeSkinForStaff(game, staffId))
                        {
                            // The data index is turned into a row. With 3 columns, index 7 gives
                            // row 2.
                            return Mathf.FloorToInt((float)staffIdx / (float)manageScroller.GetColumnCount());
                        }
                    }
                    else
                    {
                        if (game.IsCanUnlockStaff(staffId, true))
                        {
                            return Mathf.FloorToInt((float)staffIdx / (float)manageScroller.GetColumnCount());
                        }
                    }
                }
            }

            // Returns -1 when the list is null or no staff member qualifies.
            return -1;
        }
    }
}
