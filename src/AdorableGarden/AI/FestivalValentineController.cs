/*
 * Supplies the valentine variant of the cookie-cracker festival. It overrides the inherited
 * controller's hooks with the ValentineFestival type, its currency, valentine template ids, the
 * valentine tile set collection and assets under festival/valentine. Most members return a newly
 * built constant object per call, while InitializeCrackSprites fills the crack sprite and mask
 * arrays once. GenerateEventDailyOffers builds one set of three currency offers. It gives that set
 * a time window only while the valentine event is the active one, and it stamps each offer with
 * the day's recorded purchase count.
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
    public class FestivalValentineController : FestivalCookieCrackerController
    {
        public override string GetFestivalName()
        {
            // The name is read from the localized ScriptLocalization term, so it changes with the
            // current language.
            return ScriptLocalization.Festival_Valentine.Name;
        }

        public override FestivalType GetSupportedFestival()
        {
            // GenerateEventDailyOffers compares the running event's type to this value to choose
            // between the timed and untimed offer set.
            return FestivalType.ValentineFestival;
        }

        public override SpecType GetFestivalCurrency()
        {
            // The daily offers use the ChestFestValentine helper rather than this method, so
            // changing the currency here does not change what those offers pay.
            return SpecType.FestivalCurrencyValentine;
        }

        public override string GetFestivalSpecialGuestTemplateId()
        {
            return "FestValentineUnitTemplate";
        }

        public override string GetFestivalItemTemplateId()
        {
            return "FestValentineItemTemplate";
        }

        public override UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context)
        {
            // Each call builds a new cookie-cracker state, returned as the broader mini-game state
            // type. The inherited GenerateCookieCrackerMap fills the map from the game and its
            // rng.
            return new UnitStateFestCookieCracker()
            {
                map = GenerateCookieCrackerMap(context.Game, context.Game.rng)
            };
        }

        public override SkyAssetPrefab GetHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/valentine/prefabs", "Festival_Icon_Valentine");
        }

        public override SkyAssetPrefab GetEventViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/valentine/prefabs", "FestivalEventView_Valentine");
        }

        public override SkyAssetPrefab GetMamaBearReadyToDropIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/valentine/prefabs", "UIIcon_FestMamaBearReward_Valentine");
        }

        public override SkyAssetPrefab GetUnitHudIconPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/valentine/prefabs", "FestivalUnitHudIcon_Valentine");
        }

        protected override SkyAssetPrefab GetSpecialGuestConfirmDialogPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/valentine/prefabs", "HowToPlayConfirmDialog_Valentine");
        }

        public override SkyAssetPrefab GetLastChanceWarningDialogPrefab()
        {
            // This is the one prefab loaded from the shared festival folder instead of the
            // valentine folder.
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/shared/prefabs", "FestivalLastChanceConfirmDialog");
        }

        protected override global::AssetData GetTextSpriteAsset()
        {
            // AssetData is resolved from the global namespace through the global:: prefix.
            return new global::AssetData("festival/valentine/prefabs", "TextSprite_FestValentine");
        }

        protected override SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType)
        {
            // The Spread icon type gets the small currency icon. Any other ChestIconType receives
            // the large variant, built with the four-argument constructor that also passes
            // Festival_Offer1.
            if (iconType == ChestIconType.Spread)
            {
                return new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Icon_FestValentine");
            }
            else
            {
                return new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Festival_Offer1", "Icon_FestValentine_Large");
            }
        }

        protected override SkyAssetPrefab GetMiniGameViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Festival, "festival/valentine/prefabs", "CookieCrackerGameView_Valentine");
        }

        public override SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate storeTemplate = SkyStoreTemplate.GetTemplate();
            FestivalDef eventDef = FestivalDef.GetById(gLogicContext.Game.festivalManager.eventId);
            // Builds three daily offers rewarding 100, 550 and 1400 valentine currency through
            // ChestFestValentine. They are paid for by one watched ad, 125 gems and the festDaily5
            // store product, whose iOS and Android ids come from the store template. The tint is
            // RGB in the 0–1 range, with Unity leaving alpha at 1.
            SkySpecialOffer[] offers = new SkySpecialOffer[]
            {
                // watch ads
                SkySpecialOffer.Create_v1("DailyFestivalAds", 1, 6,
                    LootChest.ChestWatchAd(1),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Festival_Offer1"),
                    new Color(1f, 0.933f, 0.768f), new LootChest[] { LootChest.ChestFestValentine(100) }),
                // 125 gems
                SkySpecialOffer.Create_v1("DailyFestivalGems", 2f, 3,
                    LootChest.ChestGems(125), new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Festival_Offer2"),
                    new Color(1f, 0.933f, 0.768f), new LootChest[] { LootChest.ChestFestValentine(550) }),
                // iap
                SkySpecialOffer.Create_v1("DailyFestival5", 2, 2,
                    LootChest.ChestIAPProduct(storeTemplate.festDaily5.idIos, storeTemplate.festDaily5.idAndroid),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Festival_Offer3"),
                    new Color(1f, 0.933f, 0.768f), new LootChest[] { LootChest.ChestFestValentine(1400) }),
            };

            var sets = new SkySpecialOfferSetBase[1];
            // The offers get a time window only when the event definition is found, its type is
            // ValentineFestival and it is active. Otherwise they go into a plain base set with no
            // window, so the method still returns one set.
            if (eventDef == null || eventDef.eventType != GetSupportedFestival() || !eventDef.IsActive())
            {
                sets[0] = new SkySpecialOfferSetBase("DailyFestival", "Festival", offers, null, 1);
            }
            else
            {
                // The window spans from the start of the day in LA to the next daily purchase
                // reset, given by the game in Unix seconds.
                sets[0] = new SkySpecialOfferSet("DailyFestival", "Festival",
                ServerTimeSubManager.startOfDayInLA, DateTimeOffset.FromUnixTimeSeconds(gLogicContext.Game.GetNextDailyPurchaseResetAt()), offers, null, 1);
            }

            // Each offer's id is looked up in dailyEventPurchaseCount, and a missing id leaves
            // boughtCount at 0. For example, an entry DailyFestival5 → 1 marks the store offer as
            // bought once and leaves the other two at 0.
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
            // A single-element array, so this festival has exactly one house template.
            return new string[] { "Valentine2027HouseTemplate" };
        }

        protected override CookieCrackerTileSetCollection CreateTileSetCollection()
        {
            return new CookieCrackerValentineTileSetCollection();
        }

        public override void InitializeCrackSprites()
        {
            // The fill runs only while CrackSprites is null, so repeated calls keep the first
            // arrays. CrackMasks is assigned in the same branch.
            if (CrackSprites == null)
            {
                // Valentine uses five crack stages. The sprite and mask arrays are parallel by
                // index, so both must keep the same length and order.
                CrackSprites = new SkyAssetSprite[]
                {
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Cookie_Crack_1"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Cookie_Crack_2"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Cookie_Crack_3"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Cookie_Crack_4"),
                    new SkyAssetSprite(AssetLoadType.Festival, "festival/valentine/textures.hd", "Cookie_Crack_5")
                };

                CrackMasks = new AssetData[]
                {
                    new AssetData("festival/valentine/textures.hd", "Cookie_Crack_1_Mask"),
                    new AssetData("festival/valentine/textures.hd", "Cookie_Crack_2_Mask"),
                    new AssetData("festival/valentine/textures.hd", "Cookie_Crack_3_Mask"),
                    new AssetData("festival/valentine/textures.hd", "Cookie_Crack_4_Mask"),
                    new AssetData("festival/valentine/textures.hd", "Cookie_Crack_5_Mask")
                };
            }
        }
    }
}
