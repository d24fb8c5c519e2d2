/*
 * Supplies the Lantern festival's settings to the cookie-cracker festival logic it inherits: its
 * localized name, festival type, currency, template ids, tile set, and asset locations under
 * festival/lantern, plus one shared last-chance dialog. GenerateSpecialGuestState wraps a map from
 * the inherited generator, and GenerateEventDailyOffers builds the daily store offers and stamps
 * each with today's purchase count from the festival manager. InitializeCrackSprites fills the
 * inherited CrackSprites and CrackMasks fields once, on the first call that finds CrackSprites
 * null. The class declares no fields, and each asset getter builds a new reference per call.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class FestivalLanternController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            return I2.Loc.ScriptLocalization.Festival_Lantern.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            return FestivalType.Lantern;
        }

        public override SpecType GetFestivalCurrency()
        {
            return SpecType.Spec2011;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            return "FestLanternUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestLanternItemTemplate";
        }

        /// <summary>
        /// The map comes from context.Game.rng, so the result depends on that shared generator's
        /// current state; the cookie-cracker state is returned as the base mini-game type.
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
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/lantern/prefabs", "Festival_Icon_Lantern");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/lantern/prefabs", "FestivalEventView_Lantern");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/lantern/prefabs", "UIIcon_FestMamaBearReward_Lantern");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/lantern/prefabs", "FestivalUnitHudIcon_Lantern");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/lantern/prefabs", "HowToPlayConfirmDialog_Lantern");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
        }

        protected override AssetData GetTextSpriteAsset()
        {
            return new AssetData("festival/lantern/prefabs", "TextSprite_FestLantern");
        }

        /// <summary>
        /// Only ChestIconType.Reward gets the plain currency icon; every other icon type falls
        /// through to the large icon, named together with the Festival_Offer1 texture.
        /// </summary>
        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            if (iconType == ChestIconType.Reward)
                return new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Icon_FestLantern");

            return new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Festival_Offer1", "Icon_FestLantern_Large");
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.addressable, "festival/lantern/prefabs", "CookieCrackerGameView_Lantern");
        }

        /// <summary>
        /// Returns one set of three daily offers, each paying festival currency: 100 for the ad
        /// offer, 550 for the 125-gem offer and 1400 for the store product. The set gets a time
        /// window only while this festival is the current, active event.
        /// </summary>
        public override SkyStore.SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStore.SkyStoreTemplate storeTemplate = SkyStore.SkyStoreTemplate.GetTemplate();
            FestivalDef filData = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);

            // Shared by all three offers; red, green and blue are given, and alpha takes Unity's
            // default of 1.
            Color festivalLanternBackgroundColor = new Color(0.989f, 0.825f, 1f);

            SkyStore.SkySpecialOffer[] festivalLanternDailyOffers = new SkyStore.SkySpecialOffer[]
                {
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6,
                        LootChest.ChestWatchAd(1), new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Festival_Offer1"),
                        festivalLanternBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 100)),
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestivalGems", 2, 3,
                        LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Festival_Offer2"),
                        festivalLanternBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 550)),
                    SkyStore.SkySpecialOffer.Create_v1("DailyFestival5", 2, 2, LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos,
                        storeTemplate.festDaily5.idAndroid), new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd",
                        "Festival_Offer3"), festivalLanternBackgroundColor, LootChest.ChestFest(GetFestivalCurrency(), 1400))
                };

            SkyStore.SkySpecialOfferSetBase[] retVal = new SkyStore.SkySpecialOfferSetBase[1];

            // An event id with no definition, a definition of another festival type, or an
            // inactive one all yield the untimed base set rather than failing.
            if (filData == null || filData.eventType != GetSupportedFestival() || !filData.IsActive())
            {
                retVal[0] = new SkyStore.SkySpecialOfferSetBase("DailyFestival", "Festival", festivalLanternDailyOffers);
            }
            else
            {
                // The window ends at the next daily purchase reset, cast to long and read as Unix
                // seconds.
                retVal[0] = new SkyStore.SkySpecialOfferSet("DailyFestival", "Festival", ServerTimeSubManager.startOfDayInLA,
                    DateTimeOffset.FromUnixTimeSeconds((long)gLogicContext.Game.GetNextDailyPurchaseResetAt()), festivalLanternDailyOffers);
            }

            // Every offer is overwritten, so ids missing from dailyEventPurchaseCount show 0; with
            // counts {DailyFestivalGems: 2}, the gem offer reads 2 and the other two read 0.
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
            return new[] { "Lantern2026HouseTemplate" };
        }

        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            return new CookieCrackerLanternTileSetCollection();
        }

        /// <summary>
        /// Only CrackSprites is checked, so a later call does nothing even if CrackMasks was
        /// cleared by itself. Both arrays list the three crack stages in the same order, so entry i
        /// of the masks goes with sprite i.
        /// </summary>
        public override void InitializeCrackSprites()
        {
            if (CrackSprites == null)
            {
                CrackSprites = new SkyAssetSprite[]
                {
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.addressable, "festival/lantern/textures.hd", "Cookie_Crack_3")
                };

                CrackMasks = new AssetData[]
                {
                    new AssetData("festival/lantern/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/lantern/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/lantern/textures.hd", "Cookie_Crack_3_Mask")
                };
            }
        }
    }
}
