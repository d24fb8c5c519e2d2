/*
 * Builds one loot chest per heart level describing the perk granted there and stores them in the
 * template's runtimePerksCache, indexed by heart level. Odd levels raise a running coin harvest
 * multiplier. Even levels first walk a fixed sequence of perk types and then cycle a rotating
 * list, taking each type's next value from its table. When a type's table runs out, the level
 * falls back to the harvest perk. GetMaxDisplayHeartLvl separately rounds a level up to a display
 * ceiling.
 */
using System.Collections.Generic;
using UnityEngine;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template {
    public static class HeartLvlTemplateExt {
        private const float COIN_HARVEST_MUL_BASE = 0.01f;
        private const float HONEY_HARVEST_MUL_BASE = 2f;
        private const float HONEY_HARVEST_MUL_EXP = 1.66f;
        /// <summary>
        /// Sets the major perks for even levels 2 to 14, where level 2k uses entry k-1. The seven
        /// entries end at level 14.
        /// </summary>
        private static SpecType[] initialMajorPerkTypes = new SpecType[]{
            SpecType.PERK_CST_HARVEST_MUL_ADD,
            SpecType.PERK_MISTLETOE_MUL,
            SpecType.PERK_OBJECT_PRICE_COIN,
            SpecType.PERK_MONSTER_REV_MUL,
            SpecType.PERK_MISTLETOE_MUL,
            SpecType.PERK_CST_HARVEST_MUL_ADD,
            SpecType.PERK_SPOOLED_INCOME_MUL,
        };
        /// <summary>
        /// From level 16 on, even levels cycle through these nine types. Level 16 takes
        /// PERK_PACHI_PETAL_MUL, level 32 takes PERK_MONSTER_REV_MUL, and level 34 wraps back to
        /// the start.
        /// </summary>
        private static SpecType[] rotatingMajorPerkTypes = new SpecType[]{
            SpecType.PERK_PACHI_PETAL_MUL,
            SpecType.PERK_LIGHT_REV_MUL,
            SpecType.PERK_CST_HARVEST_MUL_ADD,
            SpecType.PERK_OBJECT_PRICE_COIN,
            SpecType.PERK_ADD_MIN_LIGHT_COLOR,
            SpecType.PERK_MISTLETOE_MUL,
            SpecType.PERK_WATER_REV_MUL,
            SpecType.PERK_SPOOLED_INCOME_MUL,
            SpecType.PERK_MONSTER_REV_MUL,
        };
        /// <summary>
        /// Holds the value for the nth grant of each type, indexed by how many times that type was
        /// granted before. Once a type's table is used up, its level is given to the coin harvest
        /// perk instead. PERK_MISTLETOE_MUL, for example, runs 0.1, 0.15 and so on up to 0.5 over
        /// its 9 grants.
        /// </summary>
        private static Dictionary<SpecType, float[]> perkValues = new Dictionary<SpecType, float[]>{
            {SpecType.PERK_MISTLETOE_MUL, GetFloatArray(0.1f, 0.05f, 9)},
            {SpecType.PERK_LIGHT_REV_MUL, GetFloatArray(1.2f, 0.2f, 45)},
            {SpecType.PERK_OBJECT_PRICE_COIN, new float[]{1.25f, 1.5f, 1.75f, 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f, 3.2f, 3.4f, 3.6f, 3.8f, 4f, 4.2f, 4.4f, 4.6f, 4.8f, 5f, 5.2f, 5.4f, 5.6f, 5.8f, 6f}},
            {SpecType.PERK_SPOOLED_INCOME_MUL, GetFloatArray(1.2f, 0.2f, 45)},
            {SpecType.PERK_MONSTER_REV_MUL, GetFloatArray(1.25f, 0.25f, 36)},
            {SpecType.PERK_ADD_MIN_LIGHT_COLOR, GetFloatArray(1.25f, 0.2f, 45)},
            {SpecType.PERK_CST_HARVEST_MUL_ADD, GetFloatArray(0.1f, 0.02f, 21)},
            {SpecType.PERK_WATER_REV_MUL, GetFloatArray(1.1f, 0.1f, 40)},
            {SpecType.PERK_PACHI_PETAL_MUL, new float[]{ 0.03f, 0.04f, 0.05f, 0.06f, 0.07f, 0.1f, 0.11f, 0.12f, 0.13f, 0.14f, 0.17f, 0.18f, 0.19f, 0.2f, 0.21f, 0.24f, 0.25f, 0.26f, 0.27f, 0.28f, 0.31f, 0.32f, 0.33f, 0.34f, 0.35f }},
        };
        /// <summary>
        /// Produces the arithmetic sequence start + inc × idx. For example, GetFloatArray(1.25f,
        /// 0.25f, 36) runs from 1.25 to 1.25 + 0.25 × 35 = 10.0.
        /// </summary>
        private static float[] GetFloatArray(float start, float inc, int numEntries) {
            float[] outArray = new float[numEntries];
            for (int idx = 0; idx < numEntries; idx++) {
                outArray[idx] = start + inc * idx;
            }
            return outArray;
        }
        public static void InitPerkCache(HeartLvlTemplate template, int tgtHeartLvl) {
            if (tgtHeartLvl < 0) {
                tgtHeartLvl = 0;
            }
            // The cache already covers the target when Count > tgtHeartLvl + 1. Each rebuild makes
            // tgtHeartLvl + 100 entries, so after a target of 5 builds 105 entries, a request for
            // 103 returns early but a request for 104 rebuilds.
            if (template.runtimePerksCache.Count > tgtHeartLvl + 1) {
                return;
            }
            int numHeartCalcEntries = tgtHeartLvl + 100;
            
            // The list is rebuilt from level 0 because the harvest multiplier and the grant counts
            // accumulate level by level and cannot resume partway through.
            template.runtimePerksCache.Clear();
            Dictionary<SpecType, int> perkCounts = new Dictionary<SpecType, int>();
            // Every perk type reached below must lie in PERK_MIN to PERK_MAX-1, or the count
            // lookup throws.
            for (int specType = (int)SpecType.PERK_MIN; specType < (int)SpecType.PERK_MAX; specType++) {
                perkCounts.Add((SpecType)specType, 0);
            }
            float coinHarvestMul = 0f;
            for (int heartLvl = 0; heartLvl < numHeartCalcEntries; heartLvl++) {
                if (heartLvl == 0) {
                    // Slot 0 holds null so that list index equals heart level.
                    template.runtimePerksCache.Add(null);
                    continue;
                }
                SpecType specType = (SpecType)0;
                if (heartLvl % 2 == 1) {
                    specType = SpecType.PERK_HIVE_MUL;
                } else {
                    int specIdx = heartLvl / 2 - 1;
                    if (specIdx >= HeartLvlTemplateExt.initialMajorPerkTypes.Length) {
                        int initialMajorPerkDiff = specIdx - HeartLvlTemplateExt.initialMajorPerkTypes.Length;
                        
                        int rotatingSpecIdx = initialMajorPerkDiff % HeartLvlTemplateExt.rotatingMajorPerkTypes.Length;
                        
                        specType = HeartLvlTemplateExt.rotatingMajorPerkTypes[rotatingSpecIdx];
                    } else {
                        specType = HeartLvlTemplateExt.initialMajorPerkTypes[specIdx];
                    }
                }
                int specDropLvl = perkCounts[specType];
                float[] floatArray = null;
                if (specType != SpecType.PERK_HIVE_MUL) {
                    floatArray = HeartLvlTemplateExt.perkValues[specType];
                    if (specDropLvl >= floatArray.Length) {
                        // An exhausted table hands the level to PERK_HIVE_MUL, which then uses
                        // PERK_HIVE_MUL's own grant count.
                        specType = SpecType.PERK_HIVE_MUL;
                        specDropLvl = perkCounts[specType];
                    }
                }
                LootChest perkLootChest = null;
                if (specType == SpecType.PERK_HIVE_MUL) {
                    float addCoinHarvestMul = COIN_HARVEST_MUL_BASE;
                    // Levels 1, 11, 21 and so on add 0.03 instead of 0.01. The chest holds the
                    // running total, so level 1 gives 0.03, level 3 gives 0.04 and level 11 gives
                    // 0.10.
                    if (heartLvl % 10 == 1) {
                        addCoinHarvestMul *= 3;
                    }
                    coinHarvestMul += addCoinHarvestMul;
                    
                    perkLootChest = LootChest.ChestPerkCoinHarvestMul(coinHarvestMul);
                } else {
                    float value = floatArray[specDropLvl];
                    perkLootChest = new LootChest(specType, new Miraren.Numeric.IdleNum(value));
                }
                // Sets dropLvl to the 0-based grant number of this perk type, counted before the
                // increment.
                perkLootChest.dropLvl = perkCounts[specType];
                perkCounts[specType] = perkCounts[specType] + 1;
                template.runtimePerksCache.Add(perkLootChest);
            }
        } // InitPerkCache
        /// <summary>
        /// Rounds up to a multiple of 50 and then adds one more step of 50. So 0 gives 50, both 1
        /// and 50 give 100, and 51 gives 150.
        /// </summary>
        public static int GetMaxDisplayHeartLvl(this int curHeartLvl) {
            return (Mathf.CeilToInt(curHeartLvl / 50f) + 1) * 50;
        }
    } // HeartLvlTemplateExt
} // namespace Miraren.AdorableGarden.Template
