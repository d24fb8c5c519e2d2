/*
 * Shared crack-sprite helpers. GetRandomCrackSprite picks a random crack sprite and its matching
 * mask from the festival controller's parallel arrays and loads the mask texture.
 * ReleaseCrackSprite unloads a mask asset once a tile stops showing cracks.
 */
using UnityEngine;
using System;

namespace Miraren.AdorableGarden.View
{
    public static class CookieCrackerViewUtil
    {
        public static void GetRandomCrackSprite(AI.FestivalCookieCrackerController festivalCtrl, out SkyAssetSprite crackSprite, out AssetData crackMaskAsset, 
            out Texture2D crackMask)
        {
            // The crack arrays are initialized before they are indexed.
            festivalCtrl.InitializeCrackSprites();

            //random crack index
            int index = UnityEngine.Random.Range(0, festivalCtrl.CrackSprites.Length);
            crackSprite = festivalCtrl.CrackSprites[index];
            crackMaskAsset = festivalCtrl.CrackMasks[index];
            crackMask = crackMaskAsset.Load<Texture2D>();
        }

        public static void ReleaseCrackSprite(AssetData crackMaskAsset)
        {
            // A null mask asset has nothing to unload.
            if (crackMaskAsset == null)
                return;

            crackMaskAsset.Unload<Texture2D>();
        }

    }
}
