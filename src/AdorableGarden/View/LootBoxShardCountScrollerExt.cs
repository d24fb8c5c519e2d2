/*
 * Builds the rows of a loot box's shard-count table for a grid scroller: each row shows a shard
 * count and its percentage chance, taken from the template's weighted shard-count entries.
 * InitializeData fills scroller.CellDatas with CellDataType entries. GetCellCount reports how many
 * there are, or zero before any data exists. UpdateCell reads one entry by index to fill a
 * LootBoxShardCountCell, so InitializeData must run before the grid asks for cells. The other
 * lifecycle hooks do nothing.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.Util;
using Miraren.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    public static class LootBoxShardCountScrollerExt
    {
        /// <summary>
        /// One grid row: count is the shard amount decoded from the entry's key, and chance is the
        /// entry's share of all weights as a fraction from 0 to 1.
        /// </summary>
        public class CellDataType
        {
            public int count;
            public float chance;
        }

        public static void PreInitialize(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller)
        {
            
        }

        public static void OnInitialize(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller, bool isDelayLoad)
        {
            
        }

        public static void InitializeData(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller)
        {
            // The list is reused and emptied, so initializing again replaces the rows instead of
            // appending to them.
            if (scroller.CellDatas == null)
            {
                scroller.CellDatas = new List<object>();
            }
            else
            {
                scroller.CellDatas.Clear();
            }

            StringIntPair[] shardCountTimes = LootboxGardenAISubControllerExt.GetShardCountTimes(scroller.LootboxTemplateId);
            if (shardCountTimes != null)
            {
                // The first pass sums all weights so the second pass can turn each weight into a
                // fraction; for weights 1 and 3 the total is 4.
                int totalTimes = 0;

                foreach (StringIntPair chance in shardCountTimes)
                {
                    int times = chance.value;
                    totalTimes += times;
                }

                foreach (StringIntPair chance in shardCountTimes)
                {
                    // Shard count text
                    int count = LootboxGardenAISubControllerExt.GetShardCountByChar(chance.key[0]);

                    // Chance text
                    float chanceValue = (float)chance.value / totalTimes;

                    // Chance is weight over total, so weights 1 and 3 give rows of 0.25 and 0.75.
                    // Only the first character of the key picks the shard count.
                    CellDataType cellData = new CellDataType()
                    {
                        count = count,
                        chance = chanceValue,
                    };

                    scroller.CellDatas.Add(cellData);
                }
            }
            
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller)
        {
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller)
        {
            
        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller, echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid)
        {
            return scroller.CellDatas == null ? 0 : scroller.CellDatas.Count;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, LootBoxShardCountScroller scroller, echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid, echo17.EnhancedUI.EnhancedGrid.IEnhancedGridCell cell, int dataIndex, int repeatIndex, echo17.EnhancedUI.EnhancedGrid.CellLayout cellLayout, echo17.EnhancedUI.EnhancedGrid.GroupLayout groupLayout)
        {
            // An index past the current data is ignored rather than read.
            if (scroller.CellDatas == null || dataIndex >= scroller.CellDatas.Count)
            {
                return;
            }

            CellDataType cellData = scroller.CellDatas[dataIndex] as CellDataType;
            LootBoxShardCountCell shardCountCell = cell as LootBoxShardCountCell;

            // Odd rows show the background, which gives alternating stripes.
            shardCountCell.background.SetActive(dataIndex % 2 == 1);
            shardCountCell.shardCountText.SetText(StringUtil.ToString(cellData.count));
            // The chance is rounded to a whole percent before formatting, so 0.254 becomes 25 and
            // appears as 25.0 inside the localized percent string.
            shardCountCell.chanceText.SetText((string)(new StringParamLoc(I2.Loc.ScriptLocalization.Common.Percent, Mathf.RoundToInt(cellData.chance * 100f).ToString("0.0"))));
        }
    }
}
