/*
 * Holds the level rules for outfits: a fixed cap of level 19, a shard cost per level scaled by
 * rarity, and a primary coin multiplier. The multiplier is read from one of four 20-entry tables,
 * chosen by rarity and indexed by level. It also hands out shared default prefabs for the body and
 * transport slots and returns a template's secondary effects as stored.
 */
using Miraren.Numeric;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    #region Ext
    public static class OutfitTemplateExt
    {
        // Multiplier for Coin
        
        static float[]            primaryEfxCommon         = { .010f, .020f, .030f, .040f, .050f,       .060f, .070f, .080f, .090f, .10f,       .11f, .12f, .13f, .14f, .15f,       .16f, .17f, .18f, .19f, .20f };
        /// <summary>
        /// All four tables hold 20 values at indexes 0 to 19, which lines up with GetMaxLvl
        /// returning 19.
        /// </summary>
        static float[]            primaryEfxRare           = { .025f, .030f, .045f, .060f, .075f,      .090f, .12f, .15f, .18f, .21f,          .24f, .27f, .30f, .33f, .36f,       .39f, .46f, .55f, .66f, .80f };
        static float[]            primaryEfxEpic           = { .0625f, .075f, .095f, .115f, .145f,     .175f, .215f, .265f, .325f, .405f,      .50f, .61f, .75f, .92f, 1.13f,      1.4f, 1.72f, 2.11f, 2.60f, 3.20f };
        static float[]            primaryEfxLegendary      = { .155f, .200f, .250f, .310f, .390f,      .500f, .620f, .780f, .990f, 1.25f,      1.58f, 2.00f, 2.52f, 3.18f, 4.00f,  5.05f, 6.38f, 8.04f, 10.15f, 12.8f };
        
        /// <summary>
        /// Both defaults are static instances, so every GetDefaultOutfit caller receives the same
        /// object.
        /// </summary>
        static SkyAssetPrefab  Outfit_Body_Default     = new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, "gardengame/gear/body/prefabs", "GearSprite_Body_Default");
        static SkyAssetPrefab  Outfit_Transport_Default= new SkyAssetPrefab(AssetLoadType.ADDRESSABLE, "gardengame/gear/transport/prefabs", "GearSprite_Transport_BalloonRed");

        public static bool IsAtMaxLvl(OutfitTemplate outfitTemplate, int gearLvl)
        {
            int maxLvl = GetMaxLvl(outfitTemplate);
            return gearLvl>= maxLvl;
        }

        public static int GetMaxLvl(OutfitTemplate outfitTemplate)
        {
            // The cap ignores the template, so every outfit tops out at 19, the last index
            // GetPrimaryEfxMul accepts.
            return 19;
        }

        /// <summary>
        /// (C)(L+2) *10
        /// (R)(L+2) *12
        /// (E)(L+2) *15
        /// (L)(L+2) *20
        /// </summary>
        /// <param name="outfitTemplate"></param>
        /// <param name="gearLvl">current gear lvl</param>
        /// <returns></returns>
        public static int GetShardsToNextLvl(OutfitTemplate outfitTemplate, int gearLvl)
        {
            int rarityMul = 0;
            switch (outfitTemplate.rarity)
            {
                case GearRarity.COMMON:    rarityMul = 10; break;
                case GearRarity.RARE:      rarityMul = 12; break;
                case GearRarity.EPIC:      rarityMul = 15; break;
                case GearRarity.LEGENDARY: rarityMul = 20; break;
                default:
                    throw new UnityException("[OutfitTemplateExt].GetShardsToNextLvl Unsupported Rarity: " + outfitTemplate.rarity);
            }

            // A negative level returns rarityMul alone. Otherwise a Rare outfit at level 0 needs
            // (0+2)*12 = 24 shards and at level 3 needs 60. Unknown rarities have already thrown
            // above, before this check.
            if (gearLvl < 0) { return rarityMul; } // base case returns first level
            
            return (gearLvl + 2) * rarityMul;
        }

        public static SkyAssetPrefab GetDefaultOutfit(GearSlot gearSlot)
        {
            switch (gearSlot)
            {
                case GearSlot.BODY     : return Outfit_Body_Default;
                case GearSlot.TRANSPORT: return Outfit_Transport_Default;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rarity is checked before level, so an unknown rarity throws even for a negative level. A
        /// negative level then yields zero and level 20 or more throws; for example, an Epic outfit
        /// at level 4 gives 0.145.
        /// </summary>
        public static IdleNum GetPrimaryEfxMul(OutfitTemplate outfitTemplate, int outfitLvl)
        {
            float[] scalars = null;
            switch (outfitTemplate.rarity)
            {
                case GearRarity.COMMON:      scalars = primaryEfxCommon; break;
                case GearRarity.RARE:        scalars = primaryEfxRare; break;
                case GearRarity.EPIC:        scalars = primaryEfxEpic; break;
                case GearRarity.LEGENDARY:   scalars = primaryEfxLegendary; break;
                
                default:
                    throw new UnityException("[OutfitTemplateExt].GetPrimaryEfxMul Unsupported rarity type: " + outfitTemplate.rarity);
            }

            if (outfitLvl < 0) { return IdleNum.zero; } // Base level gives 0
            if (outfitLvl >= scalars.Length) { throw new UnityException("[OutfitTemplateExt].GetPrimaryEfxMul Index out of range: " + outfitLvl); } 
            
            return new IdleNum(scalars[outfitLvl]);
        }

        public static LootChest GetPrimaryEfx(OutfitTemplate outfitTemplate, int outfitLvl)
        {
            // Wraps the multiplier in an additive all-coin chest and throws in the same cases as
            // GetPrimaryEfxMul.
            return LootChest.ChestOutfitAllCoinMulAdditive(GetPrimaryEfxMul(outfitTemplate, outfitLvl));
        }

        public static LootChest[] GetSecondaryEfx(OutfitTemplate outfitTemplate, int outfitLvl)
        {
            // The level is ignored and the template's own array is returned, so changes a caller
            // makes to its elements show up on the template.
            return outfitTemplate.secondaryEfx;
        }
    }
    #endregion
}
