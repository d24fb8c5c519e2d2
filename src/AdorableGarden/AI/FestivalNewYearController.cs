/*
 * Gives the inherited cookie-cracker controller its New Year settings: localized name, festival
 * type, currency, template ids, house template, tile set, and addressable assets from
 * festival/newyear, plus the shared last-chance dialog. Special-guest state holds a map generated
 * by the base class from the game's random generator. GenerateEventDailyOffers builds the daily
 * store set, adds a time window only while the New Year event is live, and fills each offer's
 * bought count from the festival manager. InitializeCrackSprites assigns the inherited crack
 * sprite and mask arrays together, once.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class FestivalNewYearController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            return I2.Loc.ScriptLocalization.Festival_NewYear.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            return FestivalType.NewYear;
        }

        public override SpecType GetFestivalCurrency()
        {
            return SpecType.Spec2013;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            return "FestNewYearUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestNewYearItemTemplate";
        }

        /// <summary>
        /// Map generation draws on context.Game.rng, so the map produced depends on that
        /// generator's state at the time of the call.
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
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/newyear/prefabs", "Festival_Icon_NewYear");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/newyear/prefabs", "FestivalEventView_NewYear");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/newyear/prefabs", "UIIcon_FestMamaBearReward_NewYear");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/newyear/prefabs", "FestivalUnitHudIcon_NewYear");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/newyear/prefabs", "HowToPlayConfirmDialog_NewYear");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
        }

        protected override AssetData GetTextSpriteAsset()
        {
            return new AssetData("festival/newyear/prefabs", "TextSprite_FestNewYear");
        }

        /// <summary>
        /// Any icon type other than Reward returns the large currency sprite, named together with
        /// the Festival_Offer1 texture.
        /// </summary>
        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            if (iconType == ChestIconType.Reward)
                return new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Icon_FestNewYear");

            return new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Festival_Offer1", "Icon_FestNewYear_Large");
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/newyear/prefabs", "CookieCrackerGameView_NewYear");
        }

        /// <summary>
        /// Creates three daily offers that pay festival currency from GetFestivalCurrency: 100 for
        /// one ad view, 550 for 125 gems and 1400 for the store product. They are returned as a
        /// single set that is timed only during the active New Year event.
        /// </summary>
        public override SkyStore.SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStore.SkyStoreTemplate storeTemplate = SkyStore.SkyStoreTemplate.GetTemplate();
            FestivalDef filData = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);

            // Background for every offer; only red, green and blue are passed, so alpha stays at
            // 1.
            Color festivalBackgroundColor = new Color(0.989f, 0.825f, 1f);

            SkyStore.SkySpecialOffer[] festivalLanternDailyOffers = new SkyStore.SkySpecialOffer[]
                {
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6,
                        LootChest.ChestWatchAd(1), new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Festival_Offer1"),
                        festivalBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 100)),
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestivalGems", 2, 3,
                        LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Festival_Offer2"),
                        festivalBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 550)),
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestival5", 2, 2, LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos,
                        storeTemplate.festDaily5.idAndroid), new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd",
                        "Festival_Offer3"), festivalBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 1400))
                };

            SkyStore.SkySpecialOfferSetBase[] retVal = new SkyStore.SkySpecialOfferSetBase[1];

            // Missing definition, wrong festival type and inactive event each fall back to the
            // untimed base set, so the method still returns offers outside the event.
            if (filData == null || filData.eventType != GetSupportedFestival() || !filData.IsActive())
            {
                retVal[0] = new SkyStore.SkySpecialOfferSetBase("DailyFestival", "Festival", festivalLanternDailyOffers);
            }
            else
            {
                // The window runs from ServerTimeSubManager.startOfDayInLA to the next daily
                // reset, converted from Unix seconds after a cast to long.
                retVal[0] = new SkyStore.SkySpecialOfferSet("DailyFestival", "Festival", ServerTimeSubManager.startOfDayInLA,
                    DateTimeOffset.FromUnixTimeSeconds((long)gLogicContext.Game.GetNextDailyPurchaseResetAt()), festivalLanternDailyOffers);
            }

            // Each call rewrites every offer's boughtCount; with {DailyFestival5: 1}, the product
            // offer reads 1 and the ad and gem offers read 0.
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
            return new[] { "NewYear2027HouseTemplate" };
        }

        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            return new CookieCrackerNewYearTileSetCollection();
        }

        /// <summary>
        /// Checks only CrackSprites, so after the first call nothing is rebuilt, even if CrackMasks
        /// was cleared separately. Sprites and masks follow the same three-stage order, so entry i
        /// of each belongs together.
        /// </summary>
        public override void InitializeCrackSprites()
        {
            if (CrackSprites == null)
            {
                CrackSprites = new SkyAssetSprite[]
                {
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/newyear/textures.hd", "Cookie_Crack_3")
                };

                CrackMasks = new AssetData[]
                {
                    new AssetData("festival/newyear/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/newyear/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/newyear/textures.hd", "Cookie_Crack_3_Mask")
                };
            }
        }
    }
}
