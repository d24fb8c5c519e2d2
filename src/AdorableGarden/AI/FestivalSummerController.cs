/*
 * Supplies the summer variant of the cookie-cracker festival. It overrides the inherited
 * controller's hooks with the SummerFestival2 type, FestivalCurrency2, summer template ids, the
 * summer tile set collection and asset paths under festival/summer. Nearly every member returns a
 * newly built constant. InitializeCrackSprites instead fills the crack sprite and mask arrays
 * once. GenerateEventDailyOffers reads the current event definition and the day's purchase counts
 * to build a single offer set, timed only while this festival is the active event.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using System;
using UnityEngine;
using Random = System.Random;

namespace Miraren.AdorableGarden.AI
{
    public class FestivalSummerController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            // The name comes from the localized ScriptLocalization term, so it follows the current
            // language.
            return ScriptLocalization.Festival_Summer.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            // The daily offer method checks the running event's type against this value before
            // giving the offers a time window.
            return FestivalType.SummerFestival2;
        }

        public override SpecType GetFestivalCurrency()
        {
            // The daily offers below call this method for their reward currency, so changing it
            // here also changes what those offers pay.
            return SpecType.FestivalCurrency2;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            return "FestSummerUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestSummerItemTemplate";
        }

        public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
        {
            // Each call returns a new cookie-cracker state. The inherited GenerateCookieCrackerMap
            // builds its map from the game and the game's own rng.
            return new UnitStateFestCookieCracker()
            {
                map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
            };
        }

        public override SkyAssetPrefab GetHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/summer/prefabs", "Festival_Icon_Summer");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/summer/prefabs", "FestivalEventView_Summer");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/summer/prefabs", "UIIcon_FestMamaBearReward_Summer");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/summer/prefabs", "FestivalUnitHudIcon_Summer");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/summer/prefabs", "HowToPlayConfirmDialog_Summer");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            // This dialog comes from the shared festival folder rather than festival/summer.
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
        }

        protected override global::AssetData GetTextSpriteAsset()
        {
            // The global:: prefix takes AssetData from the global namespace.
            return new global::AssetData("festival/summer/prefabs", "TextSprite_FestSummer");
        }

        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            // Only the Spread icon type gets the small icon. Every other ChestIconType gets the
            // large variant through the four-argument constructor that also names Festival_Offer1.
            if (iconType == ChestIconType.Spread)
            {
                return new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Icon_FestSummer");
            }
            else
            {
                return new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Festival_Offer1", "Icon_FestSummer_Large");
            }
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/summer/prefabs", "CookieCrackerGameView_Summer");
        }

        public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate storeTemplate = SkyStoreTemplate.GetTemplate();
            FestivalDef eventDef = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);
            // Builds three daily offers paying 100, 550 and 1400 of the festival currency for one
            // watched ad, 125 gems and the festDaily5 store product respectively. The product's
            // platform ids come from the store template. The tint is RGB in the 0–1 range, with
            // alpha left at 1.
            SkySpecialOffer[] offers = new SkySpecialOffer[]
            {
                // watch ads
                SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6,
                    LootChest.ChestWatchAd(1),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Festival_Offer1"),
                    new Color(0.989f, 0.825f, 1f), new LootChest[] { LootChest.ChestFest(GetFestivalCurrency(), 100) }),
                // 125 gems
                SkySpecialOffer.Create_v1("DailyFestivalGems", 2f, 3,
                    LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Festival_Offer2"),
                    new Color(0.989f, 0.825f, 1f), new LootChest[] { LootChest.ChestFest(GetFestivalCurrency(), 550) }),
                // iap
                SkySpecialOffer.Create_v1("DailyFestival5", 2, 2,
                    LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos, storeTemplate.festDaily5.idAndroid),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Festival_Offer3"),
                    new Color(0.989f, 0.825f, 1f), new LootChest[] { LootChest.ChestFest(GetFestivalCurrency(), 1400) }),
            };

            var sets = new SkySpecialOfferSetBase[1];
            // A time window is attached only if the event definition exists, matches
            // SummerFestival2 and is active. A null, mismatched or inactive event yields an
            // untimed base set holding the same offers.
            if (eventDef == null || eventDef.eventType != GetSupportedFestival() || !eventDef.IsActive())
            {
                sets[0] = new SkySpecialOfferSetBase("DailyFestival", "Festival", offers, null, 1);
            }
            else
            {
                // The window starts at the start of the day in LA and ends at the next daily
                // purchase reset, which is converted from Unix seconds.
                sets[0] = new SkySpecialOfferSet("DailyFestival", "Festival",
                ServerTimeSubManager.startOfDayInLA, DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()), offers, null, 1);
            }

            // Each offer's boughtCount is taken from dailyEventPurchaseCount by offer id,
            // defaulting to 0 when the id is absent. For example, DailyFestivalAds → 4 in the
            // dictionary yields boughtCount 4 on the ad offer and 0 on the other two.
            foreach (var offer in sets[0].offers)
            {
                int numPurchased = 0;
                if (gLogicContext.Game.festivalManager.dailyEventPurchaseCount.ContainsKey(offer.id))
                {
                    numPurchased = gLogicContext.Game.festivalManager.dailyEventPurchaseCount[offer.id];
                }

                offer.boughtCount = numPurchased;
            }

            return sets;
        }

        public override string[] GetHouseTemplateIds()
        {
            // The one house template tied to this festival.
            return new string[] { "Summer2026HouseTemplate" };
        }

        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            return new CookieCrackerSummerTileSetCollection();
        }

        public override void InitializeCrackSprites()
        {
            // The arrays are filled only while CrackSprites is null, so the work runs once per
            // instance.
            if (CrackSprites == null)
            {
                // Summer has three crack stages, and the mask at each index belongs to the sprite
                // at the same index. Keep both arrays the same length and order.
                CrackSprites = new SkyAssetSprite[]
                {
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/summer/textures.hd", "Cookie_Crack_3")
                };

                CrackMasks = new AssetData[]
                {
                    new AssetData("festival/summer/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/summer/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/summer/textures.hd", "Cookie_Crack_3_Mask")
                };
            }
        }
    }
}
