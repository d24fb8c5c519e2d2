/*
 * Declares the concrete tile-set types for two themes: Earth cookie sets, HarvestSpice candy sets
 * and HarvestSpice cookie sets. Almost every class is a parameterless constructor that hands fixed
 * literal data to its base constructor: a set of grid offsets plus sprite or prefab assets, and
 * for cookie sets an optional int array, crack sprites and mask asset data. EarthTileSetCollection
 * exposes one lazily created collection through a static field declared on
 * HarvestSpiceTileSetCollection, and its InitializeTileSets override fills three tables with fresh
 * tile-set instances. HarvestSpiceCandyTileSet, the base of every HarvestSpiceCandy class here,
 * keeps a point value and a prefab and passes the offsets on to HarvestSpiceTileSet. Each
 * constructor allocates its own arrays, so no instance shares literal data with another.
 */
namespace Miraren.TravellersCafe.Template {
    
    
    /// <summary>
    /// Earth cookie shape with four cells; it ends up in the second entry of the Earth special-sets
    /// list, not in the regular sets.
    /// </summary>
    public class EarthCookieRegular4ATileSet : HarvestSpiceCookieTileSet {
        
        /// <summary>
        /// Five arguments are passed in order: cell offsets, one sprite per offset (four each),
        /// null in the int-array slot, three crack sprites and three masks. The offsets (2,0),
        /// (0,1), (3,5) and (4,3) span x 0 to 4 and y 0 to 5. Each mask shares the texture path of
        /// the crack sprites, and its name is the matching crack name plus "_Mask". Both lists run
        /// Reg_1, Reg_2, Reg_3, so reordering one without the other changes which mask sits beside
        /// which crack sprite.
        /// </summary>
        public EarthCookieRegular4ATileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(2, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(3, 5),
                        new UnityEngine.Vector2Int(4, 3)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Barcode_1B"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Arrow_1A"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Barcode_1A"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Arrow_1B"})}, null, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Reg_1"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Reg_2"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Reg_3"})}, new AssetData[] {
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_1_Mask", null),
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_2_Mask", null),
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_3_Mask", null)}) {
        }
    }
    
    /// <summary>
    /// Earth four-cell variant that differs from EarthCookieRegular4ATileSet only in its cell
    /// offsets; it sits beside that class in the same special-sets entry.
    /// </summary>
    public class EarthCookieRegular4BTileSet : HarvestSpiceCookieTileSet {
        
        /// <summary>
        /// Offsets are (2,4), (0,2), (1,5) and (2,0); the sprite, crack and mask arrays repeat
        /// those of the 4A set entry for entry, including the null int-array argument.
        /// </summary>
        public EarthCookieRegular4BTileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(2, 4),
                        new UnityEngine.Vector2Int(0, 2),
                        new UnityEngine.Vector2Int(1, 5),
                        new UnityEngine.Vector2Int(2, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Barcode_1B"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Arrow_1A"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Barcode_1A"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Arrow_1B"})}, null, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Reg_1"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Reg_2"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Reg_3"})}, new AssetData[] {
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_1_Mask", null),
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_2_Mask", null),
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Reg_3_Mask", null)}) {
        }
    }
    
    /// <summary>
    /// One-cell Earth cookie that is the only entry in the first array of the Earth special-sets
    /// list.
    /// </summary>
    public class EarthCookieSpecial1ATileSet : HarvestSpiceCookieTileSet {
        
        /// <summary>
        /// The single offset (0,0) is paired with one sprite, and the third argument is an int
        /// array holding 3 where regular sets pass null. It supplies one crack sprite,
        /// Cookie_Crack_Spe_1, and one mask whose name adds "_Mask" to it. The HarvestSpice special
        /// cookies below pass the same 3 but null crack and mask arrays.
        /// </summary>
        public EarthCookieSpecial1ATileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Special_1A"})}, new int[] {
                        3}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/earth/textures.hd",
                                "EarthCookies",
                                "Cookie_Crack_Spe_1"})}, new AssetData[] {
                        new AssetData("liveevent/staticstore/earth/textures.hd", "Cookie_Crack_Spe_1_Mask", null)}) {
        }
    }
    
    /// <summary>
    /// Earth theme collection: it supplies a static accessor and fills the inherited tables with
    /// Earth tile sets.
    /// </summary>
    public class EarthTileSetCollection : HarvestSpiceTileSetCollection {
        
        /// <summary>
        /// Returns the base-typed collection, so callers see HarvestSpiceTileSetCollection members
        /// only; the first read creates the object and later reads return the same reference.
        /// </summary>
        public static HarvestSpiceTileSetCollection Instance {
            get {
                // The null test and the store both use the static field declared on
                // HarvestSpiceTileSetCollection, not a field of this class, so that one slot
                // serves every subclass. If another subclass had already filled instance_, this
                // getter returns that object and never creates an EarthTileSetCollection.
                if ((HarvestSpiceTileSetCollection.instance_ == null)) {
                    HarvestSpiceTileSetCollection.instance_ = new EarthTileSetCollection();
                }
                // After the first call this is whatever object is stored in the shared field, even
                // when it is not an EarthTileSetCollection.
                return HarvestSpiceTileSetCollection.instance_;
            }
        }
        
        /// <summary>
        /// Each call assigns new arrays and lists to the three inherited fields, replacing whatever
        /// they held, and creates new tile-set instances every time.
        /// </summary>
        protected override void InitializeTileSets() {
            // Regular table: four Earth regular sets, 1A through 1D, in that order.
            this.regularSets = new HarvestSpiceCookieTileSet[] {
                    new EarthCookieRegular1ATileSet(),
                    new EarthCookieRegular1BTileSet(),
                    new EarthCookieRegular1CTileSet(),
                    new EarthCookieRegular1DTileSet()};
            // Special table: a list of arrays rather than one flat array, so the sets are grouped
            // by list index.
            this.specialCookieSetsBySize = new System.Collections.Generic.List<HarvestSpiceCookieTileSet[]>();
            // Index 0 holds the one-cell special set alone.
            this.specialCookieSetsBySize.Add(new HarvestSpiceCookieTileSet[] {
                            new EarthCookieSpecial1ATileSet()});
            // Index 1 holds the two four-cell sets, so the list index is not the cell count: index
            // 0 means one cell and index 1 means four.
            this.specialCookieSetsBySize.Add(new HarvestSpiceCookieTileSet[] {
                            new EarthCookieRegular4ATileSet(),
                            new EarthCookieRegular4BTileSet()});
            // Candy table: a list of arrays, one array for each index of the list.
            this.candyTileSetByPoints = new System.Collections.Generic.List<HarvestSpiceCandyTileSet[]>();
            // Index 0 holds three sets: a sunflower, a clover and a dandelion set, in that order.
            this.candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[] {
                            new EarthCandy1SunflowerTileSet(),
                            new EarthCandy2CloverTileSet(),
                            new EarthCandy2DandelionsTileSet()});
            // Index 1 holds three sets as well; the digits in these names (3, 4, 4) are higher
            // than the 1 and 2 in the index 0 names.
            this.candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[] {
                            new EarthCandy3FoxGloveTileSet(),
                            new EarthCandy4DaisiesTileSet(),
                            new EarthCandy4HangingFlowerTileSet()});
            // Index 2 holds one set, so a lookup at this index can only return that single entry.
            this.candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[] {
                            new EarthCandy5DandelionsTileSet()});
        }
    }
    
    /// <summary>
    /// One-cell candy worth 20; like every HarvestSpiceCandy class here, it loads its prefab from
    /// the same "liveevent/staticstore/harvestspice/prefabs" path.
    /// </summary>
    public class HarvestSpiceCandy1CatTileSet : HarvestSpiceCandyTileSet {
        
        /// <summary>
        /// The prefab is built with Miraren.AssetLoadType.LiveEvent, which is a different enum type
        /// from the Miraren.SkyAssetSprite.AssetLoadType that the cookie sprites use, so the two
        /// are not interchangeable. The digit after "HarvestSpiceTreasureView_" matches the cell
        /// count in every candy class here: 1 here, with the single offset (0,0).
        /// </summary>
        public HarvestSpiceCandy1CatTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_1_Cat"})) {
        }
    }
    
    /// <summary>
    /// One-cell corn candy, value 20, offset (0,0); it differs from the cat set only in its prefab
    /// name.
    /// </summary>
    public class HarvestSpiceCandy1CornTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy1CornTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_1_Corn"})) {
        }
    }
    
    /// <summary>
    /// One-cell ghost candy, value 20, offset (0,0), prefab HarvestSpiceTreasureView_1_Ghost.
    /// </summary>
    public class HarvestSpiceCandy1GhostTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy1GhostTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_1_Ghost"})) {
        }
    }
    
    /// <summary>
    /// One-cell candy, value 20, offset (0,0); it shares its shape and value with the TwistB set
    /// that follows.
    /// </summary>
    public class HarvestSpiceCandy1TwistATileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy1TwistATileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_1_TwistA"})) {
        }
    }
    
    /// <summary>
    /// One-cell candy, value 20, offset (0,0); only its prefab name separates it from the TwistA
    /// set.
    /// </summary>
    public class HarvestSpiceCandy1TwistBTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy1TwistBTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_1_TwistB"})) {
        }
    }
    
    /// <summary>
    /// Two-cell candy worth 20, the same value as the one-cell sets. Its offsets (1,0) and (0,1)
    /// leave out (0,0), unlike the pumpkin, sugarbelt and tube sets, which use (0,0) and (0,1).
    /// </summary>
    public class HarvestSpiceCandy2BearTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy2BearTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_2_Bear"})) {
        }
    }
    
    /// <summary>
    /// Two-cell candy, value 20, offsets (0,0) and (0,1), which is the same shape as the sugarbelt
    /// and both tube sets.
    /// </summary>
    public class HarvestSpiceCandy2PumpkinTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy2PumpkinTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_2_Pumpkin"})) {
        }
    }
    
    /// <summary>
    /// Two-cell candy, value 20, with the vertical (0,0) and (0,1) offsets.
    /// </summary>
    public class HarvestSpiceCandy2SugarbeltTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy2SugarbeltTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_2_Sugarbelt"})) {
        }
    }
    
    /// <summary>
    /// Two-cell candy, value 20; its offsets and value match the TubeO set, and only the prefab
    /// name differs.
    /// </summary>
    public class HarvestSpiceCandy2TubeGTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy2TubeGTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_2_TubeG"})) {
        }
    }
    
    /// <summary>
    /// Two-cell candy, value 20, offsets (0,0) and (0,1), prefab HarvestSpiceTreasureView_2_TubeO.
    /// </summary>
    public class HarvestSpiceCandy2TubeOTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy2TubeOTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_2_TubeO"})) {
        }
    }
    
    /// <summary>
    /// Two-cell candy, value 20, using the same (1,0) and (0,1) offsets as the bear set rather than
    /// the vertical pair.
    /// </summary>
    public class HarvestSpiceCandy2WormGTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy2WormGTileSet() : 
                base(20, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_2_WormG"})) {
        }
    }
    
    /// <summary>
    /// Three-cell candy worth 30: each three- and four-cell set passes 30, and each five-cell set
    /// passes 40. Its offsets (1,0), (0,1) and (1,1) are three of the four cells of a 2x2 block,
    /// missing (0,0).
    /// </summary>
    public class HarvestSpiceCandy3BunnyTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy3BunnyTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_3_Bunny"})) {
        }
    }
    
    /// <summary>
    /// Three-cell candy, value 30, with the same offsets as the bunny set.
    /// </summary>
    public class HarvestSpiceCandy3SugarstickTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy3SugarstickTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_3_Sugarstick"})) {
        }
    }
    
    /// <summary>
    /// Three-cell candy, value 30; its offsets (0,0), (0,1) and (1,1) leave out (1,0) of the 2x2
    /// block.
    /// </summary>
    public class HarvestSpiceCandy3TubeGTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy3TubeGTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_3_TubeG"})) {
        }
    }
    
    /// <summary>
    /// Three-cell candy, value 30, offsets (0,0), (0,1) and (1,2); the third cell is at y 2 while
    /// the others stay at y 0 and 1.
    /// </summary>
    public class HarvestSpiceCandy3TubeOTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy3TubeOTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 2)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_3_TubeO"})) {
        }
    }
    
    /// <summary>
    /// Three-cell candy, value 30, in one column: (0,0), (0,1), (0,2).
    /// </summary>
    public class HarvestSpiceCandy3WormGTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy3WormGTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(0, 2)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_3_WormG"})) {
        }
    }
    
    /// <summary>
    /// Three-cell candy, value 30; it has the same single-column offsets as the WormG set above.
    /// </summary>
    public class HarvestSpiceCandy3WormPTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy3WormPTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(0, 2)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_3_WormP"})) {
        }
    }
    
    /// <summary>
    /// Four-cell candy worth 30, the same value as the three-cell sets. Its offsets are (1,0) and
    /// (2,0) on row 0 and (0,1) and (1,1) on row 1.
    /// </summary>
    public class HarvestSpiceCandy4CornTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy4CornTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(2, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_4_Corn"})) {
        }
    }
    
    /// <summary>
    /// Four-cell candy, value 30: (1,0) on row 0, then (0,1), (1,1) and (2,1) on row 1.
    /// </summary>
    public class HarvestSpiceCandy4KittyTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy4KittyTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1),
                        new UnityEngine.Vector2Int(2, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_4_Kitty"})) {
        }
    }
    
    /// <summary>
    /// Four-cell candy, value 30, offsets (1,0), (2,0), (0,1) and (2,1), which leaves out (1,1).
    /// </summary>
    public class HarvestSpiceCandy4SharkTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy4SharkTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(2, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(2, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_4_Shark"})) {
        }
    }
    
    /// <summary>
    /// Four-cell candy, value 30, filling the 2x2 block at (0,0) to (1,1); its offsets are the ones
    /// the WormP set lists, in the same order.
    /// </summary>
    public class HarvestSpiceCandy4SugarbeltTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy4SugarbeltTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_4_Sugarbelt"})) {
        }
    }
    
    /// <summary>
    /// Four-cell candy, value 30, offsets (1,0), (0,1), (1,1) and (1,2), reaching y 2.
    /// </summary>
    public class HarvestSpiceCandy4SugarstickTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy4SugarstickTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1),
                        new UnityEngine.Vector2Int(1, 2)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_4_Sugarstick"})) {
        }
    }
    
    /// <summary>
    /// Four-cell candy, value 30, a full 2x2 block listed as (0,0), (0,1), (1,0), (1,1).
    /// </summary>
    public class HarvestSpiceCandy4WormPTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy4WormPTileSet() : 
                base(30, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_4_WormP"})) {
        }
    }
    
    /// <summary>
    /// Five-cell candy worth 40, the highest value here. Its offsets are (0,0), (0,1), (1,2), (2,2)
    /// and (1,1), and they are not listed in row or column order.
    /// </summary>
    public class HarvestSpiceCandy5SugarbeltTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy5SugarbeltTileSet() : 
                base(40, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 2),
                        new UnityEngine.Vector2Int(2, 2),
                        new UnityEngine.Vector2Int(1, 1)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_5_Sugarbelt"})) {
        }
    }
    
    /// <summary>
    /// Five-cell candy, value 40, offsets spanning y 0 to 3: (1,0), (0,1), (1,1), (1,2) and (0,3).
    /// </summary>
    public class HarvestSpiceCandy5WormGTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy5WormGTileSet() : 
                base(40, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1),
                        new UnityEngine.Vector2Int(1, 2),
                        new UnityEngine.Vector2Int(0, 3)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_5_WormG"})) {
        }
    }
    
    /// <summary>
    /// Five-cell candy, value 40, offsets (1,0), (2,0), (0,1), (1,1) and (1,2), spanning three
    /// rows.
    /// </summary>
    public class HarvestSpiceCandy5WormPTileSet : HarvestSpiceCandyTileSet {
        
        public HarvestSpiceCandy5WormPTileSet() : 
                base(40, new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(2, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1),
                        new UnityEngine.Vector2Int(1, 2)}, new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.LiveEvent, new string[] {
                        "liveevent/staticstore/harvestspice/prefabs",
                        "HarvestSpiceTreasureView_5_WormP"})) {
        }
    }
    
    /// <summary>
    /// One-cell HarvestSpice cookie that passes one sprite and null for the int array, crack
    /// sprites and masks. Unlike the Earth sets, its sprite comes from
    /// "liveevent/staticstore/harvestspice/textures.hd" under the HarvestSpiceCookies group.
    /// </summary>
    public class HarvestSpiceCookieRegular1ATileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieRegular1ATileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_1A"})}, null, null, null) {
        }
    }
    
    /// <summary>
    /// One-cell cookie matching the 1A set except for its sprite name, with the same three trailing
    /// nulls.
    /// </summary>
    public class HarvestSpiceCookieRegular1BTileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieRegular1BTileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_1B"})}, null, null, null) {
        }
    }
    
    /// <summary>
    /// Seven-cell cookie: a 3x3 block without (0,0) and (0,2), with seven sprites and three
    /// trailing nulls. The sprite names follow the offset order. Row y0 gives (1,0) A1 and (2,0)
    /// A2, row y1 gives (0,1) B1, (1,1) B2 and (2,1) B3, and row y2 gives (1,2) C1 and (2,2) C2. So
    /// the letter steps with y, and the digit counts along each row. Adding or moving an offset
    /// means changing the sprite list to match.
    /// </summary>
    public class HarvestSpiceCookieRegular7ATileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieRegular7ATileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(1, 0),
                        new UnityEngine.Vector2Int(2, 0),
                        new UnityEngine.Vector2Int(0, 1),
                        new UnityEngine.Vector2Int(1, 1),
                        new UnityEngine.Vector2Int(2, 1),
                        new UnityEngine.Vector2Int(1, 2),
                        new UnityEngine.Vector2Int(2, 2)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_A1"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_A2"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_B1"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_B2"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_B3"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_C1"}),
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Regular_7A_C2"})}, null, null, null) {
        }
    }
    
    /// <summary>
    /// One-cell special cookie that passes the int array {3}, like the Earth special set, but with
    /// null crack sprites and masks.
    /// </summary>
    public class HarvestSpiceCookieSpecial1ATileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieSpecial1ATileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Special_1A"})}, new int[] {
                        3}, null, null) {
        }
    }
    
    /// <summary>
    /// Special cookie with the same arguments as 1A except the sprite name Cookie_Special_1B.
    /// </summary>
    public class HarvestSpiceCookieSpecial1BTileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieSpecial1BTileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Special_1B"})}, new int[] {
                        3}, null, null) {
        }
    }
    
    /// <summary>
    /// Special cookie with the same single offset and {3} array as 1A, using sprite
    /// Cookie_Special_1C.
    /// </summary>
    public class HarvestSpiceCookieSpecial1CTileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieSpecial1CTileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Special_1C"})}, new int[] {
                        3}, null, null) {
        }
    }
    
    /// <summary>
    /// Special cookie matching 1A apart from sprite Cookie_Special_1D.
    /// </summary>
    public class HarvestSpiceCookieSpecial1DTileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieSpecial1DTileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Special_1D"})}, new int[] {
                        3}, null, null) {
        }
    }
    
    /// <summary>
    /// Special cookie matching 1A apart from sprite Cookie_Special_1E.
    /// </summary>
    public class HarvestSpiceCookieSpecial1ETileSet : HarvestSpiceCookieTileSet {
        
        public HarvestSpiceCookieSpecial1ETileSet() : 
                base(new UnityEngine.Vector2Int[] {
                        new UnityEngine.Vector2Int(0, 0)}, new Miraren.SkyAssetSprite[] {
                        new Miraren.SkyAssetSprite(Miraren.SkyAssetSprite.AssetLoadType.LiveEvent, new string[] {
                                "liveevent/staticstore/harvestspice/textures.hd",
                                "HarvestSpiceCookies",
                                "Cookie_Special_1E"})}, new int[] {
                        3}, null, null) {
        }
    }
    
    /// <summary>
    /// Base of every HarvestSpiceCandy set above: it stores a prefab and an int value beside the
    /// offsets that HarvestSpiceTileSet receives. The Earth collection fills its candy table with
    /// HarvestSpiceCandyTileSet arrays.
    /// </summary>
    public class HarvestSpiceCandyTileSet : HarvestSpiceTileSet {
        
        /// <summary>
        /// Stored as passed to the constructor, with no null check; each subclass here passes a
        /// LiveEvent prefab.
        /// </summary>
        public Miraren.SkyAssetPrefab prefabAsset;
        
        /// <summary>
        /// The subclasses here set it to 20, 30 or 40. Because the field is public and not
        /// readonly, it can be changed after construction.
        /// </summary>
        public int value;
        
        /// <summary>
        /// Offsets go to the base constructor first, and the two fields are assigned only after it
        /// returns. Neither argument is checked, so null or negative input is kept as given.
        /// </summary>
        public HarvestSpiceCandyTileSet(int value, UnityEngine.Vector2Int[] pos, Miraren.SkyAssetPrefab prefabAsset) : 
                base(pos) {
            this.prefabAsset = prefabAsset;
            this.value = value;
        }
    }
}
