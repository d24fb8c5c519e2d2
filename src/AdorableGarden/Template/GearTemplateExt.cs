//%csc_defines:PROJECTTB
using UnityEngine;
using Miraren.Numeric;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Applies rarity-driven gear rules: level caps, the XP cost of each level, the primary effect
    /// multiplier, and the XP a piece of gear is worth. Most methods switch on gearTemplate.rarity
    /// and throw a UnityException for any rarity outside COMMON, RARE, EPIC and LEGENDARY.
    /// </summary>
    public static class GearTemplateExt {
        /// <summary>
        /// These are the highest levels per rarity. IsAtMaxLvl treats gearLvl &gt;= cap as maxed,
        /// so XP costs exist only for levels 0 to cap-1: 0 to 8 for common and 0 to 23 for
        /// legendary.
        /// </summary>
        private const int MAX_LVL_COMMON    = 9;
        private const int MAX_LVL_RARE      = 14;
        private const int MAX_LVL_EPIC      = 19;
        private const int MAX_LVL_LEGENDARY = 24;

        /// <summary>
        /// Each rarity multiplier is the previous one times 2.3: 2.3, then 2.3 × 2.3 = 5.29, then
        /// 5.29 × 2.3 = 12.167. Each is applied to the shared common XP table.
        /// </summary>
        private const double XP_TO_LVL_MUL_RARE = 2.3;
        private const double XP_TO_LVL_MUL_EPIC = 5.289999999999999;
        private const double XP_TO_LVL_MUL_LEGENDARY = 12.166999999999996;
        
        /// <summary>
        /// GetGearXpValue adds these flat per-rarity bonuses to half the invested XP. The blueprint
        /// value is read only by GetBlueprintXpValue.
        /// </summary>
        private const double XP_COMMON                  =   80;
        private const double XP_RARE                    =  176;
        private const double XP_EPIC                    =  440;
        private const double XP_LEGENDARY_BLUEPRINT     =  528;
        private const double XP_LEGENDARY               = 1032;
        /// <summary>
        /// Primary effect values for common gear, indexed by gear level. Its 10 entries cover
        /// levels 0 through MAX_LVL_COMMON (9) inclusive.
        /// </summary>
        private static float[] primaryEfxCumulativeCommon = new float[]{
            0.03f,
            0.04f,
            0.05f,
            0.06f,
            0.07f,
            0.08f,
            0.09f,
            0.10f,
            0.11f,
            0.12f,
        };
        /// <summary>
        /// Rare values, indexed by level. The 15 entries line up with levels 0 through MAX_LVL_RARE
        /// (14).
        /// </summary>
        private static float[] primaryEfxCumulativeRare = new float[]{
            0.09f,
            0.10f,
            0.11f,
            0.12f,
            0.13f,
            0.14f,
            0.15f,
            0.16f,
            0.17f,
            0.18f,
            0.19f,
            0.20f,
            0.21f,
            0.22f,
            0.23f,
        };
        /// <summary>
        /// Epic and legendary share this table, scaled by 0.27 and 0.81 respectively. The bounds
        /// check in GetPrimaryEfxMul accepts any index from 0 to 49 here, not just up to the rarity
        /// cap.
        /// </summary>
        private static float[] primaryEfxCumulativeMul = new float[]{
            1f,
            1.05f,
            1.1f,
            1.16f,
            1.22f,
            1.28f,
            1.34f,
            1.41f,
            1.48f,
            1.6f,
            1.72f,
            1.86f,
            2.01f,
            2.17f,
            2.34f,
            2.53f,
            2.73f,
            2.95f,
            3.19f,
            3.51f,
            3.86f,
            4.25f,
            4.67f,
            5.14f,
            5.65f,
            6.22f,
            6.84f,
            7.52f,
            8.27f,
            9.27f,
            10.38f,
            11.62f,
            13.02f,
            14.58f,
            16.33f,
            18.29f,
            20.48f,
            22.94f,
            25.7f,
            29.29f,
            33.39f,
            38.07f,
            43.4f,
            49.47f,
            56.4f,
            64.3f,
            73.3f,
            83.56f,
            95.26f,
            110.5f,
        };
        /// <summary>
        /// Gives the XP to go from level i to i + 1 for common gear; the other rarities multiply
        /// these values. Because GetXpToNextLvl rejects levels at or past the cap first, only
        /// indices 0 to 23 of the 49 entries are ever read.
        /// </summary>
        private static double[] xpToNextLvlCommon = new double[]{
                100,
                120,
                140,
                160,
                180,
                200,
                250,
                300,
                350,
                400,
                400,
                400,
                400,
                400,
                650,
                650,
                650,
                650,
                650,
                700,
                700,
                700,
                700,
                700,
                750,
                750,
                750,
                750,
                750,
                800,
                800,
                800,
                800,
                800,
                850,
                850,
                850,
                850,
                850,
                900,
                900,
                900,
                900,
                900,
                950,
                950,
                950,
                950,
                950,
        };
        /// <summary>
        /// These are single static instances, and GetDefaultGear hands the same objects to every
        /// caller.
        /// </summary>
        private static SkyAssetPrefab Gear_Body_Default = new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"gardengame/gear/body/prefabs", "GearSprite_Body_Default",});
        private static SkyAssetPrefab Gear_Transport_Default = new SkyAssetPrefab(AssetLoadType.ASSETBUNDLE, new string[]{"gardengame/gear/transport/prefabs", "GearSprite_Transport_BalloonRed",});

        /// <summary>
        /// Returns true only when the template and its recipe are non-null and the recipe has at
        /// least one entry. A null template, a null recipe or an empty recipe all give false.
        /// </summary>
        public static bool IsBlueprint(GearTemplate gearTemplate) {
            if (gearTemplate?.recipe == null) {
                return false;
            }
            if (gearTemplate.recipe.Length > 0) {
                return true;
            }
            return false;
        } // IsBlueprint
        /// <summary>
        /// Chooses a table and a scale by rarity and returns scale × table[gearLvl]. For example,
        /// epic at level 3 gives 0.27 × 1.16 = 0.3132, and rare at level 0 gives 0.09.
        /// </summary>
        public static IdleNum GetPrimaryEfxMul(GearTemplate gearTemplate, int gearLvl) {
            GearRarity rarity = gearTemplate.rarity;
            IdleNum multiplierScale = IdleNum.one;
            float[] cumulativeMuls = primaryEfxCumulativeMul;
            switch (rarity) {
                case GearRarity.COMMON:
                    multiplierScale = IdleNum.one;
                    cumulativeMuls = primaryEfxCumulativeCommon;
                break;
                case GearRarity.RARE:
                    multiplierScale = IdleNum.one;
                    cumulativeMuls = primaryEfxCumulativeRare;
                break;
                case GearRarity.EPIC:
                    multiplierScale = new IdleNum(0.27);
                break;
                case GearRarity.LEGENDARY:
                    multiplierScale = new IdleNum(0.81);
                break;
                default:
                    throw new UnityException("[GearTemplateExt].GetPrimaryEfx Unsupported Rarity: " + rarity.ToString());
            }
            int idx = gearLvl;
            // An out-of-range level throws instead of being clamped, so a negative level or one
            // past the end of the chosen table never reads a fallback value.
            if (idx < 0 || idx >= cumulativeMuls.Length) {
                throw new UnityException("[GearTemplateExt].GetPrimaryEfx Index out of range: " + idx.ToString());
            }
            float cumulativeMul = cumulativeMuls[idx];
            IdleNum addMul = multiplierScale * cumulativeMul;
            return addMul;
        } // GetPrimaryEfxMul
        /// <summary>
        /// Wraps the multiplier from GetPrimaryEfxMul in an additive coin-multiplier loot chest, so
        /// it throws in exactly the same cases.
        /// </summary>
        public static LootChest GetPrimaryEfx(GearTemplate gearTemplate, int gearLvl) {
            return LootChest.ChestGearCoinMulAdditive(GetPrimaryEfxMul(gearTemplate, gearLvl));
        } // GetPrimaryEfx
        /// <summary>
        /// Compares against GetMaxLvl, so an unsupported rarity throws here too.
        /// </summary>
        public static bool IsAtMaxLvl(GearTemplate gearTemplate, int gearLvl) {
            if (gearLvl >= GetMaxLvl(gearTemplate)) {
                return true;
            }
            return false;
        } // IsAtMaxLvl
        public static int GetMaxLvl(GearTemplate gearTemplate) {
            GearRarity rarity = gearTemplate.rarity;
            switch (rarity) {
                case GearRarity.COMMON:    return GearTemplateExt.MAX_LVL_COMMON;
                case GearRarity.RARE:      return GearTemplateExt.MAX_LVL_RARE;
                case GearRarity.EPIC:      return GearTemplateExt.MAX_LVL_EPIC;
                case GearRarity.LEGENDARY: return GearTemplateExt.MAX_LVL_LEGENDARY;
                default:
                    throw new UnityException("[GearTemplateExt].GetMaxLvl Unsupported Rarity: " + gearTemplate.rarity.ToString());
            }
        } // GetMaxLvl
        /// <summary>
        /// Both checks run before the table lookup, so negative levels and levels at or past the
        /// cap throw. For example, rare at level 2 costs 140 × 2.3 = 322, and legendary at level 0
        /// costs 100 × 12.167 = 1216.7.
        /// </summary>
        public static IdleNum GetXpToNextLvl(GearTemplate gearTemplate, int gearLvl) {
            if (gearLvl < 0) {
                throw new UnityException("[GearTemplateExt].GetXpToNextLvl invalid gear lvl: " + gearLvl.ToString());
            }
            if (IsAtMaxLvl(gearTemplate, gearLvl)) {
                throw new UnityException("[GearTemplateExt].GetXpToNextLvl gear lvl out of range: " + gearLvl.ToString());
            }
            double xpBase = xpToNextLvlCommon[gearLvl];
            
            GearRarity rarity = gearTemplate.rarity;
            double xpMul = 1;
            switch (rarity) {
                case GearRarity.COMMON:
                    xpMul = 1;
                break;
                case GearRarity.RARE:
                    xpMul = XP_TO_LVL_MUL_RARE;
                break;
                case GearRarity.EPIC:
                    xpMul = XP_TO_LVL_MUL_EPIC;
                break;
                case GearRarity.LEGENDARY:
                    xpMul = XP_TO_LVL_MUL_LEGENDARY;
                break;
                default:
                    throw new UnityException("[GearTemplateExt].GetXpToNextLvl Unsupported Rarity: " + rarity.ToString());
            }
            return new IdleNum(xpBase * xpMul);
        }
        /// <summary>
        /// Only legendary blueprints have a value, 528; every other rarity throws.
        /// </summary>
        public static IdleNum GetBlueprintXpValue(GearTemplate gearTemplate) {
            double xpVal = 0;
            GearRarity rarity = gearTemplate.rarity;
            if (rarity == GearRarity.LEGENDARY) {
                xpVal = XP_LEGENDARY_BLUEPRINT;
            } else {
                throw new UnityException("[GearTemplateExt].GetBlueprintXpValue Unsupported Rarity: " + rarity.ToString());
            }
            return new IdleNum(xpVal);
        }
        /// <summary>
        /// Sums the XP invested (the costs of levels 0 to gearLvl-1 plus the current xp), halves
        /// it, and adds the rarity bonus. For example, common gear at level 2 with 30 xp gives (100
        /// + 120 + 30) × 0.5 + 80 = 205. gearLvl may be at most the cap; above it, the loop asks
        /// GetXpToNextLvl about a maxed level and throws.
        /// </summary>
        public static IdleNum GetGearXpValue(GearTemplate gearTemplate, int gearLvl, IdleNum xp) {
            IdleNum xpSum = IdleNum.zero;
            for (int idx = 0; idx < gearLvl; idx++) {
                xpSum += GetXpToNextLvl(gearTemplate, idx);
            }
            xpSum += xp;
            
            GearRarity rarity = gearTemplate.rarity;
            double xpBonus = 0;
            switch (rarity) {
                case GearRarity.COMMON:
                    xpBonus = XP_COMMON;
                break;
                case GearRarity.RARE:
                    xpBonus = XP_RARE;
                break;
                case GearRarity.EPIC:
                    xpBonus = XP_EPIC;
                break;
                case GearRarity.LEGENDARY:
                    xpBonus = XP_LEGENDARY;
                break;
                default:
                    throw new UnityException("[GearTemplateExt].GetXpValue Unsupported Rarity: " + rarity.ToString());
            }
            return xpSum * 0.5 + xpBonus;
        }
        /// <summary>
        /// Returns the shared default prefab for BODY or TRANSPORT, and null for any other slot.
        /// </summary>
        public static SkyAssetPrefab GetDefaultGear(GearSlot gearSlot) {
            switch (gearSlot) {
                case GearSlot.BODY:
                    return GearTemplateExt.Gear_Body_Default;
                case GearSlot.TRANSPORT:
                    return GearTemplateExt.Gear_Transport_Default;
            }
            return null;
        }
    }
} // namespace Miraren.AdorableGarden.Template
