// Stand-in for TextMesh Pro (TMPro): sprite assets for inline text sprites, and the settings that hold the default one.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_SpriteAsset : Object
    {
        public List<TMP_SpriteAsset> fallbackSpriteAssets { get; set; } = new List<TMP_SpriteAsset>();

        /// <summary>A hash of the asset's name, the same for each asset of that name.</summary>
        public int hashCode
        {
            get
            {
                int hash = 0;
                foreach (char c in name ?? string.Empty)
                {
                    hash = (hash << 5) + hash ^ c;
                }
                return hash;
            }
        }
    }

    public static class TMP_Settings
    {
        static TMP_SpriteAsset s_defaultSpriteAsset;

        /// <summary>The default sprite asset, whose fallbacks every text searches for sprites.</summary>
        public static TMP_SpriteAsset GetSpriteAsset()
        {
            if (s_defaultSpriteAsset == null)
            {
                s_defaultSpriteAsset = new TMP_SpriteAsset { name = "Default Sprite Asset" };
            }
            return s_defaultSpriteAsset;
        }
    }
}
