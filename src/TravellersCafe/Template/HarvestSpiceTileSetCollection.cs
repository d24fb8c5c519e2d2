using System.Collections.Generic;
using RandomUtil;
using UnityEngine;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// Collection of Harvest Spice Tile Sets
    /// </summary>
    /// <remarks>
    /// In case someone wonders why I designed it that way.
    /// <br/>
    /// I didn't want to let each board find it's own tile randomly.
    /// I wanted to make sure, there are colors that are prefered over other colors
    /// and basically make sure that players won't see all colors during all levels. (maybe some copies might be okay)
    /// </remarks>
    public class HarvestSpiceTileSetCollection {
        // singleton
        protected static HarvestSpiceTileSetCollection instance_;
        /// <summary>
        /// The instance is created lazily on first access, with no locking. The constructor builds
        /// every tile set and the whole id map at that point.
        /// </summary>
        public static HarvestSpiceTileSetCollection Instance {
            get {
                if (instance_ == null) {
                    instance_ = new HarvestSpiceTileSetCollection();
                }

                return instance_;
            }
        }

        #region Set References

        /// <summary>
        /// Dictionary with all tile set instances.
        /// </summary>
        /// <remarks>
        /// Unfortunately can't be the declaration type, since it can't get the values of the lists at instantiate.
        /// </remarks>
        private Dictionary<string, HarvestSpiceTileSet> tileSetInstances;

        /// <summary>
        /// All large normal cookie sets.
        /// </summary>
        /// <remarks>
        /// Unfortunately can't be the declaration type, since it can't get the values of the lists at instantiate.
        /// </remarks>
        protected HarvestSpiceCookieTileSet[] regularSets;

        /// <summary>
        /// All special sets.
        /// </summary>
        /// <remarks>
        /// It's a list with arrays since I want to have the special cookies also separated by size.
        /// That's currently not needed, but may be helpful in the future, so I kept it.
        /// </remarks>
        protected List<HarvestSpiceCookieTileSet[]> specialCookieSetsBySize;

        /// <summary>
        /// All candy tile sets.
        /// </summary>
        /// <remarks>
        /// It's a list with arrays since the candies are sorted by points.
        /// </remarks>
        protected List<HarvestSpiceCandyTileSet[]> candyTileSetByPoints;

        #endregion

        #region Random Positions

        private int lastUsedRegularIndex = int.MaxValue;

        private List<int> lastUsedSpecialIndex = new List<int>();

        private List<int> lastUsedCandyIndex = new List<int>();

        #endregion

        /// <summary>
        /// The order matters here. InitializeTileSets must run first, because the cursor lists and
        /// the id dictionary are both built from the arrays it fills.
        /// </summary>
        public HarvestSpiceTileSetCollection() {
            // fill lists;
            InitializeTileSets();

            // make lastIndex lists big enough
            foreach (var _ in specialCookieSetsBySize) {
                // The constructor adds one cursor per special size bucket, so lastUsedSpecialIndex
                // has the same count as specialCookieSetsBySize. Each cursor starts at
                // int.MaxValue so that the first draw from that bucket triggers a shuffle.
                this.lastUsedSpecialIndex.Add(int.MaxValue);
            }

            // this is the dictionary that has the sets as instances
            this.tileSetInstances = new Dictionary<string, HarvestSpiceTileSet>();
            // it's filled by iterating through all lists of sets that were filled by InitializeTileSets()
            foreach (var regularSet in this.regularSets) {
                // Dictionary.Add throws on a duplicate key. An id is the type name, so every set
                // class may appear only once across the regular, special and candy lists.
                this.tileSetInstances.Add(regularSet.id, regularSet);
            }

            foreach (var specialCookieSetsBySizes in this.specialCookieSetsBySize) {
                foreach (var specialCookieSet in specialCookieSetsBySizes) {
                    this.tileSetInstances.Add(specialCookieSet.id, specialCookieSet);
                }
            }

            // make lastIndex lists big enough
            for (int i = 0; i < candyTileSetByPoints.Count; i++) {
                // Same as above for candies: one cursor per points bucket, and each one forces a
                // shuffle on its first use.
                this.lastUsedCandyIndex.Add(int.MaxValue);
            }

            foreach (var candyTileSets in this.candyTileSetByPoints) {
                foreach (var candyTileSet in candyTileSets) {
                    this.tileSetInstances.Add(candyTileSet.id, candyTileSet);
                }
            }
        }

        /// <summary>
        /// Initializes all tile sets for that specific event.
        /// </summary>
        /// <remarks>
        /// Called from constructor.
        /// Can be overwritten to define different tile sets by each board. Just change amount or values within.
        /// </remarks>
        protected virtual void InitializeTileSets() {
            // An override has to fill all three fields. The constructor walks each of them, and a
            // null field would throw there.
            this.regularSets = new HarvestSpiceCookieTileSet[2] {
                new HarvestSpiceCookieRegular1ATileSet(),
                new HarvestSpiceCookieRegular1BTileSet(),
            };
            this.specialCookieSetsBySize = new List<HarvestSpiceCookieTileSet[]>();
            this.specialCookieSetsBySize.Add(new HarvestSpiceCookieTileSet[5] {
                new HarvestSpiceCookieSpecial1ATileSet(),
                new HarvestSpiceCookieSpecial1BTileSet(),
                new HarvestSpiceCookieSpecial1CTileSet(),
                new HarvestSpiceCookieSpecial1DTileSet(),
                new HarvestSpiceCookieSpecial1ETileSet(),
            });
            // This is bucket index 1, which means size 2 in GetSpecialCookieSetBySize. That holds
            // because a bucket's position in the list decides the size it is served for.
            this.specialCookieSetsBySize.Add(new HarvestSpiceCookieTileSet[1] {
                new HarvestSpiceCookieRegular7ATileSet()
            });

            this.candyTileSetByPoints = new List<HarvestSpiceCandyTileSet[]>();
            // This is bucket index 0, served for points value 1. The order of Add calls decides
            // which points value each array answers to.
            this.candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[11] {
                new HarvestSpiceCandy1CatTileSet(),
                new HarvestSpiceCandy1CornTileSet(),
                new HarvestSpiceCandy1GhostTileSet(),
                new HarvestSpiceCandy1TwistATileSet(),
                new HarvestSpiceCandy1TwistBTileSet(),
                new HarvestSpiceCandy2BearTileSet(),
                new HarvestSpiceCandy2PumpkinTileSet(),
                new HarvestSpiceCandy2SugarbeltTileSet(),
                new HarvestSpiceCandy2TubeGTileSet(),
                new HarvestSpiceCandy2TubeOTileSet(),
                new HarvestSpiceCandy2WormGTileSet(),
            });
            this.candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[12] {
                new HarvestSpiceCandy3BunnyTileSet(),
                new HarvestSpiceCandy3SugarstickTileSet(),
                new HarvestSpiceCandy3TubeGTileSet(),
                new HarvestSpiceCandy3TubeOTileSet(),
                new HarvestSpiceCandy3WormGTileSet(),
                new HarvestSpiceCandy3WormPTileSet(),
                new HarvestSpiceCandy4CornTileSet(),
                new HarvestSpiceCandy4KittyTileSet(),
                new HarvestSpiceCandy4SharkTileSet(),
                new HarvestSpiceCandy4SugarbeltTileSet(),
                new HarvestSpiceCandy4SugarstickTileSet(),
                new HarvestSpiceCandy4WormPTileSet(),
            });
            this.candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[3] {
                new HarvestSpiceCandy5SugarbeltTileSet(),
                new HarvestSpiceCandy5WormGTileSet(),
                new HarvestSpiceCandy5WormPTileSet(),
            });
        }

        #region Public Functions

        /// <summary>
        /// Returns the tile set instance by the given <paramref name="id"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Tile Set</returns>
        public HarvestSpiceTileSet GetTileSetById(string id) {
            // An unknown id gives back null instead of throwing. The null check on the dictionary
            // also keeps this method from throwing if it is reached while the constructor is still
            // running.
            if (this.tileSetInstances != null && this.tileSetInstances.ContainsKey(id)) {
                return this.tileSetInstances[id];
            }

            return null;
        }

        /// <summary>
        /// Returns the collection (array) of all regular cookie sets.
        /// </summary>
        /// <returns>All regular cookie sets</returns>
        public HarvestSpiceCookieTileSet[] GetRegularSet() {
            // The live array is returned, not a copy. Its order changes whenever
            // GetNextRegularCookie reshuffles, and a write by a caller would change what gets
            // dealt.
            return this.regularSets;
        }

        /// <summary>
        /// Returns the next new regular cookie set.
        /// </summary>
        /// <remarks>
        /// It also takes care of shuffling the order again when needed.
        /// </remarks>
        /// <param name="random">Random Generated</param>
        /// <returns>Cookie Set</returns>
        public HarvestSpiceCookieTileSet GetNextRegularCookie(Generator random) {
            // The cursor starts at int.MaxValue, so the first call always shuffles before anything
            // is dealt. Once every set has been handed out the order is shuffled again. With the
            // two regular sets this gives two draws per shuffle, and the second one is always the
            // set the first draw left over.
            if (this.lastUsedRegularIndex >= this.regularSets.Length) {
                // The shuffled result replaces the stored array, so the order persists across
                // calls until the next wrap.
                this.regularSets = this.regularSets.Shuffle(random);
                this.lastUsedRegularIndex = 0;
            }

            // The post-increment hands out the current slot and moves the cursor forward in one
            // step. When the cursor reaches Length, the check above reshuffles on the next call.
            return this.regularSets[this.lastUsedRegularIndex++];
        }

        /// <summary>
        /// Returns the collection (array) of special cookie sets sorted by <paramref name="size"/>.
        /// </summary>
        /// <param name="size">Amount of Fields required</param>
        /// <returns>Special Cookie Sets matching the given size</returns>
        public HarvestSpiceCookieTileSet[] GetSpecialCookieSetBySize(int size) {
            // Sizes are 1-based, so size 1 maps to bucket 0. A size of zero or less returns null,
            // and so does any size past the last bucket.
            int i = size - 1;
            if (i < 0) {
                return null;
            }

            if (i >= this.specialCookieSetsBySize.Count) {
                return null;
            }

            return specialCookieSetsBySize[i];
        }

        /// <summary>
        /// Returns the next special cookie with the given amount of occupied fields <paramref name="size"/> and
        /// takes care of shuffling the order again when needed.
        /// </summary>
        /// <param name="random">Random Generator</param>
        /// <param name="size">Amount of Fields required</param>
        /// <returns>Special Cookie Set</returns>
        public HarvestSpiceCookieTileSet GetNextSpecialCookieBySize(Generator random, int size) {
            // The null check below covers an out-of-range size, so i is only used once the bucket
            // is known to exist.
            int i = size - 1;
            HarvestSpiceCookieTileSet[] temp = GetSpecialCookieSetBySize(size);
            if (temp == null) {
                return null;
            }

            // Each size bucket keeps its own cursor, so the special sets of one size are dealt
            // independently of the others. The cursor list gets one entry per bucket in the
            // constructor, and that is what makes indexing by i valid here.
            if (this.lastUsedSpecialIndex[i] >= temp.Length) {
                // The shuffled array is written back into the bucket list. Because of that, a
                // later GetSpecialCookieSetBySize call returns the current dealt order and not the
                // order the sets were declared in.
                this.specialCookieSetsBySize[i] = this.specialCookieSetsBySize[i].Shuffle(random);
                this.lastUsedSpecialIndex[i] = 0;
            }

            return this.specialCookieSetsBySize[i][this.lastUsedSpecialIndex[i]++];
        }

        /// <summary>
        /// Returns the next candy set of the given <paramref name="points"/> and
        /// takes care of shuffling the order again when needed.
        /// </summary>
        /// <param name="random">Random Generator</param>
        /// <param name="points">Points the candy will give when being collected</param>
        /// <returns>Candy Tile Set</returns>
        public HarvestSpiceCandyTileSet GetNextCandyTileSetBySize(Generator random, int points) {
            // Points are 1-based, so with the three candy buckets only the values 1, 2 and 3 are
            // valid. Anything else returns null.
            int i = points - 1;
            if (i < 0 || i >= candyTileSetByPoints.Count) {
                return null;
            }

            // Here the cursor and the array it walks are both picked by i, where i is points minus
            // one. A new shuffle happens only once every set in the bucket has been dealt, so
            // within one pass no candy set of the same points comes up twice.
            if (this.lastUsedCandyIndex[i] >= candyTileSetByPoints[i].Length) {
                this.candyTileSetByPoints[i] = this.candyTileSetByPoints[i].Shuffle(random);
                this.lastUsedCandyIndex[i] = 0;
            }

            return this.candyTileSetByPoints[i][this.lastUsedCandyIndex[i]++];
        }

        #endregion
    }

    /// <summary>
    /// Base type of all tile sets. The id is the name of the concrete type.
    /// </summary>
    public class HarvestSpiceTileSet {
        public string id;

        public Vector2Int[] positions;

        public HarvestSpiceTileSet(Vector2Int[] positions) {
            // The id is taken from the runtime type, so renaming a subclass changes its id and any
            // lookup that relies on the stored string.
            this.id = GetType().Name;
            this.positions = positions;
        }
    }

    #region Cookies

    /// <summary>
    /// Represent the element type of a cookie board.
    /// </summary>
    public class HarvestSpiceCookieTileSet: HarvestSpiceTileSet {
        /// <summary>
        /// Sprite i belongs to field positions[i].
        /// </summary>
        public SkyAssetSprite[] spriteAssets;

        public int[] hpOverwrite;

        /// <summary>
        /// Entries in positions and spriteAssets line up by index, so each field's sprite sits at
        /// the same index as its field. hpOverwrite, crack sprites and crack masks are all optional
        /// and stay null when left out.
        /// </summary>
        public HarvestSpiceCookieTileSet(Vector2Int[] pos, SkyAssetSprite[] spriteAssets, int[] hpOverwrite = null, SkyAssetSprite[] crackSprites = null, AssetData[] crackMasks = null) : base(pos) {
            this.spriteAssets = spriteAssets;
            this.hpOverwrite = hpOverwrite;
            this.crackSprites = crackSprites;
            this.crackMasks = crackMasks;
        }

        private SkyAssetSprite[] crackSprites;

        private AssetData[] crackMasks;

        /// <summary>
        /// Without crack sprites, all three outputs come back null. Otherwise a single random index
        /// picks both the sprite and its mask, which means crackMasks needs at least as many
        /// entries as crackSprites.
        /// </summary>
        public void GetRandomCrackSprite(out SkyAssetSprite crackSprite, out AssetData crackMaskAsset, out Texture2D crackMask) {
            
            if (crackSprites == null || crackSprites.Length == 0) {
                crackSprite = null;
                crackMaskAsset = null;
                crackMask = null;
                return;
            }

            // Unity's int Random.Range excludes the upper bound, so the result always lies between
            // 0 and Length minus 1. It uses Unity's global random state, not the Generator passed
            // to the deal methods.
            int rand = Random.Range(0, crackSprites.Length);

            crackSprite = crackSprites[rand];
            crackMaskAsset = crackMasks[rand];
            // This loads the mask texture on every call with persistant set to false.
            crackMask = crackMaskAsset.Load<Texture2D>(persistant:false);
        }
    }

    #region Regular Cookie Sets

    /// <summary>
    /// Cookie Tile Sets that are one-field only.
    /// </summary>
    public class WinterCookieRegular1ATileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular1ATileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_1A"
            })
        }) { }
    }

    public class WinterCookieRegular1BTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular1BTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_1B"
            })
        }) { }
    }

    public class WinterCookieRegular1CTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular1CTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_1C"
            })
        }) { }
    }

    public class WinterCookieRegular1DTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular1DTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_1D"
            })
        }) { }
    }

    public class WinterCookieRegular1ETileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular1ETileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_1E"
            })
        }) { }
    }

    public class WinterCookieRegular1FTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular1FTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_1F"
            })
        }) { }
    }

    /// <summary>
    /// Cookies that cover multiple fields, with one sprite per field.
    /// </summary>
    public class WinterCookieRegular9ATileSet: HarvestSpiceCookieTileSet {
        /// <summary>
        /// The positions are grid offsets (x, y) from the set's origin, and each one lines up with
        /// the sprite at the same index below. For example, the first sprite, A2, is drawn at (2,
        /// 0).
        /// </summary>
        public WinterCookieRegular9ATileSet() : base(new Vector2Int[9] {
            new Vector2Int(2, 0),
            new Vector2Int(3, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(2, 1),
            new Vector2Int(3, 1),
            new Vector2Int(1, 2),
            new Vector2Int(2, 2),
            new Vector2Int(3, 2),
        }, new SkyAssetSprite[9] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_A2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_A3"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_B1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_B2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_B3"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_B4"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_C1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_C2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9A_C3"
            }),
        }) { }
    }

    public class WinterCookieRegular9BTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular9BTileSet() : base(new Vector2Int[9] {
            new Vector2Int(1, 0),
            new Vector2Int(2, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(2, 1),
            new Vector2Int(3, 1),
            new Vector2Int(1, 2),
            new Vector2Int(2, 2),
            new Vector2Int(3, 2),
        }, new SkyAssetSprite[9] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_A1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_A2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_B1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_B2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_B3"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_B4"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_C1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_C2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_9B_C3"
            }),
        }) { }
    }

    public class WinterCookieRegular10ATileSet: HarvestSpiceCookieTileSet {
        public WinterCookieRegular10ATileSet() : base(new Vector2Int[10] {
            new Vector2Int(1, 0),
            new Vector2Int(2, 0),
            new Vector2Int(3, 0),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(2, 1),
            new Vector2Int(3, 1),
            new Vector2Int(1, 2),
            new Vector2Int(2, 2),
            new Vector2Int(3, 2),
        }, new SkyAssetSprite[10] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_A1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_A2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_A3"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_B1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_B2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_B3"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_B4"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_C1"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_C2"
            }),
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Regular_10A_C3"
            }),
        }) { }
    }

    #endregion

    #region Special Cookie Sets

    /// <summary>
    /// Special one-field cookies with an overwritten HP of 3.
    /// </summary>
    public class WinterCookieSpecial1ATileSet: HarvestSpiceCookieTileSet {
        /// <summary>
        /// The int array is passed as hpOverwrite, with one entry for the set's one field.
        /// </summary>
        public WinterCookieSpecial1ATileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Special_1A"
            })
        }, new []{
            3
        }) { }
    }

    public class WinterCookieSpecial1BTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieSpecial1BTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Special_1B"
            })
        }, new []{
            3
        }) { }
    }

    public class WinterCookieSpecial1CTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieSpecial1CTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Special_1C"
            })
        }, new []{
            3
        }) { }
    }

    public class WinterCookieSpecial1DTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieSpecial1DTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Special_1D"
            })
        }, new []{
            3
        }) { }
    }

    public class WinterCookieSpecial1ETileSet: HarvestSpiceCookieTileSet {
        public WinterCookieSpecial1ETileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Special_1E"
            })
        }, new []{
            3
        }) { }
    }

    public class WinterCookieSpecial1FTileSet: HarvestSpiceCookieTileSet {
        public WinterCookieSpecial1FTileSet() : base(new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetSprite[1] {
            new SkyAssetSprite(SkyAssetSprite.AssetLoadType.TEXTURE2D, new[] {
                "liveevent/staticstore/winter/textures.hd",
                "WinterCookies",
                "Cookie_Special_1F"
            })
        }, new []{
            3
        }) { }
    }

    #endregion

    #endregion

    #region Candies

    #region Point Sets by Sizes

    #region 1-field Points

    public class WinterCandy1CandyGreenTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy1CandyGreenTileSet() : base(20, new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_1_CandyGreen"
        })) { }
    }

    public class WinterCandy1ChocoCoinTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy1ChocoCoinTileSet() : base(20, new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_1_ChocoCoin"
        })) { }
    }

    public class WinterCandy1SnowballTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy1SnowballTileSet() : base(20, new Vector2Int[1] {
            new Vector2Int(0, 0),
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_1_Snowball"
        })) { }
    }

    #endregion

    #region 2-field Points

    public class WinterCandy2CandyGreenTileSet: HarvestSpiceCandyTileSet {
        /// <summary>
        /// This set covers two fields stacked vertically, (0, 0) and (0, 1), and still gives 20
        /// points, the same as the one-field candies.
        /// </summary>
        public WinterCandy2CandyGreenTileSet() : base(20, new Vector2Int[2] {
            new Vector2Int(0, 0), new Vector2Int(0, 1)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_2_CandyGreen"
        })) { }
    }

    public class WinterCandy2SnowballTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy2SnowballTileSet() : base(20, new Vector2Int[2] {
            new Vector2Int(0, 0), new Vector2Int(0, 1)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_2_Snowball"
        })) { }
    }

    #endregion

    #region 3-field Points

    public class WinterCandy3CandiesRedTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy3CandiesRedTileSet() : base(30, new Vector2Int[3] {
            new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_3_CandiesRed"
        })) { }
    }

    public class WinterCandy3ChocoCoinTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy3ChocoCoinTileSet() : base(30, new Vector2Int[3] {
            new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_3_ChocoCoin"
        })) { }
    }

    #endregion

    #region 4-field Points

    public class WinterCandy4CandiesMixedTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy4CandiesMixedTileSet() : base(30, new Vector2Int[4] {
            new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 2)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_4_CandiesMixed"
        })) { }
    }

    public class WinterCandy4CandyCaneTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy4CandyCaneTileSet() : base(30, new Vector2Int[4] {
            new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(0, 2)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_4_CandyCane"
        })) { }
    }

    #endregion

    #region 5-field Points

    public class WinterCandy5GiraffeTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy5GiraffeTileSet() : base(40, new Vector2Int[5] {
            new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(0, 2), new Vector2Int(1, 2)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_5_Giraffe"
        })) { }
    }

    public class WinterCandy5CandyCaneTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy5CandyCaneTileSet() : base(40, new Vector2Int[5] {
            new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1), new Vector2Int(1, 2)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_5_CandyCane"
        })) { }
    }

    public class WinterCandy5CandyCaneTwistTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy5CandyCaneTwistTileSet() : base(40, new Vector2Int[5] {
            new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_5_CandyCaneTwist"
        })) { }
    }

    public class WinterCandy5SnowballTileSet: HarvestSpiceCandyTileSet {
        public WinterCandy5SnowballTileSet() : base(40, new Vector2Int[5] {
            new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(0, 2)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_5_Snowball"
        })) { }
    }

    #endregion

    #region 6-field Points

    public class WinterCandy6ChocoSantaTileSet: HarvestSpiceCandyTileSet {
        /// <summary>
        /// This set fills a 2-by-3 block of six fields and gives 40 points, the same as the
        /// five-field shapes.
        /// </summary>
        public WinterCandy6ChocoSantaTileSet() : base(40, new Vector2Int[6] {
            new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(0, 2), new Vector2Int(1, 2)
        }, new SkyAssetPrefab(AssetLoadType.Resource, new[] {
            "liveevent/staticstore/winter/prefabs", //  right now, all candies live in the same directory. Can be extended to use multiple directories.
            "WinterTreasureView_6_ChocoSanta"
        })) { }
    }

    #endregion

    #endregion

    #endregion
}
