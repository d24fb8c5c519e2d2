/*
 * Backs the grid used to pick source equipment for a level-up. It lists the slot's other items in
 * the same order as GearScrollerExt and tracks the picked ids in SelectedGearIds. Clicking a cell
 * toggles its id, updates that cell if it is active, and raises onGearSelectChanged. While the
 * scroller is not interactable, only already selected cells stay clickable, so picks can be undone
 * but not added. UpdateCell applies the same rule to cells bound later, as the grid recycles them.
 */
using Miraren.UI;
using Miraren.AdorableGarden.Model;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Template;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class GearSelectScrollerExt
    {
        /// <summary>
        /// The target gear is looked up only to find its slot; an unknown gid logs an error and
        /// leaves the scroller unchanged. Interactability is applied after initializing so the
        /// active cells get the current flag.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, GearSelectScroller scroller, bool isDelayLoad, long gearId, bool isInteractable)
        {
            Equipment equipment = game.gearManager.GetEquipment(gearId);
            if(equipment == null)
            {
                SkyDebug.LogError("[GearSelectScroller].Initialize Invalid equipment " + gearId.ToString());
                return;
            }
            GearTemplate template = GearTemplate.GetById(equipment.templateId);
            scroller.Initialize(game, gameView, template.slot, isDelayLoad);
            scroller.SetIsInteractable(isInteractable);
        }

        public static void SetIsInteractable(GardenGame game, GardenGameView gameView, GearSelectScroller scroller, bool isInteractable)
        {
            scroller.IsInteractable = isInteractable;
            var cells = scroller.GetActiveCells();
            foreach (IEnhancedGridCell cell in cells)
            {
                GearSelectCell selectCell = cell as GearSelectCell;
                if (isInteractable)
                {
                    selectCell?.SetIsInteractable(true);
                }
                else
                {
                    // When locking, selected cells stay interactable so the player can still
                    // remove them.
                    bool gearSelected = IsGearSelected(scroller, selectCell.GearId);
                    selectCell?.SetIsInteractable(gearSelected);
                }
            }
        }

        /// <summary>
        /// The gear being levelled is removed from its own source list so it cannot be fed into
        /// itself.
        /// </summary>
        public static void InitializeData(GardenGame game, GardenGameView gameView, GearSelectScroller scroller)
        {
            List<long> gidList = game.gearManager.GetGidsBySlot(scroller.GearSlot);
            gidList.Remove(scroller.GearId);
            // ! It is VERY important we Sort the data in the same order as the scroller.cs cell
            //    For example, in the build cell,if we sort by level, there will also need to be a sorting call in the SCROLLER !!
            gidList.Sort((long g1, long g2) =>
            {
                return GearScrollerExt.GearSortComparison(game, g1, g2);
            });
            scroller.GearIds = gidList;

            // Reloading drops any selection. Listeners are notified only if something was actually
            // selected, so the preview resets to no gain without a redundant callback.
            bool selectionChanged = scroller.SelectedGearIds.Count != 0;
            scroller.SelectedGearIds.Clear();
            if (selectionChanged)
            {
                scroller.onGearSelectChanged?.Invoke();
            }
        }

        /// <summary>
        /// Allow updating the cell at a specific position.
        /// </summary>
        public static void UpdateCell(
            GardenGame game,
            GardenGameView gameView,
            GearSelectScroller scroller,
            echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid,
            IEnhancedGridCell cell,
            int dataIndex, //The dataIndex used for the first cell of the group
            int repeatIndex, //The index of the cell in the group (always zero if not using repeat count)
            CellLayout cellLayout,
            GroupLayout groupLayout
            )
        {
            GearSelectCell gearCell = cell as GearSelectCell;
            // The grid reuses cells for different indexes, so selection and interactability are
            // reapplied from the scroller's state after binding the gid, rather than kept on the
            // cell.
            long gid = scroller.GearIds[dataIndex];
            gearCell.Initialize(game, gameView, gid);
            bool gearSelected = IsGearSelected(scroller, gid);
            gearCell.SetIsSelected(gearSelected);
            if (scroller.IsInteractable)
            {
                gearCell.SetIsInteractable(true);
            }
            else
            {
                gearCell.SetIsInteractable(gearSelected);
            }
            //Let's update the cell using the data at our specified index.
            gearCell.onClick = null;
            // Clearing onClick first keeps a recycled cell from toggling a gid from an earlier
            // binding.
            gearCell.onClick += clickedGid =>
            {
                OnGearButtonSelected(scroller, clickedGid);
            };
        }


        /// <summary>
        /// Uses the same first-match search by template id as GearScrollerExt.MakeVisible, applied
        /// to this list without the target gear.
        /// </summary>
        public static void MakeVisible(GardenGame game, GardenGameView gameView, GearSelectScroller scroller, string gearTemplateId)
        {
            if (scroller.GearIds == null)
            {
                return;
            }
            int dataIndex = -1;
            for (int i = 0; i < scroller.GearIds.Count; ++i)
            {
                long gid = scroller.GearIds[i];
                Equipment equipment = game.gearManager.GetEquipment(gid);
                if (equipment.templateId == gearTemplateId)
                {
                    dataIndex = i;
                    break;
                }
            }
            if (dataIndex < 0)
            {
                SkyDebug.LogWarning("[GearSelectScrollerExt].MakeVisible Gear not found: " + gearTemplateId);
                return;
            }
            scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(dataIndex);
        }

        public static GearSelectCell GetGearCellByGearTemplateId(GardenGame game, GardenGameView gameView, GearSelectScroller scroller, string templateId)
        {
            var cells = scroller.GetActiveCells();
            foreach (IEnhancedGridCell cell in cells)
            {
                GearSelectCell gearCell = cell as GearSelectCell;
                long gearId = gearCell.GearId;
                Equipment equipment = game.gearManager.GetEquipment(gearId);
                if (equipment.templateId == templateId)
                {
                    return gearCell;
                }
            }
            return null;
        }

        private static bool IsGearSelected(GearSelectScroller scroller, long gid)
        {
            if(scroller.SelectedGearIds != null)
            {
                return scroller.SelectedGearIds.Contains(gid);
            }
            return false;
        }

        /// <summary>
        /// Remove returns true when the gid was already picked, which turns the click into a
        /// deselect; otherwise the gid is added. The cell may be null when it is not active, but
        /// the selection list and the change callback are updated either way.
        /// </summary>
        private static void OnGearButtonSelected(GearSelectScroller scroller, long gid)
        {
            int dataIndex = GetDataIndexByGearId(scroller, gid);
            GearSelectCell selectCell = scroller.GetActiveCellByDataIndex(dataIndex) as GearSelectCell;
            
            if (scroller.SelectedGearIds.Remove(gid))
            {
                selectCell?.SetIsSelected(false);
            }
            else
            {
                scroller.SelectedGearIds.Add(gid);
                selectCell?.SetIsSelected(true);
            }
            scroller.onGearSelectChanged?.Invoke();
        }

        /// <summary>
        /// Linear search through GearIds. It returns -1 when the gid is absent or no data is
        /// loaded.
        /// </summary>
        private static int GetDataIndexByGearId(GearSelectScroller scroller, long gid)
        {
            if (scroller.GearIds != null)
            {
                for (int i = 0; i < scroller.GearIds.Count; ++i)
                {
                    if (scroller.GearIds[i] == gid)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
