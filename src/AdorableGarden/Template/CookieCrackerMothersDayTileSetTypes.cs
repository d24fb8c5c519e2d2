/*
 * Declares the mothers day theme's tile set types, whose parameterless constructors each forward
 * fixed data to a base and hold no other logic. Cookie sets give one (0,0) position and one sprite
 * under the mothers day texture path, and the two special ones add an int array holding 3.
 * Treasure sets give a point value, Vector2Int positions and a prefab under the mothers day prefab
 * path. They use one or two positions at 20 and three or four at 30.
 */
namespace Miraren.AdorableGarden.Template
{
    using UnityEngine;
    using Miraren;

    #region Cookie TileSets
    /// <summary>
    /// Only the last name string differs among the three regular sets; the path keeps them apart
    /// from same-named sprites of other themes.
    /// </summary>
    public class CookieCrackerMothersDayCookieRegular1ATileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerMothersDayCookieRegular1ATileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/mothersday/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1A")
        })
        {
        }
    }

    public class CookieCrackerMothersDayCookieRegular1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerMothersDayCookieRegular1BTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/mothersday/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1B")
        })
        {
        }
    }

    public class CookieCrackerMothersDayCookieRegular1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerMothersDayCookieRegular1CTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/mothersday/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C")
        })
        {
        }
    }

    /// <summary>
    /// The trailing {3} array is what separates special sets from regular ones here, and 1A and 1B
    /// pass it identically.
    /// </summary>
    public class CookieCrackerMothersDayCookieSpecial1ATileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerMothersDayCookieSpecial1ATileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/mothersday/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A")
        }, new int[] { 3 })
        {
        }
    }

    public class CookieCrackerMothersDayCookieSpecial1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerMothersDayCookieSpecial1BTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/mothersday/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B")
        }, new int[] { 3 })
        {
        }
    }
    #endregion Cookie TileSets

    #region 20 Point Candy TileSets
    /// <summary>
    /// 1A and 1B both use the single origin position; only the prefab name differs.
    /// </summary>
    public class CookieCrackerMothersDayTreasure1ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure1ATileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_1A"))
        {
        }
    }

    public class CookieCrackerMothersDayTreasure1BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure1BTileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_1B"))
        {
        }
    }

    /// <summary>
    /// A diagonal pair, (1,0) and (0,1), inside a 2x2 box, leaving the origin empty.
    /// </summary>
    public class CookieCrackerMothersDayTreasure2ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure2ATileSet() : base(20, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_2A"))
        {
        }
    }

    /// <summary>
    /// A horizontal pair at y 0, with x at 0 and 1, the same positions as the lantern theme's 2A.
    /// </summary>
    public class CookieCrackerMothersDayTreasure2BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure2BTileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(1, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_2B"))
        {
        }
    }
    #endregion 20 Point Candy TileSets

    #region 30 Point Candy TileSets
    /// <summary>
    /// The positions span a 2 by 3 box: column 0 for y 0 and 1, then (1,2) one step right on the
    /// following row.
    /// </summary>
    public class CookieCrackerMothersDayTreasure3ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure3ATileSet() : base(30, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_3A"))
        {
        }
    }

    /// <summary>
    /// Same as 3A, except (1,0) replaces the origin, so both x values appear on different rows.
    /// </summary>
    public class CookieCrackerMothersDayTreasure3BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure3BTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_3B"))
        {
        }
    }

    /// <summary>
    /// A straight column at x 0, with y from 0 to 2.
    /// </summary>
    public class CookieCrackerMothersDayTreasure3CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure3CTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(0, 1),
            new Vector2Int(0, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_3C"))
        {
        }
    }

    /// <summary>
    /// Fills the full 2x2 box at the origin, the only 30 set here with four positions.
    /// </summary>
    public class CookieCrackerMothersDayTreasure4ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerMothersDayTreasure4ATileSet() : base(30, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/mothersday/prefabs", "TreasureView_MothersDay_4A"))
        {
        }
    }
    #endregion 30 Point Candy TileSets
}
