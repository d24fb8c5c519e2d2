/*
 * Cookie tile set of one cell at (0,0) whose single body sprite is Cookie_Regular_1A under
 * EarthCookies; the third base argument is null. It also passes three crack sprites and three mask
 * assets, both listed Reg_1 to Reg_3, so the nth crack sprite and the nth mask share a name stem.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public class EarthCookieRegular1ATileSet : HarvestSpiceCookieTileSet
    {
        /// <summary>
        /// Only the body sprite name sets this apart from the 1B, 1C and 1D sets; all four pass
        /// identical cells, crack sprites and masks.
        /// </summary>
        public EarthCookieRegular1ATileSet()
            : base(new[] {new Vector2Int(0, 0)},
                new[] {new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressables, "liveevent/staticstore/earth/textures.hd", "EarthCookies", "Cookie_Regular_1A")},
                null,
                new[] {new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressables, "liveevent/staticstore/earth/textures.hd", "EarthCookies", "Cookie_Crack_Reg_1"),
                    new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressables, "liveevent/staticstore/earth/textures.hd", "EarthCookies", "Cookie_Crack_Reg_2"),
                    new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressables, "liveevent/staticstore/earth/textures.hd", "EarthCookies", "Cookie_Crack_Reg_3")},
                new[] {new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_1_Mask"),
                    new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_2_Mask"),
                    new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_3_Mask")})
        {
        }
    }
}
