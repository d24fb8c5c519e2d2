/*
 * Declares the fall theme's tile set types, each a class whose parameterless constructor forwards
 * fixed data to its base and does nothing else. Cookie sets pass one (0,0) position and one sprite
 * under the fall texture path, and the special ones add an int array holding 3. Treasure sets pass
 * a point value, a list of Vector2Int positions and one prefab under the fall prefab path. The
 * position count grows with the value: one or two for 20, three or four for 30, five or six for
 * 40.
 */
namespace Miraren.AdorableGarden.Template
{
    using UnityEngine;
    using Miraren;

    #region Cookie TileSets
    /// <summary>
    /// The three regular sets differ only in sprite name. The same names recur under other themes,
    /// so the path string alone picks the fall artwork.
    /// </summary>
    public class CookieCrackerFallCookieRegular1ATileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerFallCookieRegular1ATileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/fall/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1A")
        })
        {
        }
    }

    public class CookieCrackerFallCookieRegular1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerFallCookieRegular1BTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/fall/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1B")
        })
        {
        }
    }

    public class CookieCrackerFallCookieRegular1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerFallCookieRegular1CTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/fall/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C")
        })
        {
        }
    }

    /// <summary>
    /// Special sets are the regular form plus a trailing int array {3}, which 1A, 1B and 1C pass
    /// identically.
    /// </summary>
    public class CookieCrackerFallCookieSpecial1ATileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerFallCookieSpecial1ATileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/fall/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A")
        }, new int[] { 3 })
        {
        }
    }

    public class CookieCrackerFallCookieSpecial1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerFallCookieSpecial1BTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/fall/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B")
        }, new int[] { 3 })
        {
        }
    }

    public class CookieCrackerFallCookieSpecial1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerFallCookieSpecial1CTileSet() : base(new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[] {
            new SkyAssetSprite(AssetLoadType.live, "festival/fall/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1C")
        }, new int[] { 3 })
        {
        }
    }
    #endregion Cookie TileSets

    #region 20 Point Candy TileSets
    /// <summary>
    /// A single position at the origin, worth 20.
    /// </summary>
    public class CookieCrackerFallTreasure1ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure1ATileSet() : base(20, new Vector2Int[] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_1A"))
        {
        }
    }

    /// <summary>
    /// Two positions, (1,0) and (0,1), on the diagonal of a 2x2 box, with neither (0,0) nor (1,1)
    /// filled. Like several shapes here, it leaves the origin empty.
    /// </summary>
    public class CookieCrackerFallTreasure2ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure2ATileSet() : base(20, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_2A"))
        {
        }
    }
    #endregion 20 Point Candy TileSets

    #region 30 Point Candy TileSets
    /// <summary>
    /// Three positions in a column, with x fixed at 0 and y running from 0 to 2.
    /// </summary>
    public class CookieCrackerFallTreasure3ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure3ATileSet() : base(30, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(0, 1),
            new Vector2Int(0, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_3A"))
        {
        }
    }

    /// <summary>
    /// 3B and 3C pass identical positions and the same value, so they differ only in prefab. A
    /// shape change meant for both must be made in both constructors.
    /// </summary>
    public class CookieCrackerFallTreasure3BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure3BTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_3B"))
        {
        }
    }

    public class CookieCrackerFallTreasure3CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure3CTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_3C"))
        {
        }
    }

    /// <summary>
    /// Four positions inside a 3x2 box: (1,0) and (2,0) on row 0, then (0,1) and (1,1) on row 1,
    /// each row shifted one step from the other.
    /// </summary>
    public class CookieCrackerFallTreasure4ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure4ATileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(2, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_4A"))
        {
        }
    }

    /// <summary>
    /// The bounding box is 2 wide by 3 tall. Column 1 is filled from y 0 to 2, with (0,1) beside
    /// its middle.
    /// </summary>
    public class CookieCrackerFallTreasure4BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure4BTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_4B"))
        {
        }
    }

    /// <summary>
    /// Four positions spanning x 0 to 1 and y 0 to 2, with (1,1) and (0,2) left empty.
    /// </summary>
    public class CookieCrackerFallTreasure4CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure4CTileSet() : base(30, new Vector2Int[] {
            new Vector2Int(0, 0),
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_4C"))
        {
        }
    }
    #endregion 30 Point Candy TileSets

    #region 40 Point Candy TileSets
    /// <summary>
    /// Extends 4B's shape by (1,3): column 1 runs from y 0 to 3 with (0,1) beside it, a 2 by 4 box.
    /// </summary>
    public class CookieCrackerFallTreasure5ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure5ATileSet() : base(40, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
            new Vector2Int(1, 3),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_5A"))
        {
        }
    }

    /// <summary>
    /// 4B's shape plus (2,2), which widens the bounding box to 3 by 3.
    /// </summary>
    public class CookieCrackerFallTreasure5BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure5BTileSet() : base(40, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(1, 2),
            new Vector2Int(2, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_5B"))
        {
        }
    }

    /// <summary>
    /// Fills six of the nine positions in a 3x3 box, leaving the corners (0,0), (0,2) and (2,2)
    /// empty.
    /// </summary>
    public class CookieCrackerFallTreasure6ATileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerFallTreasure6ATileSet() : base(40, new Vector2Int[] {
            new Vector2Int(1, 0),
            new Vector2Int(2, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(2, 1),
            new Vector2Int(1, 2),
        }, new SkyAssetPrefab(AssetLoadType.live, "festival/fall/prefabs", "TreasureView_Fall_6A"))
        {
        }
    }
    #endregion 40 Point Candy TileSets
}
