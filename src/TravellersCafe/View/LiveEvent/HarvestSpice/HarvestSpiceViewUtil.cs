/*
 * Supplies random cookie crack sprites with their matching alpha masks from two parallel static
 * arrays built lazily on the first request. A single random index picks both entries, so the
 * arrays must stay the same length and order. Each request loads the mask texture, and
 * ReleaseCrackSprite unloads it again through the same asset entry.
 */
using Miraren.TravellersCafe.Audio;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice {
    public static class HarvestSpiceViewUtil {
        
        // main assets
        private static SkyAssetSprite[] crackSprites;
        /// <summary>
        /// Index i here must describe the mask for crackSprites[i].
        /// </summary>
        private static AssetData[] crackMasks;

        public static void GetRandomCrackSprite(out SkyAssetSprite crackSprite, out AssetData crackMaskAsset, out Texture2D crackMask) {
            // combine assets
            if (crackSprites == null) {
                // Only crackSprites is checked, since both arrays are built together in
                // InitializeCrackSprites.
                InitializeCrackSprites();
            }
            // The upper bound is exclusive, so with six entries the index is 0 to 5.
            var index = Random.Range(0, crackSprites.Length);
            crackSprite = crackSprites[index];
            crackMaskAsset = crackMasks[index];
            crackMask = crackMaskAsset.Load<Texture2D>(false);
        }

        public static void ReleaseCrackSprite(AssetData crackMaskAsset) {
            // A null asset is ignored, so tiles that never received a mask can be released without
            // checks.
            if (crackMaskAsset == null) {
                return;
            }
            crackMaskAsset.Unload<Texture2D>();
        }
        
        #region Private

        private static void InitializeCrackSprites() {
            // Six crack sprites from one atlas, matched by position to the six masks below.
            crackSprites = new[]{
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Direct, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_0"),
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Direct, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_1"),
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Direct, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_2"),
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Direct, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_3"),
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Direct, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_4"),
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Direct, "liveevent/staticstore/harvestspice/textures.hd", "HarvestSpiceCookieCracks", "Cookie_Crack_5"),
            };
            crackMasks = new[]{
                new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_0_Mask"),
                new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_1_Mask"),
                new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_2_Mask"),
                new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_3_Mask"),
                new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_4_Mask"),
                new AssetData("liveevent/staticstore/harvestspice/textures.hd", "Cookie_Crack_5_Mask"),
            };
            
        }

        #endregion

    }
}
