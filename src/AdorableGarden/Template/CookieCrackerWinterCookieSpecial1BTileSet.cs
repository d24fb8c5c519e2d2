//%archetypeBaseClass
using Miraren;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.Template {
    /// <summary>
    /// Matches the Cookie_Special_1A set argument for argument, including the single (0, 0) cell,
    /// the int array holding 3 and the two trailing nulls. Only the sprite name differs.
    /// </summary>
    public class CookieCrackerWinterCookieSpecial1BTileSet : CookieCrackerCookieTileSet {
        public CookieCrackerWinterCookieSpecial1BTileSet() : base(
            new Vector2Int[]{
                new Vector2Int(0, 0),
            },
            new SkyAssetSprite[]{
                new SkyAssetSprite(AssetLoadType.ASSETBUNDLE, new string[]{"festival/winter/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B",}),
            },
            new int[]{3,},
            null,
            null) {}
    }
} // namespace Miraren.AdorableGarden.Template
