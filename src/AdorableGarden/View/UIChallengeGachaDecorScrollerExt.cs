/*
 * Supplies data and cells for a grid listing the decor items a challenge gacha can drop.
 * InitializeData picks the gacha lootbox, keeps catalog decor ids whose tags overlap the lootbox's
 * tag, and sorts them. The grid then calls GetCellCount and GetCellPrefab, and UpdateCell binds
 * each id to a decor info component. OnInitialize and OnPostInitialize do nothing.
 */
using System;
using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class UIChallengeGachaDecorScrollerExt
    {
        public static void OnInitialize(HouseGame game, HouseGameView gameView, UIChallengeGachaDecorScroller scroller, bool isDelayLoad)
        {
        }

        public static void InitializeData(HouseGame game, HouseGameView gameView, UIChallengeGachaDecorScroller scroller)
        {
            // A missing gacha lootbox, or one that is not a decor lootbox, empties the list, so
            // the grid shows zero cells.
            var lootbox = LootboxTemplate.GetLootboxTemplateById(ChallengeHouseAISubControllerExt.GetGachaLootbox()?.dropType);
            if (!(lootbox is DecorLootboxTemplate decorGachaTemplate))
            {
                scroller.CellDatas?.Clear();
                return;
            }

            // The list object is reused and cleared when present, so repeated calls never append
            // to old ids.
            if (scroller.CellDatas is null)
            {
                scroller.CellDatas = new List<object>();
            }
            else
            {
                scroller.CellDatas.Clear();
            }

            var tag = decorGachaTemplate.tag;
            // Candidate decor comes from the keys of the catalog house's decorCount; without that
            // template the list stays empty.
            var catalogHouse = HouseTemplate.GetById("CatalogHouseTemplate");
            if (catalogHouse != null)
            {
                foreach (var decor in catalogHouse.decorCount)
                {
                    var decorTemplate = HouseDecorTemplate.GetById(decor.key);
                    // Tags are combined as flags: a decor is kept when it shares any flag with the
                    // lootbox, e.g. lootbox tag A|B keeps decor tagged B or B|C but not decor
                    // tagged only C.
                    if (decorTemplate != null && (tag & decorTemplate.decorTag) != HouseDecorTags.None)
                    {
                        scroller.CellDatas.Add(decor.key);
                    }
                }
            }

            // Ids are stored as objects, so the comparison casts them back to strings.
            scroller.CellDatas.Sort((d1, d2) =>
            {
                return DecorSortCompare(game,(string)d1, (string)d2);
            });
        }

        public static void OnPostInitialize(HouseGame game, HouseGameView gameView, UIChallengeGachaDecorScroller scroller)
        {
        }

        public static EnhancedGridCell GetCellPrefab(HouseGame game, HouseGameView gameView, UIChallengeGachaDecorScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        public static int GetCellCount(HouseGame game, HouseGameView gameView, UIChallengeGachaDecorScroller scroller, EnhancedGrid grid)
        {
            // A list that was never built counts as zero cells.
            return scroller.CellDatas?.Count ?? 0;
        }

        public static void UpdateCell(HouseGame game, HouseGameView gameView, UIChallengeGachaDecorScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            // dataIndex indexes straight into CellDatas, so it must be below the value
            // GetCellCount returned.
            var decorTemplateId = scroller.CellDatas[dataIndex] as string;
            (cell as EnhancedGridCell).GetComponent<UIHouseDecorInfo>().Initialize(game, gameView, decorTemplateId);
        }

        /// <summary>
        /// Orders null ids after non-null ones, then by decorSubType, then by templateId; e.g. two
        /// decor items of the same subtype are ordered by their template ids.
        /// </summary>
        private static int DecorSortCompare(HouseGame game, string decorTemplateId1, string decorTemplateId2)
        {
            var decorTemplate1 = HouseDecorTemplate.GetById(decorTemplateId1);
            var decorTemplate2 = HouseDecorTemplate.GetById(decorTemplateId2);

            // 둘중 하나는 null
            if (decorTemplateId1 == null && decorTemplateId2 == null)
            {
                return 0;
            }
            if (decorTemplateId1 == null)
            {
                return 1;
            }
            if (decorTemplateId2 == null)
            {
                return -1;
            }

            if (decorTemplate1.decorSubType != decorTemplate2.decorSubType)
            {
                return decorTemplate1.decorSubType.CompareTo(decorTemplate2.decorSubType);
            }
            return decorTemplate1.templateId.CompareTo(decorTemplate2.templateId);
        }
    }
}
