/*
 * Declares the winter event tile sets that plug into the shared HarvestSpice cookie and candy
 * types. WinterCookieSpecial1GTileSet fixes the constructor arguments for one cookie tile set.
 * WinterTileSetCollection exposes a lazily created instance and overrides InitializeTileSets to
 * fill the inherited regularSets, specialCookieSetsBySize and candyTileSetByPoints fields.
 */
using Miraren.Loot;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Template {
    public class WinterCookieSpecial1GTileSet : HarvestSpiceCookieTileSet {
        /// <summary>
        /// Each of the three arrays passed to the base constructor holds exactly one element: the
        /// cell (0,0), a sprite loaded from the static store, and the value 3.
        /// </summary>
        public WinterCookieSpecial1GTileSet() : base(new Vector2Int[] { new Vector2Int(0,0) },
            new SkyAssetSprite[] {
                new SkyAssetSprite(SkyAssetSprite.AssetLoadType.STATIC_STORE, "liveevent/staticstore/winter/textures.hd", "WinterCookies", "Cookie_Special_1G")
            },
            new int[] {
                3
            }) {
        }
    }

    public class WinterTileSetCollection : HarvestSpiceTileSetCollection {
        /// <summary>
        /// Hides the base Instance with `new`. Code that reads Instance through the
        /// HarvestSpiceTileSetCollection type does not reach this getter.
        /// </summary>
        public static new HarvestSpiceTileSetCollection Instance {
            get {
                // Creates the object only while instance_ is null. Once instance_ is set, the
                // getter returns whatever object it holds.
                if (instance_ == null) {
                    instance_ = new WinterTileSetCollection();
                }
                return instance_;
            }
        }

        public WinterTileSetCollection() { }

        protected override void InitializeTileSets() {
            regularSets = new HarvestSpiceCookieTileSet[] {
                new WinterCookieRegular1ATileSet(),
                new WinterCookieRegular1BTileSet(),
                new WinterCookieRegular1CTileSet()
            };

            specialCookieSetsBySize = new List<HarvestSpiceCookieTileSet[]>();
            // Index 0 holds the seven Special 1A–1G sets. It includes the 1G set declared above.
            specialCookieSetsBySize.Add(new HarvestSpiceCookieTileSet[] {
                new WinterCookieSpecial1ATileSet(),
                new WinterCookieSpecial1BTileSet(),
                new WinterCookieSpecial1CTileSet(),
                new WinterCookieSpecial1DTileSet(),
                new WinterCookieSpecial1ETileSet(),
                new WinterCookieSpecial1FTileSet(),
                new WinterCookieSpecial1GTileSet(),
            });
            // Index 1 holds six sets of the Regular cookie classes rather than Special ones.
            specialCookieSetsBySize.Add(new HarvestSpiceCookieTileSet[] {
                new WinterCookieRegular1DTileSet(),
                new WinterCookieRegular1ETileSet(),
                new WinterCookieRegular1FTileSet(),
                new WinterCookieRegular9ATileSet(),
                new WinterCookieRegular9BTileSet(),
                new WinterCookieRegular10ATileSet()
            });

            candyTileSetByPoints = new List<HarvestSpiceCandyTileSet[]>();
            // The candy list holds three arrays, with five, four and five sets at indexes 0, 1 and
            // 2.
            candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[] { new WinterCandy1CandyGreenTileSet(), new WinterCandy1ChocoCoinTileSet(), new WinterCandy1SnowballTileSet(), new WinterCandy2CandyGreenTileSet(), new WinterCandy2SnowballTileSet() });
            candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[] { new WinterCandy3CandiesRedTileSet(), new WinterCandy3ChocoCoinTileSet(), new WinterCandy4CandiesMixedTileSet(), new WinterCandy4CandyCaneTileSet(), });
            candyTileSetByPoints.Add(new HarvestSpiceCandyTileSet[] { new WinterCandy5CandyCaneTileSet(), new WinterCandy5CandyCaneTwistTileSet(), new WinterCandy5GiraffeTileSet(), new WinterCandy5SnowballTileSet(), new WinterCandy6ChocoSantaTileSet(), });
        }
    }
}
