/*
 * Feeds a scroller of every fairy template id. The list is ordered so fairies with higher levels,
 * more shards and lower star requirements come first. OnInitialize builds and sorts the list, sets
 * up the delay scroller and clears the dirty flag. When a fairy changes, the list is re-sorted at
 * once if the parent view has focus; otherwise the list is only marked dirty, and OnFocus reloads
 * it later. The initial scroll target is the first fairy that can be upgraded or unlocked, and
 * ScrollTo maps a fairy id to its line and cell.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class FairyManageScrollerController
    {
        public static void OnInitialize(CoreGame game, FairyManageScroller fairyScroller)
        {
            InitializeData(game, fairyScroller);
            DelayScrollerUtil.OnInitialize(fairyScroller, false, true);
            // Cleared after the first load so the next OnFocus does not reload again.
            fairyScroller.IsDirty = false;
        }

        public static void OnFocus(CoreGame game, FairyManageScroller fairyScroller)
        {
            if (fairyScroller.IsDirty)
            {
                ReloadScroller(game, fairyScroller);
                fairyScroller.IsDirty = false;
            }
        }

        /// <summary>
        /// Scans in sorted order for the first unlocked fairy that can be upgraded, or the first
        /// locked one that can be unlocked. When none matches, dataIndex stays -1 and the result
        /// depends on GetIndexByDataIndex; a failed mapping returns -1.
        /// </summary>
        public static int GetInitialScrollToDataIndex(CoreGame game, CoreGameView gameView, FairyManageScroller fairyScroller)
        {
            int count = fairyScroller.FairyIds.Count;
            int dataIndex = -1;
            for (int i = 0; i < count; ++i)
            {
                if (game.fairyManager.IsFairyUnlocked(fairyScroller.FairyIds[i]))
                {
                    if (game.IsCanUpgradeFairy(fairyScroller.FairyIds[i]))
                    {
                        dataIndex = i;
                        break;
                    }
                }
                else if (game.IsCanUnlockFairy(fairyScroller.FairyIds[i]))
                {
                    dataIndex = i;
                    break;
                }
            }
            int lineIndex;
            int cellIndex;
            if (fairyScroller.GetIndexByDataIndex(dataIndex, out lineIndex, out cellIndex))
            {
                return lineIndex;
            }
            return -1;
        }

        public static void InitializeCellView(CoreGame game, CoreGameView gameView, FairyManageScroller fairyScroller, DelayLineCellView lineView, GameObject cellViewObj, int dataCellIndex)
        {
            FairyManageCellView cellView = cellViewObj.GetComponent<FairyManageCellView>();
            cellView.Initialize(game, gameView, fairyScroller.FairyIds[dataCellIndex]);
            // Removing before adding keeps recycled cell views from collecting duplicate selection
            // handlers.
            cellView.onFairySelected -= fairyScroller.OnFairySelected;
            cellView.onFairySelected += fairyScroller.OnFairySelected;
        }

        public static FairyManageCellView ScrollTo(CoreGame game, CoreGameView gameView, FairyManageScroller fairyScroller, string fairyId)
        {
            int lineIndex;
            int cellIndex;
            if (GetLineIndexByFairyId(fairyScroller, fairyId, out lineIndex, out cellIndex))
            {
                // The line is brought into view first, then its active line view is read and cast
                // to DelayLineCellView to reach the cell.
                fairyScroller.scroller.MakeVisible(lineIndex);
                return (fairyScroller.scroller.GetActiveCellView(lineIndex) as DelayLineCellView).GetCellView<FairyManageCellView>(cellIndex);
            }
            return null;
        }

        public static void OnFairyUpdated(CoreGame game, CoreGameView gameView, FairyManageScroller fairyScroller, string fairyId)
        {
            if (fairyScroller.ParentView.isInFocus)
            {
                ReloadScroller(game, fairyScroller);
            }
            else
            {
                fairyScroller.IsDirty = true;
            }
        }

        /// <summary>
        /// An existing list is cleared and reused, then replaced by the new list SortData returns.
        /// </summary>
        private static void InitializeData(CoreGame game, FairyManageScroller manageScroller)
        {
            if (manageScroller.FairyIds == null)
            {
                manageScroller.FairyIds = new List<string>();
            }
            else
            {
                manageScroller.FairyIds.Clear();
            }

            foreach (FairyUnitData data in FairyUnitData.GetAllFairyData())
            {
                manageScroller.FairyIds.Add(data.templateId);
            }

            manageScroller.FairyIds = SortData(game, manageScroller.FairyIds);
        }

        private static bool GetLineIndexByFairyId(FairyManageScroller fairyScroller, string fairyId, out int lineIndex, out int cellIndex)
        {
            lineIndex = -1;
            cellIndex = -1;
            // A null list or empty id fails before any search; an id not in the list passes -1 on
            // to GetIndexByDataIndex.
            if ((fairyScroller.FairyIds == null) || (string.IsNullOrEmpty(fairyId)))
            {
                return false;
            }
            int dataCellIndex = -1;
            for (int i = 0; i < fairyScroller.FairyIds.Count; ++i)
            {
                if (fairyScroller.FairyIds[i] == fairyId)
                {
                    dataCellIndex = i;
                    break;
                }
            }
            return fairyScroller.GetIndexByDataIndex(dataCellIndex, out lineIndex, out cellIndex);
        }

        private static void ReloadScroller(CoreGame game, FairyManageScroller manageScroller)
        {
            // A reload only re-sorts the ids already held; it does not re-read GetAllFairyData.
            manageScroller.FairyIds = SortData(game, manageScroller.FairyIds);
            DelayScrollerUtil.OnInitialize(manageScroller, false, false);
        }

        private static List<string> SortData(CoreGame game, List<string> fairyIds)
        {
            // sort by allow us to easier to see what is upgradable
            return fairyIds
                .OrderByDescending(id => {
                    // Unowned fairies sort as level 0. For example, levels 3, 1 and an unowned
                    // fairy order as 3, 1, 0, with ties broken by shard count descending, then
                    // starsReq ascending.
                    var u = game.fairyManager.GetFairy(id);
                    if (u == null)
                    {
                        return 0;
                    }
                    return u.lvl;
                })
                .ThenByDescending(id => game.CountFairyShards(id))
                .ThenBy(id => FairyUnitData.GetById(id).starsReq)
                .ToList();
        }
    }
}
