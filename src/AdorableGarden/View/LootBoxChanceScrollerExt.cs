/*
 * Builds the data behind the loot box chance list. For a loot box template it turns the possible
 * drops into one flat list, where each header entry (carrying a rarity and a chance) is followed
 * by the outfits of that rarity. The grid then asks GetCellCount, GetCellPrefab and UpdateCell for
 * each index. Each of these tells headers from outfits by whether the entry has an outfit id.
 * InitializeData must run before the grid draws, and its list is reused and cleared across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.UI;
using Miraren.View;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    public static class LootBoxChanceScrollerExt
    {
        #region public
        
        /// <summary>
        /// One entry in the list. A header has no outfitTemplateId and uses rarity and
        /// singleChance; an outfit entry sets only outfitTemplateId.
        /// </summary>
        private class CellDataType
        {
            public string outfitTemplateId;
            public GearRarity rarity;
            public int singleChance;
        }

        public static void PreInitialize(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller)
        {
        }

        public static void OnInitialize(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller
            , bool isDelayLoad)
        {
        }

        public static void InitializeData(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller)
        {
            // Reuses the existing list when there is one. An unknown template leaves the list
            // empty, so the grid shows no cells.
            if (scroller.CellDatas == null)
            {
                scroller.CellDatas = new List<object>();
            }
            else
            {
                scroller.CellDatas.Clear();
            }

            LootboxTemplate template = LootboxTemplate.GetLootboxTemplateById(scroller.LootboxTemplateId);
            if (template == null)
            {
                return;
            }

            LootChest[] chests = template.lootDef;
            StringIntPair[] possibleDrops = LootboxGardenAISubControllerExt.GetPossibleDrops(game, scroller.LootboxTemplateId);
            if (possibleDrops != null)
            {
                // A header is added each time rarity differs from the previous drop, so drops must
                // arrive grouped by rarity. Starting from no rarity means the first drop always gets a
                // header.
                GearRarity? lastRarity = null;
                // A new header is added only when the rarity changes, so drops of one rarity must
                // arrive next to each other to share a header.
                for (int i = 0; i < possibleDrops.Length; i++)
                {
                    string outfitId = possibleDrops[i].key;
                    OutfitTemplate outfitTemplate = OutfitTemplate.GetById(outfitId);
                    if (outfitTemplate == null)
                    {
                        // Drops with no outfit template are skipped entirely and get neither a
                        // header nor a cell.
                        continue;
                    }

                    GearRarity rarity = outfitTemplate.rarity;
                    // Drops listed among the template's featured ids are grouped under Featured
                    // rather than under their own rarity.
                    if (template.featuredIds != null && template.featuredIds.Contains(outfitId))
                    {
                        rarity = GearRarity.Featured;
                    }

                    if (rarity != lastRarity)
                    {
                        // The header's chance is taken from the first drop of each group and
                        // stands for one item of that group.
                        int singleChance = possibleDrops[i].value;
                        scroller.CellDatas.Add(new CellDataType()
                        {
                            rarity = rarity,
                            singleChance = singleChance,
                        });
                        lastRarity = rarity;
                    }
                    
                    scroller.CellDatas.Add(new CellDataType()
                    {
                        outfitTemplateId = outfitTemplate.templateId,
                    });
                }
            }
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller)
        {
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller)
        {
        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView,
            LootBoxChanceScroller scroller, int dataIndex)
        {
            // Entries without an outfit id are headers. Missing data or an out-of-range index
            // falls through to the normal cell prefab.
            if (scroller.CellDatas != null && dataIndex < scroller.CellDatas.Count
                                           && string.IsNullOrEmpty(
                                               (scroller.CellDatas[dataIndex] as CellDataType).outfitTemplateId))
            {
                return scroller.headerPrefab;
            }
            else
            {
                return scroller.cellPrefab;
            }
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller,
            EnhancedGrid grid)
        {
            if (scroller.CellDatas == null)
            {
                return 0;
            }

            return scroller.CellDatas.Count;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, LootBoxChanceScroller scroller,
            EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout,
            GroupLayout groupLayout)
        {
            // Returns without drawing when there is no data or the index is beyond the list.
            if (scroller.CellDatas == null || dataIndex >= scroller.CellDatas.Count)
            {
                return;
            }

            CellDataType cellData = scroller.CellDatas[dataIndex] as CellDataType;
            if (string.IsNullOrEmpty(cellData.outfitTemplateId))
            {
                EnhancedGridCell enhancedCell = cell as EnhancedGridCell;

                UIText t = enhancedCell.GetComponent<UIText>();
                using (StringBuild.Get())
                {
                    // The stored chance is in thousandths of a percent. For example, 1250 becomes
                    // 1.25 and shows as "1.25" in the percent text.
                    float chance = (cellData.singleChance / 1000.0f);
                    using (StringBuild sb = StringBuild.Get())
                    {
                        // Featured headers get an extra line naming the group above the chance
                        // line.
                        if (cellData.rarity == GearRarity.Featured)
                        {
                            sb.AppendFormat("-- {0} --\n", ScriptLocalization.Word.Featured);
                        }

                        sb.Append((string)new StringParamLoc(ScriptLocalization.LootBox.ChanceDesc,
                            new StringParamLoc(ScriptLocalization.Common.Percent, chance.ToString("0.00"))));
                        
                        t.text.SetText(sb.ToString());
                    }
                }

                // The header's rarity widget is found through the UIOutfitInfo on the cell.
                enhancedCell.GetComponent<UIOutfitInfo>().Find<UIOutfitInfoRarity>().Initialize(game, gameView,
                    cellData.rarity);
            }
            else
            {
                (cell as LootBoxChanceCell).outfitInfo?.Initialize(game, gameView, cellData.outfitTemplateId, null
                    , true);
            }
        }
        
        /// <summary>
        /// Maps a loot chest to a rarity. For outfit chests, a dropType that parses as a rarity
        /// wins, and the Featured name maps to Epic; every other case uses the rarity tied to the
        /// chest's spec type.
        /// </summary>
        private static GearRarity GetLootDefRarity(LootChest chest)
        {
            GearRarity rarity = default;
            if (chest.specType == SpecType.OutfitDef)
            {
                // Outfit rarity
                if (EnumUtil.TryParseEnum(chest.dropType, out rarity))
                {
                    return rarity;
                }
                else
                {
                    string featuredShard = GearRarity.Featured.ToString();
                    if (chest.dropType == featuredShard)
                    {
                        return GearRarity.Epic;
                    }
                }
            }
            else
            {
                // Gear rarity
            }

            return GearUtil.SpecTypeToGearRarity(chest.specType);
        }
        
        #endregion
    }
}
