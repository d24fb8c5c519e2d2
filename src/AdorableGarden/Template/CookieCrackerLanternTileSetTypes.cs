/*
 * Declares the lantern theme's tile set types, each a class whose parameterless constructor
 * forwards fixed data to its base and holds no other logic. Cookie sets give one (0,0) position
 * and one sprite under the lantern texture path, and the special ones add an int array holding 3.
 * Treasure sets give a point value, Vector2Int positions and one prefab under the lantern prefab
 * path. Position counts follow the value: one or two for 20, three or four for 30, five or six for
 * 40.
 */
namespace Miraren.AdorableGarden.Template
{
    using UnityEngine;
    using Miraren;

    #region Cookie TileSets
    /// <summary>
    /// Uses the same sprite group and names as the other themes' regular cookies; only the path
    /// string differs.
    /// </summary>
    public class CookieCrackerLanternCookieRegular1ATileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerLanternCookieRegular1ATileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/lantern/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1A")
        })
        {
        }
    }

    public class CookieCrackerLanternCookieRegular1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerLanternCookieRegular1BTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/lantern/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1B")
        })
        {
        }
    }

    public class CookieCrackerLanternCookieRegular1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerLanternCookieRegular1CTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/lantern/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C")
        })
        {
        }
    }

    /// <summary>
    /// Special sets add the trailing {3} array, and 1A, 1B and 1C pass it alike.
    /// </summary>
    public class CookieCrackerLanternCookieSpecial1ATileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerLanternCookieSpecial1ATileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/lantern/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A")
        }, new int[] { 3 })
        {
        }
    }

    public class CookieCrackerLanternCookieSpecial1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerLanternCookieSpecial1BTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/lantern/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B")
        }, new int[] { 3 })
        {
        }
    }

    public class CookieCrackerLanternCookieSpecial1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerLanternCookieSpecial1CTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/lantern/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1C")
        }, new int[] { 3 })
        {
        }
    }
    #endregion Cookie TileSets

    #region 20 Point Candy TileSets
    /// <summary>
    /// 1A and 1B share the lone origin position and differ only in prefab.
    /// </summary>
    public class CookieCrackerLanternTreasure1ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure1ATileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_1A"))
        {
        }
    }

    public class CookieCrackerLanternTreasure1BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure1BTileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_1B"))
        {
        }
    }

    /// <summary>
    /// Two positions along x: (0,0) and (1,0).
    /// </summary>
    public class CookieCrackerLanternTreasure2ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure2ATileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(1, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_2A"))
        {
        }
    }

    /// <summary>
    /// Two positions along y, the transposed form of 2A.
    /// </summary>
    public class CookieCrackerLanternTreasure2BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure2BTileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(0, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_2B"))
        {
        }
    }
    #endregion 20 Point Candy TileSets

    #region 30 Point Candy TileSets
    /// <summary>
    /// 3A, 3B and 3C all pass 30 and the positions (1,0), (0,1) and (1,1). These are three corners
    /// of a 2x2 box without the origin, so only their prefabs differ.
    /// </summary>
    public class CookieCrackerLanternTreasure3ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure3ATileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_3A"))
        {
        }
    }

    public class CookieCrackerLanternTreasure3BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure3BTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_3B"))
        {
        }
    }

    public class CookieCrackerLanternTreasure3CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure3CTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_3C"))
        {
        }
    }

    /// <summary>
    /// Fills the whole 2x2 box, origin included, making it the only 30 set here that uses (0,0).
    /// </summary>
    public class CookieCrackerLanternTreasure4ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure4ATileSet() : base(30, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_4A"))
        {
        }
    }

    /// <summary>
    /// Column 1 runs from y 0 to 2 with (0,1) beside its middle, giving a 2 by 3 bounding box.
    /// </summary>
    public class CookieCrackerLanternTreasure4BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure4BTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_4B"))
        {
        }
    }
    #endregion 30 Point Candy TileSets

    #region 40 Point Candy TileSets
    /// <summary>
    /// 4B's shape plus (2,2), which widens the bounding box to 3 by 3.
    /// </summary>
    public class CookieCrackerLanternTreasure5ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure5ATileSet() : base(40, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
            new Vector2Int(2, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_5A"))
        {
        }
    }

    /// <summary>
    /// Like 5A, but (2,0) replaces (2,2), moving the extra position from y 2 to y 0.
    /// </summary>
    public class CookieCrackerLanternTreasure5BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure5BTileSet() : base(40, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(2, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_5B"))
        {
        }
    }

    /// <summary>
    /// Column 1 runs from y 0 to 3 with (0,1) beside it. (2,4) then sits one step right of the
    /// column and one past its end, giving a 3 by 5 box, the largest in this theme.
    /// </summary>
    public class CookieCrackerLanternTreasure6ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerLanternTreasure6ATileSet() : base(40, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
            new Vector2Int(1, 3),
            new Vector2Int(2, 4),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/lantern/prefabs", "TreasureView_Lantern_6A"))
        {
        }
    }
    #endregion 40 Point Candy TileSets
}
