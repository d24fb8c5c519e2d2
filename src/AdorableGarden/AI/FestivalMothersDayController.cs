/*
 * Configures the Mother's Day festival on top of the inherited cookie-cracker controller:
 * localized name, festival type, currency, unit and item template ids, tile set, and addressable
 * assets under festival/mothersday, with the last-chance dialog taken from festival/shared. Guest
 * state is a cookie-cracker map from the base generator, driven by the game's random generator.
 * GenerateEventDailyOffers assembles three daily offers and copies in the festival manager's
 * per-offer purchase counts. Crack sprites and masks are written to inherited fields only on the
 * first InitializeCrackSprites call that finds CrackSprites null.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class FestivalMothersDayController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            return I2.Loc.ScriptLocalization.Festival_MothersDay.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            return FestivalType.MothersDay;
        }

        public override SpecType GetFestivalCurrency()
        {
            return SpecType.Spec2005;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            return "FestMothersDayUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestMothersDayItemTemplate";
        }

        /// <summary>
        /// Builds the guest's mini-game state from context.Game.rng, so any change to how that
        /// generator is seeded or consumed changes the map produced.
        /// </summary>
        public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
        {
            UnitStateFestCookieCracker result = new()
            {
                map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
            };

            return result;
        }

        public override SkyAssetPrefab GetHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/mothersday/prefabs", "Festival_Icon_MothersDay");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/mothersday/prefabs", "FestivalEventView_MothersDay");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/mothersday/prefabs", "UIIcon_FestMamaBearReward_MothersDay");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/mothersday/prefabs", "FestivalUnitHudIcon_MothersDay");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/mothersday/prefabs", "HowToPlayConfirmDialog_MothersDay");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
        }

        protected override AssetData GetTextSpriteAsset()
        {
            return new AssetData("festival/mothersday/prefabs", "TextSprite_FestMothersDay");
        }

        /// <summary>
        /// Reward icons use the small currency sprite; any other ChestIconType value gets the large
        /// sprite, named together with Festival_Offer1.
        /// </summary>
        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            if (iconType == ChestIconType.Reward)
                return new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Icon_FestMothersDay");

            return new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Festival_Offer1", "Icon_FestMothersDay_Large");
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/mothersday/prefabs", "CookieCrackerGameView_MothersDay");
        }

        /// <summary>
        /// Produces a one-element array: three offers paying this festival's currency (100 for
        /// watching one ad, 550 for 125 gems, 1400 for the store product whose iOS and Android ids
        /// come from the store template), each offer's boughtCount taken from today's counts.
        /// </summary>
        public override SkyStore.SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStore.SkyStoreTemplate storeTemplate = SkyStore.SkyStoreTemplate.GetTemplate();
            FestivalDef filData = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);

            // Unity Color from red, green and blue only; alpha defaults to 1.
            Color festivalBackgroundColor = new Color(0.989f, 0.825f, 1f);

            SkyStore.SkySpecialOffer[] festivalLanternDailyOffers = new SkyStore.SkySpecialOffer[]
                {
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6,
                        LootChest.ChestWatchAd(1), new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Festival_Offer1"),
                        festivalBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 100)),
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestivalGems", 2, 3,
                        LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Festival_Offer2"),
                        festivalBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 550)),
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestival5", 2, 2, LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos,
                        storeTemplate.festDaily5.idAndroid), new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd",
                        "Festival_Offer3"), festivalBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 1400))
                };

            SkyStore.SkySpecialOfferSetBase[] retVal = new SkyStore.SkySpecialOfferSetBase[1];

            // Any of three cases gives the untimed base set: no definition for the current event
            // id, a definition for another festival type, or one that is not active.
            if (filData == null || filData.eventType != GetSupportedFestival() || !filData.IsActive())
            {
                retVal[0] = new SkyStore.SkySpecialOfferSetBase("DailyFestival", "Festival", festivalLanternDailyOffers);
            }
            else
            {
                // Timed only for the live Mother's Day event, from
                // ServerTimeSubManager.startOfDayInLA until the next daily purchase reset, whose
                // value is cast to long and treated as Unix seconds.
                retVal[0] = new SkyStore.SkySpecialOfferSet("DailyFestival", "Festival", ServerTimeSubManager.startOfDayInLA,
                    DateTimeOffset.FromUnixTimeSeconds((long)gLogicContext.Game.GetNextDailyPurchaseResetAt()), festivalLanternDailyOffers);
            }

            // Each offer's count is rewritten on every call; an id absent from
            // dailyEventPurchaseCount reads 0, so with {DailyFestivalAds: 4} only the ad offer
            // shows 4 bought.
            foreach (SkyStore.SkySpecialOffer offer in retVal[0].offers)
            {
                int boughtAmount = 0;
                if (gLogicContext.Game.festivalManager.dailyEventPurchaseCount.ContainsKey(offer.id))
                {
                    boughtAmount = gLogicContext.Game.festivalManager.dailyEventPurchaseCount[offer.id];
                }

                offer.boughtCount = boughtAmount;
            }

            return retVal;
        }

        public override string[] GetHouseTemplateIds()
        {
            return new[] { "MothersDay2026HouseTemplate" };
        }

        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            return new CookieCrackerMothersDayTileSetCollection();
        }

        /// <summary>
        /// Guarded by CrackSprites alone; once it is set, this call leaves both arrays as they are.
        /// The two arrays list the three crack stages in matching order, so sprite i pairs with
        /// mask i.
        /// </summary>
        public override void InitializeCrackSprites()
        {
            if (CrackSprites == null)
            {
                CrackSprites = new SkyAssetSprite[]
                {
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/mothersday/textures.hd", "Cookie_Crack_3")
                };

                CrackMasks = new AssetData[]
                {
                    new AssetData("festival/mothersday/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/mothersday/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/mothersday/textures.hd", "Cookie_Crack_3_Mask")
                };
            }
        }
    }
}
