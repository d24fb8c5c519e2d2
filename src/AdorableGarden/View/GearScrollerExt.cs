/*
 * Feeds a grid scroller that lists the player's equipment for one gear slot. InitializeData loads
 * the slot's ids from the gear manager and orders them with GearSortComparison. The grid callbacks
 * then read GearIds to count cells, pick the gear or blueprint prefab for each index, and bind
 * each cell so a click opens the gear info view. MakeVisible and GetGearCellByGearTemplateId both
 * find the first entry with a given template id: the first scrolls the grid to it by data index,
 * and the second searches only the currently active cells. GearSelectScrollerExt reuses
 * GearSortComparison, so both lists share one order.
 */
using Miraren.UI;
using Miraren.AdorableGarden.Model;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Template;
using System.Collections.Generic;
using System;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class GearScrollerExt
    {
        /// <summary>
        /// The slot's id list is sorted in place and stored as GearIds. The grid callbacks below
        /// index into it by data index.
        /// </summary>
        public static void InitializeData(GardenGame game, GardenGameView gameView, GearScroller scroller)
        {
            List<long> gidList = game.gearManager.GetGidsBySlot(scroller.GearSlot);
            gidList.Sort((long g1, long g2) =>
            {
                return GearSortComparison(game, g1, g2);
            });
            scroller.GearIds = gidList;
            SkyDebug.LogWarning("[GearScrollerExt].InitializeData GearSlot: " + scroller.GearSlot.ToString() + " has " + gidList.Count.ToString());
        }

        public static void OnPostInitialize(GardenGame game, GardenGameView gameView, GearScroller scroller)
        {
        }

        public static void Refresh(GardenGame game, GardenGameView gameView, GearScroller scroller)
        {

            scroller.Initialize(game, gameView, scroller.GearSlot, false);
        }

        /// <summary>
        /// Searches the data, not the cells, so the grid can scroll to items whose cells are not
        /// yet active. A null list or a missing template id does nothing beyond a warning.
        /// </summary>
        public static void MakeVisible(GardenGame game, GardenGameView gameView, GearScroller scroller, string gearTemplateId)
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
                SkyDebug.LogWarning("[GearScrollerExt].MakeVisible Gear not found: " + gearTemplateId);
                return;
            }
            scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(dataIndex);
        }

        /// <summary>
        /// Only active cells are searched, so an item that is off-screen returns null even when it
        /// exists in GearIds.
        /// </summary>
        public static GearCell GetGearCellByGearTemplateId(GardenGame game, GardenGameView gameView, GearScroller scroller, string templateId)
        {
            var cells = scroller.GetActiveCells();
            foreach (IEnhancedGridCell cell in cells)
            {
                GearCell gearCell = cell as GearCell;
                long gearId = gearCell.GearId;
                Equipment equipment = game.gearManager.GetEquipment(gearId);
                if (equipment.templateId == templateId)
                {
                    return gearCell;
                }
            }
            return null;
        }

        /// <summary>
        /// Return the cell we want to use for the data at a given dataIndex.
        /// </summary>
        public static EnhancedGridCell GetCellPrefab(GardenGame game, GardenGameView gameView, GearScroller scroller, int dataIndex)
        {
            // These conditions are only logged for diagnosis.
            if(scroller.GearIds == null)
            {
                SkyDebug.LogWarning("[GearScrollerExt].GetCellPrefab GearIds is null!");
            }else if(dataIndex >= scroller.GearIds.Count)
            {
                SkyDebug.LogWarning(string.Format("[{0}].GetCellPrefab dataIndex {1} but count is {2}", nameof(GearScrollerExt), dataIndex, scroller.GearIds.Count));
            }
            long gearId = scroller.GearIds[dataIndex];
            Equipment equipment = game.gearManager.GetEquipment(gearId);
            // Gear entries use the gear cell prefab, and all other equipment uses the blueprint
            // prefab.
            if(equipment is Gear)
            {
                return scroller.gearCellPrefab;
            }
            return scroller.blueprintCellPrefab;
        }

        /// <summary>
        /// Return the number of cells we want to display in the grid.
        /// </summary>
        public static int GetCellCount(GardenGame game, GardenGameView gameView, GearScroller scroller, echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid)
        {
            // A scroller with no loaded data reports zero cells, so the grid does not index
            // GearIds.
            int cellCount = 0;
            if (scroller.GearIds == null)
            {
                cellCount = 0;
            }
            else
            {
                cellCount = scroller.GearIds.Count;
            }
            return cellCount;
        }

        /// <summary>
        /// Allow updating the cell at a specific position.
        /// </summary>
        public static void UpdateCell(
            GardenGame game,
            GardenGameView gameView,
            GearScroller scroller,
            echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid,
            IEnhancedGridCell cell,
            int dataIndex, //The dataIndex used for the first cell of the group
            int repeatIndex, //The index of the cell in the group (always zero if not using repeat count)
            CellLayout cellLayout,
            GroupLayout groupLayout
            )
        {
            //Let's update the cell using the data at our specified index.
            (cell as GearCell).Initialize(game, gameView, scroller.GearIds[dataIndex]);
            (cell as GearCell).onClick = null;
            (cell as GearCell).onClick += gid =>
            {
                // onClick is cleared before this handler is added, so a cell reused for another
                // index keeps a single handler that acts on the gid it reports.
                OnCellClick(game, gameView, gid);
            };
        }

        /// <summary>
        /// Orders ids for display. Ids whose equipment is missing go last, and equipped items come
        /// first. Next, rarity sorts in descending enum order, then template ids by string
        /// comparison. Within one template, Gear sorts by higher level first, then higher xp, and
        /// blueprints come after non-blueprints. Identical ids return 0 at once.
        /// </summary>
        public static int GearSortComparison(GardenGame game, long gearId1, long gearId2)
        {
            if (gearId1 == gearId2)
            {
                return 0;
            }
            Equipment gear1 = game.gearManager.GetEquipment(gearId1);
            Equipment gear2 = game.gearManager.GetEquipment(gearId2);
            if (gear1 == null)
            {
                if (gear2 == null)
                {
                    return 0;
                }
                return 1;
            }
            else
            {
                if (gear2 == null)
                {
                    return -1;
                }
            }
            bool isEquipped1 = game.IsGearEquipped(gearId1);
            bool isEquipped2 = game.IsGearEquipped(gearId2);
            if (isEquipped1 != isEquipped2)
            {
                if (isEquipped1)
                {
                    return -1;
                }
                return 1;
            }
            GearTemplate gearTemplate1 = GearTemplate.GetById(gear1.templateId);
            GearTemplate gearTemplate2 = GearTemplate.GetById(gear2.templateId);
            GearRarity rarity1 = gearTemplate1.rarity;
            GearRarity rarity2 = gearTemplate2.rarity;
            if (rarity1 != rarity2)
            {
                return rarity2.CompareTo(rarity1);
            }
            if (gear1.templateId != gear2.templateId)
            {
                return gear1.templateId.CompareTo(gear2.templateId);
            }

            if (gear1 is Gear && gear2 is Gear)
            {
                Gear g1 = gear1 as Gear;
                Gear g2 = gear2 as Gear;
                int lvl1 = g1.lvl;
                int lvl2 = g2.lvl;
                if (lvl1 != lvl2)
                {
                    // For two Gears of the same template, level 5 sorts before level 3.
                    return lvl2.CompareTo(lvl1);
                }
                IdleNum xp1 = g1.xp;
                IdleNum xp2 = g2.xp;
                if (xp1 != xp2)
                {
                    // Xp is truncated to int before comparing, so two values that differ only in
                    // their fractions fall through as equal.
                    return ((int)(double)xp2).CompareTo((int)(double)xp1);
                }
            }
            // These checks are reached for the same template and equal Gear keys, or when either
            // item is not a Gear; they place blueprints after non-blueprints.
            if (gear1 is Blueprint && !(gear2 is Blueprint)) return 1;
            if (gear2 is Blueprint && !(gear1 is Blueprint)) return -1;
            return 0;
        }

        /// <summary>
        /// Gids that no longer map to equipment are ignored, so clicking a stale cell does nothing.
        /// </summary>
        private static void OnCellClick(GardenGame game, GardenGameView gameView, long gid)
        {
            Equipment equipment = game.gearManager.GetEquipment(gid);
            if (equipment != null)
            {
                UIGearInfoButtonExt.OpenGearInfoView(game, gameView, equipment.templateId, gid, showTemplateInfoOnly: false);
            }
        }
    }
}
