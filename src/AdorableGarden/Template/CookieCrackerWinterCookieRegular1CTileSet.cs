//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Describes a single cell at offset (0, 0) drawn with one sprite from the winter texture asset
    /// bundle. The last three base constructor arguments are all passed as null.
    /// </summary>
    public class CookieCrackerWinterCookieRegular1CTileSet : CookieCrackerCookieTileSet {
        public CookieCrackerWinterCookieRegular1CTileSet() : base(
            new Vector2Int[]{
                new Vector2Int(0, 0),
            },
            new SkyAssetSprite[]{
                new SkyAssetSprite(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C",}),
            },
            null,
            null,
            null) {}
    }
} // namespace Miraren.AdorableGarden.Template
