//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Takes a single cell at (0, 0) and one asset-bundle sprite. The third base argument is a
    /// one-element int array holding 3 rather than null, and the last two arguments stay null.
    /// </summary>
    public class CookieCrackerWinterCookieSpecial1ATileSet : CookieCrackerCookieTileSet {
        public CookieCrackerWinterCookieSpecial1ATileSet() : base(
            new Vector2Int[]{
                new Vector2Int(0, 0),
            },
            new SkyAssetSprite[]{
                new SkyAssetSprite(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A",}),
            },
            new int[]{3,},
            null,
            null) {}
    }
} // namespace Miraren.AdorableGarden.Template
