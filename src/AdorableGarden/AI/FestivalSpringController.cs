/*
 * Supplies the spring variant of the cookie-cracker festival by overriding the inherited
 * controller's hooks with spring values: the localized name, festival type, currency, template
 * ids, tile set collection and asset locations under festival/spring. Most members build and
 * return a new constant object on each call. The crack sprite and mask arrays are the exception:
 * InitializeCrackSprites fills them once. GenerateEventDailyOffers is the only method here that
 * reads game state. It looks up the current event definition to decide whether the daily offer set
 * gets a time window, then copies today's purchase counts onto the offers.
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
    public class FestivalSpringController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            // The name comes from the I2 Localization ScriptLocalization term, so it follows the
            // current language rather than a fixed string.
            return ScriptLocalization.Festival_Spring.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            // GenerateEventDailyOffers compares the running event's type against this value, so a
            // mismatch sends the daily offers down the untimed branch.
            return FestivalType.SpringFestival;
        }

        public override SpecType GetFestivalCurrency()
        {
            // The daily offers below name FestivalCurrencySpring directly instead of calling this
            // method, so changing the currency here does not change what those offers pay.
            return SpecType.FestivalCurrencySpring;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            return "FestSpringUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestSpringItemTemplate";
        }

        public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
        {
            // Each call builds a new cookie-cracker state, which is returned through the broader
            // mini-game state type. The inherited GenerateCookieCrackerMap builds its map from the
            // game and the game's own rng, not from a new Random.
            return new UnitStateFestCookieCracker()
            {
                map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
            };
        }

        public override SkyAssetPrefab GetHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/spring/prefabs", "Festival_Icon_Spring");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/spring/prefabs", "FestivalEventView_Spring");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/spring/prefabs", "UIIcon_FestMamaBearReward_Spring");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/spring/prefabs", "FestivalUnitHudIcon_Spring");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/spring/prefabs", "HowToPlayConfirmDialog_Spring");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            // Unlike the other prefabs, this dialog is loaded from the shared festival folder, so
            // it is not spring-specific.
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
        }

        protected override global::AssetData GetTextSpriteAsset()
        {
            // AssetData is qualified with global:: so the type is taken from the global namespace.
            return new global::AssetData("festival/spring/prefabs", "TextSprite_FestSpring");
        }

        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            // Only the Spread icon type gets the small currency icon. Every other ChestIconType
            // falls through to the large variant, which is built with the four-argument
            // constructor that also names Festival_Offer1.
            if (iconType == ChestIconType.Spread)
            {
                return new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Icon_FestSpring");
            }
            else
            {
                return new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Festival_Offer1", "Icon_FestSpring_Large");
            }
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/spring/prefabs", "CookieCrackerGameView_Spring");
        }

        public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate storeTemplate = SkyStoreTemplate.GetTemplate();
            FestivalDef eventDef = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);
            // Builds three daily offers, each paying spring currency: 100 for watching one ad, 550
            // for 125 gems, and 1400 for the festDaily5 store product, whose iOS and Android ids
            // are read from the store template. The tint is given as RGB in the 0–1 range, and
            // Unity's three-argument Color leaves alpha at 1.
            SkySpecialOffer[] offers = new SkySpecialOffer[]
            {
                // watch ads
                SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6,
                    LootChest.ChestWatchAd(1),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Festival_Offer1"),
                    new Color(0.81f, 0.88f, 1f), new LootChest[] { LootChest.ChestFest(SpecType.FestivalCurrencySpring, 100) }),
                // 125 gems
                SkySpecialOffer.Create_v1("DailyFestivalGems", 2f, 3,
                    LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Festival_Offer2"),
                    new Color(0.81f, 0.88f, 1f), new LootChest[] { LootChest.ChestFest(SpecType.FestivalCurrencySpring, 550) }),
                // iap
                SkySpecialOffer.Create_v1("DailyFestival5", 2, 2,
                    LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos, storeTemplate.festDaily5.idAndroid),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Festival_Offer3"),
                    new Color(0.81f, 0.88f, 1f), new LootChest[] { LootChest.ChestFest(SpecType.FestivalCurrencySpring, 1400) }),
            };

            var sets = new SkySpecialOfferSetBase[1];
            // The timed set is used only when an event definition exists, has this festival's type
            // and is active. In every other case a plain base set with no time window is built, so
            // the offers can still be produced while spring is not running.
            if (eventDef == null || eventDef.eventType != GetSupportedFestival() || !eventDef.IsActive())
            {
                sets[0] = new SkySpecialOfferSetBase("DailyFestival", "Festival", offers, null, 1);
            }
            else
            {
                // The window runs from the start of the day in LA up to the next daily purchase
                // reset, which the game returns as Unix seconds.
                sets[0] = new SkySpecialOfferSet("DailyFestival", "Festival",
                ServerTimeSubManager.startOfDayInLA, DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()), offers, null, 1);
            }

            // Purchase counts are looked up by offer id, and an id missing from
            // dailyEventPurchaseCount counts as zero. For example, a dictionary holding only
            // DailyFestivalGems → 2 gives that offer boughtCount 2 and leaves the ad and store
            // offers at 0.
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
            // A single-element array, so spring offers exactly one house template.
            return new string[] { "FestSpring2026HouseTemplate" };
        }

        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            return new CookieCrackerSpringTileSetCollection();
        }

        public override void InitializeCrackSprites()
        {
            // The null check makes the fill happen once per instance; later calls leave both
            // arrays untouched. Both arrays are assigned inside the same branch.
            if (CrackSprites == null)
            {
                // Spring defines five crack stages. Sprite i pairs with mask i at the same index,
                // so both arrays must keep the same length and order when stages are added or
                // removed.
                CrackSprites = new SkyAssetSprite[]
                {
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Cookie_Crack_3"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Cookie_Crack_4"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/spring/textures.hd", "Cookie_Crack_5")
                };

                CrackMasks = new AssetData[]
                {
                    new AssetData("festival/spring/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/spring/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/spring/textures.hd", "Cookie_Crack_3_Mask"),
                    new AssetData("festival/spring/textures.hd", "Cookie_Crack_4_Mask"),
                    new AssetData("festival/spring/textures.hd", "Cookie_Crack_5_Mask")
                };
            }
        }
    }
}
