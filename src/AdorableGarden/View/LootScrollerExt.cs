/*
 * Prepares and displays a list of loot chests in a grid. InitializeData consolidates the
 * scroller's chests, sorts them with one of two comparisons depending on whether the outfit config
 * is active, and stores the result back on the scroller. GetCellCount and UpdateCell then read
 * that list by index, and OnPostInitialize resets the scroll position. Both comparisons put null
 * chests last, keep one category (equipment or outfits) after all other chests, and settle
 * remaining ties with comparisons in GearScrollerExt or OutfitScrollerExt.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Miraren.AdorableGarden.View
{
    public static class LootScrollerExt
    {
        public static void InitializeData(GardenGame game, GardenGameView gameView, LootScroller scroller)
        {
            List<LootChest> chests = scroller.Chests;

            // If we have multiple of the same chest, show it as its own item
            chests = LootChestExt.ConsolidateChests(chests);

            // Sort the chests by priority then level
            if (ConfigUtilExt.IsGear_Outfit())
            {
                chests.Sort((LootChest c1, LootChest c2) => 
                {
                    return LootScrollerExt.OutfitSortComparison(game, c1, c2);
                });
                
            }
            else
            {
                chests.Sort((LootChest c1, LootChest c2) =>
                {
                    return LootScrollerExt.GearSortComparison(game, c1, c2);
                });
            }

            // The consolidated, sorted list replaces the scroller's list, so GetCellCount and
            // UpdateCell index the same order that was sorted.
            scroller.Chests = chests;
        }

        public static void OnPostInitialize(GardenGame game, GardenGameView gameView, LootScroller scroller)
        {
            // Resets the grid's normalized scroll position to zero each time the list is shown.
            scroller.enhancedGrid.ScrollNormalizedPosition = Vector2.zero;
        }

        public static EnhancedGridCell GetCellPrefab(GardenGame game, GardenGameView gameView, LootScroller scroller, int dataIndex)
        {
            return scroller.cellPrefab;
        }

        public static int GetCellCount(GardenGame game, GardenGameView gameView, LootScroller scroller, echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid)
        {
            return scroller.Chests == null ? 0 : scroller.Chests.Count;
        }

        public static void UpdateCell(GardenGame game, GardenGameView gameView, LootScroller scroller, echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid, echo17.EnhancedUI.EnhancedGrid.IEnhancedGridCell cell, int dataIndex, int repeatIndex, echo17.EnhancedUI.EnhancedGrid.CellLayout cellLayout, echo17.EnhancedUI.EnhancedGrid.GroupLayout groupLayout)
        {
            // Each cell must be an EnhancedGridButtonCell that carries a UIChestInfo component;
            // the chest at dataIndex is handed to it.
            LootChest chest = scroller.Chests[dataIndex];
            (cell as EnhancedGridButtonCell).GetComponent<UIChestInfo>().Initialize(game, gameView, chest);
        }

        public static int GearSortComparison(GardenGame game, LootChest chest1, LootChest chest2)
        {
            if (chest1 == chest2)
            {
                return 0;
            }

            // Null chests sort after every non-null chest, and two nulls compare equal.
            if (chest1 == null)
            {
                return chest2 == null ? 0 : 1;
            }

            if (chest2 == null)
            {
                return -1;
            }

            // Equipment goes after other chests
            bool isEquipment1 = SpecTypeExt.IsEquipment(chest1.specType);
            bool isEquipment2 = SpecTypeExt.IsEquipment(chest2.specType);
            if (isEquipment1 != isEquipment2)
            {
                return isEquipment1 ? 1 : -1;
            }

            // Two non-equipment chests are ordered by the numeric value of their specType; two
            // equipment chests are ordered by drop level through GearScrollerExt.
            if (!isEquipment1)
            {
                return chest1.specType.CompareTo(chest2.specType);
            }

            return GearScrollerExt.GearSortComparison(game, chest1.dropLvl, chest2.dropLvl);
        }

        public static int OutfitSortComparison(GardenGame game, LootChest chest1, LootChest chest2)
        {
            if (chest1 == chest2)
            {
                return 0;
            }

            if (chest1 == null)
            {
                return chest2 == null ? 0 : 1;
            }

            if (chest2 == null)
            {
                return -1;
            }

            string outfitId1 = chest1.dropType;
            string outfitId2 = chest2.dropType;
            bool isOutfit1 = chest1.specType == SpecType.Outfit;
            bool isOutfit2 = chest2.specType == SpecType.Outfit;

            // Outfits go after other chests
            if (isOutfit1 != isOutfit2)
            {
                return isOutfit1 ? 1 : -1;
            }

            // Higher rarity first
            if (isOutfit1)
            {
                OutfitTemplate template1 = OutfitTemplate.GetById(outfitId1);
                OutfitTemplate template2 = OutfitTemplate.GetById(outfitId2);
                // An id with no template counts as the default rarity.
                GearRarity rarity1 = template1?.rarity ?? default(GearRarity);
                GearRarity rarity2 = template2?.rarity ?? default(GearRarity);
                if (rarity1 != rarity2)
                {
                    // The arguments are swapped so the higher rarity sorts first.
                    return rarity2.CompareTo(rarity1);
                }
            }

            // Higher count first
            if (chest1.dropCount != chest2.dropCount)
            {
                // This step also applies to non-outfit chests, which skip the rarity check. For
                // example, counts 5 and 3 give 3.CompareTo(5) = -1, so the chest with 5 comes
                // first.
                return chest2.dropCount.CompareTo(chest1.dropCount);
            }

            // Remaining ties end in the outfit-id comparison, which also runs for non-outfit
            // chests using their dropType.
            return OutfitScrollerExt.OutfitSortComparison(game, outfitId1, outfitId2);
        }
    }
}
