/*
 * Declares constant tile-set data for three themes, each tile-set class only forwarding fixed
 * arguments to its base constructor. Treasure sets pass a number, an array of Vector2Int cell
 * offsets and a prefab reference from an asset bundle; cookie sets pass offsets, a sprite array
 * and three further arguments. Two collection classes override InitializeTileSets to build these
 * sets and store them in three inherited fields: a regular cookie array, a list of special cookie
 * arrays, and a list of treasure arrays. Across the treasure classes defined here, the number
 * follows cell count: one or two cells give 20, three or four give 30, five or six give 40.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    //! CookieCrackerSchool

    public class CookieCrackerSchoolTreasure2ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Passes value 20 for two cells at offsets (1,0) and (0,1), which leave (0,0) empty and
        /// touch only at a corner, plus the school prefab from the festival/school/prefabs bundle.
        /// Every school treasure below follows the same pattern and differs only in these three
        /// arguments.
        /// </summary>
        public CookieCrackerSchoolTreasure2ATileSet()
            : base(20, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_2A"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure2BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSchoolTreasure2BTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_2B"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure2CTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Two cells stacked in one column, (0,0) and (0,1), so the shape is one cell wide and two
        /// tall; two cells still give 20.
        /// </summary>
        public CookieCrackerSchoolTreasure2CTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_2C"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure3ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Three cells fill a 2×2 box except (0,0), forming an L; three cells move the value up to
        /// 30.
        /// </summary>
        public CookieCrackerSchoolTreasure3ATileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_3A"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure3BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A straight column of three cells from y 0 to 2, occupying a 1×3 box.
        /// </summary>
        public CookieCrackerSchoolTreasure3BTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(0, 1), new Vector2Int(0, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_3B"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure3CTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Cells (1,0) and (2,0) form a row, and (0,1) touches (1,0) only at a corner; the box is 3
        /// wide and 2 tall.
        /// </summary>
        public CookieCrackerSchoolTreasure3CTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_3C"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure3DTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// An L with its corner at the origin: (0,0) joins (1,0) on the right and (0,1) above.
        /// </summary>
        public CookieCrackerSchoolTreasure3DTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_3D"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure4ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A staircase 3 wide and 4 tall, where (2,0)→(1,1) and (1,2)→(0,3) meet at corners and
        /// only (1,1)→(1,2) share an edge; four cells still give 30, as three do.
        /// </summary>
        public CookieCrackerSchoolTreasure4ATileSet()
            : base(30, new Vector2Int[] { new Vector2Int(2, 0), new Vector2Int(1, 1), new Vector2Int(1, 2), new Vector2Int(0, 3) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_4A"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure4BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A column at x = 1 from y 0 to 2 with one extra cell at (0,1) beside its middle, in a 2×3
        /// box.
        /// </summary>
        public CookieCrackerSchoolTreasure4BTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_4B"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure4CTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Uses exactly the same four offsets as the 4D set below and differs only in the prefab
        /// name, so changing one shape leaves the other unchanged.
        /// </summary>
        public CookieCrackerSchoolTreasure4CTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_4C"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure4DTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Duplicate of the 4C offsets, an S shape in a 3×2 box; only the prefab name
        /// TreasureView_School_4D tells the two apart.
        /// </summary>
        public CookieCrackerSchoolTreasure4DTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_4D"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure5ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Five cells inside a 3×3 box, with a column at x = 1 plus (2,0) and (0,1); five cells
        /// raise the value to 40.
        /// </summary>
        public CookieCrackerSchoolTreasure5ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_5A"))
        {
        }
    }

    public class CookieCrackerSchoolTreasure6ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Six cells in a 3×3 box, missing three corners (0,0), (0,2) and (2,2); six cells keep the
        /// value at 40, the same as five.
        /// </summary>
        public CookieCrackerSchoolTreasure6ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/school/prefabs", "TreasureView_School_6A"))
        {
        }
    }

    //! CookieCrackerSpooky

    public class CookieCrackerSpookyTileSetCollection : CookieCrackerTileSetCollection
    {
        /// <summary>
        /// Each call assigns new arrays and new tile-set objects to all three inherited fields,
        /// replacing whatever they held, so instances are never shared between collections or
        /// between calls.
        /// </summary>
        protected override void InitializeTileSets()
        {
            // Three regular cookie sets, each a single cell at (0,0) whose sprite comes from the
            // festival/spooky/textures.hd bundle.
            regularSets = new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerSpookyCookieRegular1ATileSet(),
                new CookieCrackerSpookyCookieRegular1BTileSet(),
                new CookieCrackerSpookyCookieRegular1CTileSet()
            };

            // The special list gets exactly one entry, at index 0, and all three of its sets
            // occupy one cell.
            specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
            specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerSpookyCookieSpecial1ATileSet(),
                new CookieCrackerSpookyCookieSpecial1BTileSet(),
                new CookieCrackerSpookyCookieSpecial1CTileSet()
            });

            // Treasure list entry 0 holds five sets of one or two cells, all built with value 20;
            // the list's order places smaller values first.
            candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
                new CookieCrackerSpookyTreasure1ATileSet(),
                new CookieCrackerSpookyTreasure1BTileSet(),
                new CookieCrackerSpookyTreasure1CTileSet(),
                new CookieCrackerSpookyTreasure2ATileSet(),
                new CookieCrackerSpookyTreasure2BTileSet()
            });

            // Entry 1 holds five sets of three or four cells, all built with value 30.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
                new CookieCrackerSpookyTreasure3ATileSet(),
                new CookieCrackerSpookyTreasure3BTileSet(),
                new CookieCrackerSpookyTreasure3CTileSet(),
                new CookieCrackerSpookyTreasure4ATileSet(),
                new CookieCrackerSpookyTreasure4BTileSet()
            });

            // Entry 2, the last, holds three sets of five or six cells, all built with value 40.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
                new CookieCrackerSpookyTreasure5ATileSet(),
                new CookieCrackerSpookyTreasure5BTileSet(),
                new CookieCrackerSpookyTreasure6ATileSet()
            });
        }
    }

    public class CookieCrackerSpookyCookieRegular1ATileSet : CookieCrackerCookieTileSet
    {
        /// <summary>
        /// A one-cell cookie at the origin with a single sprite: AssetBundle loading, the spooky
        /// texture bundle, the CookieCracker_Cookies group and the name Cookie_Regular_1A; the last
        /// three base arguments are null.
        /// </summary>
        public CookieCrackerSpookyCookieRegular1ATileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spooky/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1A") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpookyCookieRegular1BTileSet : CookieCrackerCookieTileSet
    {
        /// <summary>
        /// Matches 1A except for the sprite name Cookie_Regular_1B.
        /// </summary>
        public CookieCrackerSpookyCookieRegular1BTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spooky/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1B") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpookyCookieRegular1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerSpookyCookieRegular1CTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spooky/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpookyCookieSpecial1ATileSet : CookieCrackerCookieTileSet
    {
        /// <summary>
        /// Differs from the regular cookies only in its sprite name and in passing new int[] { 3 }
        /// instead of null as the third base argument; the last two stay null.
        /// </summary>
        public CookieCrackerSpookyCookieSpecial1ATileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spooky/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A") },
                new int[] { 3 }, null, null)
        {
        }
    }

    public class CookieCrackerSpookyCookieSpecial1BTileSet : CookieCrackerCookieTileSet
    {
        /// <summary>
        /// Same shape and third argument as Special1A, with sprite Cookie_Special_1B.
        /// </summary>
        public CookieCrackerSpookyCookieSpecial1BTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spooky/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B") },
                new int[] { 3 }, null, null)
        {
        }
    }

    public class CookieCrackerSpookyCookieSpecial1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerSpookyCookieSpecial1CTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spooky/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1C") },
                new int[] { 3 }, null, null)
        {
        }
    }

    public class CookieCrackerSpookyTreasure1ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A single cell at the origin with value 20, the same value the two-cell sets below use.
        /// </summary>
        public CookieCrackerSpookyTreasure1ATileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_1A"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure1BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpookyTreasure1BTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_1B"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure1CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpookyTreasure1CTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_1C"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure2ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Two cells side by side in one row, (0,0) and (1,0), forming a 2×1 box.
        /// </summary>
        public CookieCrackerSpookyTreasure2ATileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_2A"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure2BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Same offsets and value as 2A; only the prefab name differs.
        /// </summary>
        public CookieCrackerSpookyTreasure2BTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_2B"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure3ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A column (0,0)–(0,1) plus (1,2), which touches (0,1) only at a corner, in a 2×3 box.
        /// </summary>
        public CookieCrackerSpookyTreasure3ATileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(0, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_3A"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure3BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A straight column of three cells, the same offsets as the school 3B set.
        /// </summary>
        public CookieCrackerSpookyTreasure3BTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(0, 1), new Vector2Int(0, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_3B"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure3CTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// The same three offsets as the school 3A set: a 2×2 box missing (0,0).
        /// </summary>
        public CookieCrackerSpookyTreasure3CTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_3C"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure4ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// An S shape in a 3×2 box, with the same offsets as the school 4C and 4D sets.
        /// </summary>
        public CookieCrackerSpookyTreasure4ATileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_4A"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure4BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A full row at y = 1 from x 0 to 2 plus (2,0) at its right end, giving an L in a 3×2 box.
        /// </summary>
        public CookieCrackerSpookyTreasure4BTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_4B"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure5ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A 2×3 box missing only (1,1): offsets (0,0),(1,0),(0,1),(0,2),(1,2) give 5 cells and
        /// value 40.
        /// </summary>
        public CookieCrackerSpookyTreasure5ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(0, 2), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_5A"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure5BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A column at x = 1 from y 0 to 2 with (2,0) off its bottom and (0,2) off its top, inside
        /// a 3×3 box.
        /// </summary>
        public CookieCrackerSpookyTreasure5BTileSet()
            : base(40, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(1, 1), new Vector2Int(0, 2), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_5B"))
        {
        }
    }

    public class CookieCrackerSpookyTreasure6ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A 2×4 box missing (0,0) and (1,1): 8 − 2 = 6 cells, still at value 40.
        /// </summary>
        public CookieCrackerSpookyTreasure6ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(0, 2), new Vector2Int(1, 2), new Vector2Int(0, 3), new Vector2Int(1, 3) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spooky/prefabs", "TreasureView_Spooky_6A"))
        {
        }
    }

    //! CookieCrackerSpring

    public class CookieCrackerSpringTileSetCollection : CookieCrackerTileSetCollection
    {
        /// <summary>
        /// Same three-field pattern as the spooky collection, rebuilt with fresh objects on every
        /// call, but with four regular sets, two special sets and different treasure groupings.
        /// </summary>
        protected override void InitializeTileSets()
        {
            // Four one-cell regular sets whose sprites come from the festival/spring/textures.hd
            // bundle.
            regularSets = new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerSpringCookieRegular1ATileSet(),
                new CookieCrackerSpringCookieRegular1BTileSet(),
                new CookieCrackerSpringCookieRegular1CTileSet(),
                new CookieCrackerSpringCookieRegular1DTileSet()
            };

            // One entry at index 0 with two one-cell special sets.
            specialCookieSetsBySize = new List<CookieCrackerCookieTileSet[]>();
            specialCookieSetsBySize.Add(new CookieCrackerCookieTileSet[]
            {
                new CookieCrackerSpringCookieSpecial1ATileSet(),
                new CookieCrackerSpringCookieSpecial1BTileSet()
            });

            // Entry 0 holds the four one- and two-cell spring treasures, all built with value 20.
            candyTileSetByPoints = new List<CookieCrackerTreasureTileSet[]>();
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
                new CookieCrackerSpringTreasure1ATileSet(),
                new CookieCrackerSpringTreasure1BTileSet(),
                new CookieCrackerSpringTreasure2ATileSet(),
                new CookieCrackerSpringTreasure2BTileSet()
            });

            // Entry 1 holds seven sets of three or four cells, all built with value 30; several
            // pairs here share identical offsets.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
                new CookieCrackerSpringTreasure3ATileSet(),
                new CookieCrackerSpringTreasure3BTileSet(),
                new CookieCrackerSpringTreasure3CTileSet(),
                new CookieCrackerSpringTreasure4ATileSet(),
                new CookieCrackerSpringTreasure4BTileSet(),
                new CookieCrackerSpringTreasure4CTileSet(),
                new CookieCrackerSpringTreasure4DTileSet()
            });

            // Entry 2 starts with the five-cell 5A set, which is built with value 40.
            candyTileSetByPoints.Add(new CookieCrackerTreasureTileSet[]
            {
                new CookieCrackerSpringTreasure5ATileSet(),
                new CookieCrackerSpringTreasure5BTileSet(),
                new CookieCrackerSpringTreasure6ATileSet(),
                new CookieCrackerSpringTreasure7ATileSet()
            });
        }
    }

    public class CookieCrackerSpringCookieRegular1ATileSet : CookieCrackerCookieTileSet
    {
        /// <summary>
        /// A one-cell spring cookie with sprite Cookie_Regular_1A and null for the last three base
        /// arguments.
        /// </summary>
        public CookieCrackerSpringCookieRegular1ATileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spring/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1A") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpringCookieRegular1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerSpringCookieRegular1BTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spring/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1B") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpringCookieRegular1CTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerSpringCookieRegular1CTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spring/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpringCookieRegular1DTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerSpringCookieRegular1DTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spring/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1D") },
                null, null, null)
        {
        }
    }

    public class CookieCrackerSpringCookieSpecial1ATileSet : CookieCrackerCookieTileSet
    {
        /// <summary>
        /// Like the spring regular cookies, but passes new int[] { 3 } as the third base argument,
        /// as the spooky specials do.
        /// </summary>
        public CookieCrackerSpringCookieSpecial1ATileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spring/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A") },
                new int[] { 3 }, null, null)
        {
        }
    }

    public class CookieCrackerSpringCookieSpecial1BTileSet : CookieCrackerCookieTileSet
    {
        public CookieCrackerSpringCookieSpecial1BTileSet()
            : base(
                new Vector2Int[] { new Vector2Int(0, 0) },
                new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.AssetBundle, "festival/spring/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B") },
                new int[] { 3 }, null, null)
        {
        }
    }

    public class CookieCrackerSpringTreasure1ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Single cell at the origin, value 20, prefab from festival/spring/prefabs.
        /// </summary>
        public CookieCrackerSpringTreasure1ATileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_1A"))
        {
        }
    }

    public class CookieCrackerSpringTreasure1BTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure1BTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_1B"))
        {
        }
    }

    public class CookieCrackerSpringTreasure2ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Two cells in one column, (0,0) and (0,1), the same offsets as the school 2C set.
        /// </summary>
        public CookieCrackerSpringTreasure2ATileSet()
            : base(20, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_2A"))
        {
        }
    }

    public class CookieCrackerSpringTreasure2BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// Two cells that touch only at a corner, leaving (0,0) empty, with the same offsets as the
        /// school 2A set.
        /// </summary>
        public CookieCrackerSpringTreasure2BTileSet()
            : base(20, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_2B"))
        {
        }
    }

    public class CookieCrackerSpringTreasure3ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A 2×2 box missing (0,0); the 3C set below has identical offsets and differs only in its
        /// prefab.
        /// </summary>
        public CookieCrackerSpringTreasure3ATileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_3A"))
        {
        }
    }

    public class CookieCrackerSpringTreasure3BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// An L with its corner at the origin, the same offsets as the school 3D set.
        /// </summary>
        public CookieCrackerSpringTreasure3BTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_3B"))
        {
        }
    }

    public class CookieCrackerSpringTreasure3CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure3CTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_3C"))
        {
        }
    }

    public class CookieCrackerSpringTreasure4ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// All four cells of a 2×2 square, (0,0) to (1,1); the 4D set has identical offsets.
        /// </summary>
        public CookieCrackerSpringTreasure4ATileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_4A"))
        {
        }
    }

    public class CookieCrackerSpringTreasure4BTileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A column at x = 1 from y 0 to 2 plus (0,1), with offsets identical to the 4C set below.
        /// </summary>
        public CookieCrackerSpringTreasure4BTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_4B"))
        {
        }
    }

    public class CookieCrackerSpringTreasure4CTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure4CTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_4C"))
        {
        }
    }

    public class CookieCrackerSpringTreasure4DTileSet : CookieCrackerTreasureTileSet
    {
        public CookieCrackerSpringTreasure4DTileSet()
            : base(30, new Vector2Int[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_4D"))
        {
        }
    }

    public class CookieCrackerSpringTreasure5ATileSet : CookieCrackerTreasureTileSet
    {
        /// <summary>
        /// A 2×3 box missing only (0,0): (1,0),(0,1),(1,1),(0,2),(1,2) give 5 cells and value 40.
        /// </summary>
        public CookieCrackerSpringTreasure5ATileSet()
            : base(40, new Vector2Int[] { new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(0, 2), new Vector2Int(1, 2) }, new SkyAssetPrefab(AssetLoadType.AssetBundle, "festival/spring/prefabs", "TreasureView_Spring_5A"))
        {
        }
    }
}
