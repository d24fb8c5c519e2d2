/*
 * Converts hex cells between odd-row offset and cube coordinates, so a shape can be moved and
 * turned with plain cube arithmetic and then converted back. FestivalEasterController fills the
 * cookie cracker festival's hooks with Easter values. Its overrides return fixed names, asset
 * paths and offers, and its special guest state gets a map drawn from the game's rng. Its only
 * kept state is the crack sprite and mask arrays, built on the first InitializeCrackSprites call.
 * Daily offers are rebuilt on every call and take their bought counts from the festival manager's
 * dailyEventPurchaseCount.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using I2.Loc;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    // Shared hex-grid offset<->cube math for cookie cracker shape transforms.
    public static class CookieCrackerUtil
    {
        /// <summary>
        /// This is not cell-wise offset addition: the displacement is taken as the cube vector from
        /// cell (0,0) to (displaceX, displaceY). For example, (0,0) moved by (0,1) gives (0,1), but
        /// (0,1) moved by (0,1) gives (1,2).
        /// </summary>
        public static Vector2Int TranslateGrid(int x, int y, int displaceX, int displaceY)
        {
            // Both the cell and the displacement become cube vectors. For example, cell (3,2)
            // gives (2,2,-4) and displacement (1,1) gives (1,1,-2).
            Vector3Int c = OddOffsetToCube(x, y);
            Vector3Int displace = OddOffsetToCube(displaceX, displaceY);

            // Cube vectors add component by component and keep q + r + s at 0. For example,
            // (2,2,-4) + (1,1,-2) = (3,3,-6), which maps back to offset (4,3).
            Vector3Int result = c + displace;

            return CubeToOddOffset(result.x, result.y, result.z);
        }

        /// <summary>
        /// Rotates about cell (0,0) in 60-degree steps. Six steps return the start, and zero or
        /// negative counts leave the cell unchanged. For example, cube (1,0,-1) becomes (0,1,-1)
        /// after one step.
        /// </summary>
        public static Vector2Int RotateGrid(int x, int y, int r60Times)
        {
            Vector3Int cube = OddOffsetToCube(x, y);
            int q = cube.x;
            int r = cube.y;
            int s = cube.z;

            // Each pass maps (q,r,s) to (-r,-s,-q). Two passes give (s,q,r) and three give
            // (-q,-r,-s), a half turn. In offset terms, cell (1,0) becomes (0,1) after one step.
            // The loop runs r60Times passes, so its cost grows with the count rather than wrapping
            // at six.
            for (int i = 0; i < r60Times; i++) {
                // The new values go to temporaries first, so each is computed from the unrotated
                // q, r and s.
                int tmpQ = -r;
                int tmpR = -s;
                int tmpS = -q;

                q = tmpQ;
                r = tmpR;
                s = tmpS;
            }

            // s is passed, but CubeToOddOffset does not read it.
            return CubeToOddOffset(q, r, s);
        }

        /// <summary>
        /// Odd rows are the shifted ones. row - (row &amp; 1) is always even, so the halving is
        /// exact for negative rows too: row -1 gives -1. For example, (3,2) becomes cube (2,2,-4).
        /// </summary>
        private static Vector3Int OddOffsetToCube(int col, int row)
        {
            // For cell (0,-1): row & 1 is 1 in two's complement and (-1 - 1) / 2 = -1, so q = 1
            // and the cube is (1,-1,0).
            int q = col - (row - (row & 1)) / 2;
            int r = row;
            // s is set so that q + r + s is 0, which lets the inverse drop it.
            return new Vector3Int(q, r, -q - r);
        }

        /// <summary>
        /// Round trip: cube (2,2,-4) gives col = 2 + (2 - 0) / 2 = 3, which returns the offset cell
        /// (3,2).
        /// </summary>
        private static Vector2Int CubeToOddOffset(int q, int r, int s)
        {
            // Inverse of OddOffsetToCube. s is not needed, since q + r + s is always 0 for cubes
            // built and rotated here.
            int col = q + (r - (r & 1)) / 2;
            int row = r;
            return new Vector2Int(col, row);
        }
    }

    /// <summary>
    /// Supplies the Easter values for the base class's festival hooks. Apart from the crack arrays,
    /// every override builds or returns a fixed value and keeps no state.
    /// </summary>
    public class FestivalEasterController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            // The name comes from the I2 localization table, so it follows the player's language.
            return ScriptLocalization.Festival_Easter.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            return FestivalType.Easter;
        }

        public override SpecType GetFestivalCurrency()
        {
            // This is also the currency the daily offers reward, since they read it through
            // GetFestivalCurrency.
            return SpecType.FestivalToken_Easter;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            // Returns a fixed template id. This and the item template id are plain string
            // literals, so a typo is not caught at compile time.
            return "FestEasterUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestEasterItemTemplate";
        }

        public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
        {
            // A new state is built on each call, so every special guest gets its own map. The map
            // is drawn from the game's shared rng, so its values depend on where that rng is in
            // its sequence.
            UnitStateFestCookieCracker state = new UnitStateFestCookieCracker()
            {
                map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
            };

            return state;
        }

        public override SkyAssetPrefab GetHudIconPrefab()
        {
            // The Easter prefabs here load as ResourcesLocal from festival/easter/prefabs.
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/easter/prefabs",
                                      "Festival_Icon_Easter");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/easter/prefabs",
                                      "FestivalEventView_Easter");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/easter/prefabs",
                                      "UIIcon_FestMamaBearReward_Easter");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/easter/prefabs",
                                      "FestivalUnitHudIcon_Easter");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/easter/prefabs",
                                      "HowToPlayConfirmDialog_Easter");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            // Unlike the other prefabs here, this one loads from festival/shared/prefabs.
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/shared/prefabs",
                                      "FestivalLastChanceConfirmDialog");
        }

        protected override AssetData GetTextSpriteAsset()
        {
            // The text sprite uses AssetData rather than a SkyAsset type, so it carries no load
            // type.
            return new AssetData("festival/easter/prefabs",
                                 "TextSprite_FestEaster");
        }

        /// <summary>
        /// Normal gets the plain icon; every other icon type gets the large one.
        /// </summary>
        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            if (iconType == ChestIconType.Normal)
            {
                return new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                          "festival/easter/textures.hd",
                                          "Icon_FestEaster");
            }
            else
            {
                // The extra "Festival_Offer1" argument is the same name the ad offer uses for its
                // sprite.
                return new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                          "festival/easter/textures.hd",
                                          "Festival_Offer1",
                                          "Icon_FestEaster_Large");
            }
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.ResourcesLocal,
                                      "festival/easter/prefabs",
                                      "CookieCrackerGameView_Easter");
        }

        /// <summary>
        /// Offer ids double as keys into dailyEventPurchaseCount, so renaming an offer restores its
        /// purchase count as 0.
        /// </summary>
        public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            // Needed only for the festDaily5 product's iOS and Android ids.
            SkyStoreTemplate storeTemplate = SkyStoreTemplate.GetTemplate();
            
            // This may be null; the branch below checks for null before reading eventType or
            // calling IsActive.
            FestivalDef eventDef = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);
            
            // Prices and rewards: one watched ad for 100 festival tokens, 125 gems for 550, and
            // the festDaily5 store product for 1400.
            SkySpecialOffer[] eventOffer =
            {
                SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6, LootChest.ChestWatchAd(1),
                                          new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                                             "festival/easter/textures.hd",
                                                             "Festival_Offer1"),
                                          new UnityEngine.Color(1, 0.933f, 0.768f),
                                          new[] { LootChest.ChestFest(GetFestivalCurrency(), 100), }),
                SkySpecialOffer.Create_v1("DailyFestivalGems", 2, 3, LootChest.ChestGems(125),
                                          new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                                             "festival/easter/textures.hd",
                                                             "Festival_Offer2"), 
                                          new UnityEngine.Color(1, 0.933f, 0.768f),
                                          new[] { LootChest.ChestFest(GetFestivalCurrency(), 550), }),
                SkySpecialOffer.Create_v1("DailyFestival5", 2, 2,
                                          LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos,
                                                                    storeTemplate.festDaily5.idAndroid),
                                          new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                                             "festival/easter/textures.hd",
                                                             "Festival_Offer3"),
                                          new UnityEngine.Color(1, 0.933f, 0.768f),
                                          new[] { LootChest.ChestFest(GetFestivalCurrency(), 1400), }),
            };

            // There is one slot, so exactly one set is always returned. Both branches below wrap
            // the same three offers, so only the time window depends on the event.
            SkySpecialOfferSetBase[] offerSet = new SkySpecialOfferSetBase[1];
            
            // The null test comes first, so eventType is never read on a null def. The fallback is
            // taken when the def is null, belongs to another festival, or is not active.
            if (eventDef == null || eventDef.eventType != GetSupportedFestival() || !eventDef.IsActive())
            {
                // No active event of this festival: give a fallback set without a time window.
                offerSet[0] = new SkySpecialOfferSetBase("DailyFestival",
                                                         (StringParamLoc)"Festival",
                                                         eventOffer,
                                                         null,
                                                         1);
            }
            else
            {
                // The window runs from the start of day in LA to the next daily purchase reset,
                // which is given in Unix seconds.
                offerSet[0] = new SkySpecialOfferSet("DailyFestival",
                                                     (StringParamLoc)"Festival",
                                                     ServerTimeSubManager.startOfDayInLA,
                                                     System.DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()),
                                                     eventOffer,
                                                     null,
                                                     1);
            }
            
            // Restore the purchase counts.
            foreach (SkySpecialOffer offer in offerSet[0].offers)
            {
                // An offer with no recorded purchase shows 0.
                int boughtCount = 0;
                
                if (gLogicContext.Game.festivalManager.dailyEventPurchaseCount.ContainsKey(offer.id))
                {
                    boughtCount = gLogicContext.Game.festivalManager.dailyEventPurchaseCount[offer.id];
                }
                
                // Example: if dailyEventPurchaseCount holds only DailyFestivalGems = 2, the gems
                // offer shows 2, and the ads and DailyFestival5 offers show 0.
                offer.boughtCount = boughtCount;
            }
            
            // Callers get a fresh array and fresh offers on every call; purchase state carries
            // over only through dailyEventPurchaseCount.
            return offerSet;
        }

        public override string[] GetHouseTemplateIds()
        {
            return new[]
                   {
                       "FestEaster2026HouseTemplate",
                   };
        }
        
        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            // A new collection is built on each call; nothing is cached on this controller.
            CookieCrackerEasterTileSetCollection tileSetCollection = new CookieCrackerEasterTileSetCollection();
            
            return tileSetCollection;
        }
        
        public override void InitializeCrackSprites()
        {
            // Built once. CrackMasks is filled only alongside CrackSprites, so mask i always pairs
            // with sprite i by name.
            if (CrackSprites == null)
            {
                // Three crack sprites, Cookie_Crack_1 to Cookie_Crack_3, loaded from the easter
                // textures.hd folder.
                CrackSprites = new[]
                               {
                                   new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                                      "festival/easter/textures.hd",
                                                      "Cookie_Crack_1"),
                                   new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                                      "festival/easter/textures.hd",
                                                      "Cookie_Crack_2"),
                                   
                                   new SkyAssetSprite(AssetLoadType.ResourcesLocal,
                                                      "festival/easter/textures.hd",
                                                      "Cookie_Crack_3"),
                               };
                
                // Adding a crack sprite means adding its mask at the same index here.
                CrackMasks = new[]
                             {
                                 new AssetData("festival/easter/textures.hd",
                                               "Cookie_Crack_1_Mask"),
                                 new AssetData("festival/easter/textures.hd",
                                               "Cookie_Crack_2_Mask"),
                                 
                                 new AssetData("festival/easter/textures.hd",
                                               "Cookie_Crack_3_Mask"),
                             };
            }
        }
    }
}
