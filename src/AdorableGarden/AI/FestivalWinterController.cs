/*
 * Supplies the winter-specific details of a cookie-cracker festival by overriding
 * FestivalCookieCrackerController. It gives the festival type and currency, template ids, house
 * templates, and the asset locations of prefabs, sprites and crack masks. Most members return
 * fixed values. GenerateEventDailyOffers builds three daily offers and wraps them in a timed or
 * untimed set, depending on whether the running festival event is an active winter one. It then
 * copies each offer's purchase count from the festival manager. InitializeCrackSprites fills the
 * crack sprite and mask arrays on its first call only.
 */
namespace Miraren.AdorableGarden.AI {
    using System;
    using I2.Loc;
    using Miraren.AdorableGarden.Loot;
    using Miraren.AdorableGarden.Model;
    using Miraren.AdorableGarden.Template;
    using Miraren.AdorableGarden.View;
    using Miraren.SkyStore;
    using UnityEngine;

    public class FestivalWinterController : FestivalCookieCrackerController {
        public override string GetFestivalName() {
            return ScriptLocalization.Festival_Winter.Name;
        }

        public override FestivalType GetSupportedFestival() {
            return FestivalType.WINTER;
        }

        public override SpecType GetFestivalCurrency() {
            return SpecType.MAM_WINTER;
        }
        
        public override string GetFestivalSpecialGuestTemplateId() {
            return "FestWinterUnitTemplate";
        }
        
        public override string GetFestivalItemTemplateId() {
            return "FestWinterItemTemplate";
        }

        /// <summary>
        /// Builds a fresh cookie-cracker map on every call, drawing on the game's shared rng, so
        /// the layout depends on that generator's state at the moment of the call.
        /// </summary>
        public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context) {
            return new UnitStateFestCookieCracker {
                map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
            };
        }

        public override SkyAssetPrefab GetHudIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/winter/prefabs", "Festival_Icon_Winter" });
        }

        public override SkyAssetPrefab GetEventViewPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/winter/prefabs", "FestivalEventView_Winter" });
        }
        
        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/winter/prefabs", "UIIcon_FestMamaBearReward_Winter" });
        }
        
        public override SkyAssetPrefab GetUnitHudIconPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/winter/prefabs", "FestivalUnitHudIcon_Winter" });
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/winter/prefabs", "HowToPlayConfirmDialog_Winter" });
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/shared/prefabs", "FestivalLastChanceConfirmDialog" });
        }

        protected override AssetData GetTextSpriteAsset() {
            return new AssetData("festival/winter/prefabs", "TextSprite_FestWinter");
        }

        /// <summary>
        /// The DEFAULT icon type gets the standard currency icon. Every other ChestIconType falls
        /// through to the large variant, which is addressed with an extra "Festival_Offer1" segment
        /// before the sprite name.
        /// </summary>
        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType) {
            switch (iconType) {
                case ChestIconType.DEFAULT:
                    return new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Icon_FestWinter");
                default:
                    return new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Festival_Offer1", "Icon_FestWinter_Large");
            }
        }
        
        protected override SkyAssetPrefab GetMiniGameViewPrefab() {
            return new SkyAssetPrefab(AssetLoadType.AUTO, new string[] { "festival/winter/prefabs", "CookieCrackerGameView_Winter" });
        }
        
        /// <summary>
        /// Returns a one-element array holding the daily festival offer set, with bought counts
        /// already filled in from the current game state.
        /// </summary>
        public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext) {
            SkyStoreTemplate stTemplate = SkyStoreTemplate.GetTemplate();
            // The lookup uses the festival manager's current eventId, and the result may be null.
            // The branch below handles that case.
            FestivalDef festival = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);

            // The three offers share one tint colour and are listed in a fixed order. Each pays
            // out festival currency: an ad watch gives 100, 125 gems give 550, and the daily store
            // product gives 1400, using the platform ids from the store template.
            SkySpecialOffer[] offers = new SkySpecialOffer[] {
                SkySpecialOffer.Create_v1("DailyFestivalAds", 1f, 6,
                    LootChest.ChestWatchAd(1), new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Festival_Offer1"),
                    new Color(0.9890f, 0.8250f, 1.0f), LootChest.ChestFest(GetFestivalCurrency(), 100)),
                SkySpecialOffer.Create_v1("DailyFestivalGems", 2f, 3,
                    LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Festival_Offer2"),
                    new Color(0.9890f, 0.8250f, 1.0f), LootChest.ChestFest(GetFestivalCurrency(), 550)),
                SkySpecialOffer.Create_v1("DailyFestival5", 2f, 2,
                    LootChest.ChestIAPProduct(stTemplate.festDaily5.idIos, stTemplate.festDaily5.idAndroid), new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Festival_Offer3"),
                    new Color(0.9890f, 0.8250f, 1.0f), LootChest.ChestFest(GetFestivalCurrency(), 1400))
            };
            
            // Only index 0 is ever filled. The array form matches the override's return type.
            SkySpecialOfferSetBase[] templates = new SkySpecialOfferSetBase[1];

            // Falls back to the untimed base set in three cases: no definition exists for the
            // event id, the event belongs to another festival type, or it is no longer active. For
            // example, a summer event id, or a winter event past its end, gets the untimed set.
            if (festival == null || festival.eventType != GetSupportedFestival() || !festival.IsActive()) {
                // Time unknown or expired, create Evergreen daily offers
                templates[0] = new SkySpecialOfferSetBase(
                    "DailyFestival",
                    (StringParamLoc)"Festival",
                    offers,
                    null,
                    1
                );
            } else {
                // Create Festival daily offers
                templates[0] = new SkySpecialOfferSet(
                    "DailyFestival",
                    (StringParamLoc)"Festival",
                    ServerTimeSubManager.startOfDayInLA,
                    DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()),
                    offers,
                    null,
                    1
                );
            }
            
            // Set boughtCount from game state
            foreach (SkySpecialOffer offer in templates[0].offers) {
                // Offers with no entry in the purchase-count dictionary count as zero bought.
                int boughtCount = 0;
                // The counts are keyed by offer id, so they line up with the "DailyFestivalAds",
                // "DailyFestivalGems" and "DailyFestival5" ids given above.
                if (gLogicContext.Game.festivalManager.dailyEventPurchaseCount.ContainsKey(offer.id)) {
                    boughtCount = gLogicContext.Game.festivalManager.dailyEventPurchaseCount[offer.id];
                }
                offer.boughtCount = boughtCount;
            }

            return templates;
        }

        public override string[] GetHouseTemplateIds() {
            // Only one house template is offered for this festival.
            return new string[] { "Winter2026HouseTemplate" };
        }
        
        protected override CookieCrackerTileSetCollection CreateTileSetCollection() {
            // Each call returns a new collection instance, so any caching is up to the caller.
            return new CookieCrackerWinterTileSetCollection();
        }
        
        public override void InitializeCrackSprites() {
            // Only initialize crack sprites once
            if (CrackSprites == null) {
                // Sprites and masks are listed in matching order, crack stage 1 to 3, so the same
                // index in each array names the same crack stage.
                CrackSprites = new SkyAssetSprite[] {
                    new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.AUTO, "festival/winter/textures.hd", "Cookie_Crack_3")
                };
                
                CrackMasks = new AssetData[] {
                    new AssetData("festival/winter/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/winter/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/winter/textures.hd", "Cookie_Crack_3_Mask")
                };
            }
        }
    }
}
