namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The garden the start plays, in every sub-chapter of the five chapters a prestige moves through: a lounge with two crop floors above it, each floor with its coin
    /// box (the carrot floor with one harvest-speed perk), the common, rare and epic gardeners a floor is offered, the legendary
    /// gardener an elite battle pass brings (its view waits for the invite tap), Mama Bear and three little bears, the investor, the pet tower's trainer, the two
    /// boost guests, the pride festival's guest (its cookie cracker), the decor-shop keeper, the dropped gold coin, the avatars (their sprite carrying its AvatarSprite), a pet, the small and big outfit loot boxes
    /// (one and three rolls of a common outfit: the ribbon hat, which a first opening gives), the
    /// studio app that cross-promo ads promote and the battle-pass season.
    /// </summary>
    public static class GardenStartTemplates
    {
        public const string GARDEN_TEMPLATE_ID = "GardenCoffeeShop01Template";

        /// <summary>
        /// The chapters a player moves through, as the store's garden offers name them (SkyOfferGardenM0S0A to M4S3B), and
        /// their gardens' names: chapter i's sub-chapter j plays the garden Garden + CHAPTER_GARDENS[i] + 0(j + 1) + Template.
        /// </summary>
        static readonly string[] CHAPTER_NAMES = { "Coffee Shop", "Farm", "City", "Hawaii", "Winter Lodge" };
        static readonly string[] CHAPTER_GARDENS = { "CoffeeShop", "Farm", "City", "Hawaii", "WinterLodge" };
        public const int SUB_CHAPTER_COUNT = 4;

        public static void Register()
        {
            for (int chapterIndex = 0; chapterIndex < CHAPTER_NAMES.Length; chapterIndex++)
            {
                string[] gardenIds = new string[SUB_CHAPTER_COUNT];
                for (int subChapter = 0; subChapter < SUB_CHAPTER_COUNT; subChapter++)
                {
                    gardenIds[subChapter] = "Garden" + CHAPTER_GARDENS[chapterIndex] + "0" + (subChapter + 1) + "Template";
                    GardenTemplate.Register(Garden(gardenIds[subChapter], chapterIndex == 0 && subChapter < 2 ? GardenTemplate.GardenMaxLvlType.LVL_25 : GardenTemplate.GardenMaxLvlType.LVL_50));
                }
                ChapterTemplate.Register(new ChapterTemplate { templateId = "Chapter0" + chapterIndex + "Template", chapterIndex = chapterIndex, name = CHAPTER_NAMES[chapterIndex], subChapterGardenTemplateIds = gardenIds });
            }
            CropTemplate.Register(new CropTemplate { templateId = "Carrot001CropTemplate", name = "Carrot", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/prefabs", "Crop_Carrot001") });
            CropTemplate.Register(new CropTemplate { templateId = "Tomato001CropTemplate", name = "Tomato", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/prefabs", "Crop_Tomato001") });
            SkyAssetPrefab.componentsByAsset["UIFloorUnlockWidget_Manual"] = new[] { typeof(View.UIFloorUnlockWidget) };
            SkyAssetPrefab.componentsByAsset["UIFloorLevelUpWidget"] = new[] { typeof(View.UIFloorLevelUpWidget) };
            SkyAssetPrefab.componentsByAsset["HowToPlayConfirmDialog_Pride"] = new[] { typeof(View.UIUnitInfo) };
            SkyAssetPrefab.componentsByAsset["CookieCrackerRewardClaimDialog"] = new[] { typeof(View.UIUnitInfo), typeof(View.UIChestInfo) };
            SkyAssetPrefab.componentsByAsset["HowToPlayTowerDialog"] = new[] { typeof(View.UIUnitInfo) };
            SkyAssetPrefab.componentsByAsset["StoreItemSetCell_Classic"] = new[] { typeof(UnityEngine.RectTransform), typeof(View.StoreItemRaceSetCell) };
            SkyAssetPrefab.componentsByAsset["StoreItemSetCell_GuaranteedBox"] = new[] { typeof(UnityEngine.RectTransform), typeof(View.StoreItemRaceSetCell) };
            SkyAssetPrefab.componentsByAsset["StoreItemCell_Offer_SkipItPass"] = new[] { typeof(UnityEngine.RectTransform), typeof(View.StoreItemCell), typeof(View.StoreItemInfoSkipItPass) };
            UnitTemplate.Register(new CommonStaffUnitTemplate { templateId = "Gardener001StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new CommonStaffUnitTemplate { templateId = "Gardener002StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new RareStaffUnitTemplate { templateId = "Gardener003StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new RareStaffUnitTemplate { templateId = "Gardener004StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new EpicStaffUnitTemplate { templateId = "Gardener005StaffUnitTemplate", category = StaffCategory.Worker });
            UnitTemplate.Register(new LegendaryStaffUnitTemplate { templateId = Miraren.Util.UnitUtil.UNIT_ID_BATTLEPASS_CELESTE, category = StaffCategory.Worker, viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/units/prefabs", "CelesteUnitView") { components = new[] { typeof(View.UnitViewCtrlBattlePassWait) } } });
            UnitTemplate.Register(new GuestUnitTemplate { templateId = "MamaBear001GuestUnitTemplate" });
            UnitTemplate.Register(new BearGuestUnitTemplate { templateId = "LittleBear001GuestUnitTemplate" });
            UnitTemplate.Register(new InvestorUnitTemplate { templateId = "Investor001UnitTemplate", viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/units/prefabs", "InvestorUnitView") { components = new[] { typeof(View.UnitViewCtrlInvestorReward) } } });
            UnitTemplate.Register(new PetUnitTemplate { templateId = "Pet001PetUnitTemplate" });
            UnitTemplate.Register(new PetTrainerUnitTemplate { templateId = "PetTrainerTowerUnitTemplate" });
            UnitTemplate.Register(new BoostUnitTemplate { templateId = "MvSpdBoostUnitTemplate", viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/units/prefabs", "MvSpdBoostUnitView") { components = new[] { typeof(View.UnitViewCtrlBoostMvSpd) } } });
            UnitTemplate.Register(new BoostUnitTemplate { templateId = "HarvestSpdBoostUnitTemplate", viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/units/prefabs", "HarvestSpdBoostUnitView") { components = new[] { typeof(View.UnitViewCtrlBoostHarvestSpd) } } });
            UnitTemplate.Register(new FestUnitTemplate { templateId = "FestPrideUnitTemplate", viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "festival/pride/prefabs", "FestPrideUnitView") { components = new[] { typeof(View.UnitViewCtrlFestivalWait) } } });
            UnitTemplate.Register(new DailyDecorShopGuestUnitTemplate { templateId = "DailyDecorShopGuestUnitTemplate" });
            UnitTemplate.Register(new AvatarUnitTemplate { templateId = "AvatarYouUnitTemplate", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "avatar/prefabs", "AvatarSprite") { component = typeof(View.AvatarSprite) } });
            UnitTemplate.Register(new AvatarUnitTemplate { templateId = "AvatarPartnerUnitTemplate", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "avatar/prefabs", "AvatarSprite") { component = typeof(View.AvatarSprite) } });
            UnitTemplate.Register(new AvatarUnitTemplate { templateId = "AvatarNeighborYouUnitTemplate", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "avatar/prefabs", "AvatarSprite") { component = typeof(View.AvatarSprite) } });
            UnitTemplate.Register(new AvatarUnitTemplate { templateId = "AvatarNeighborPartnerUnitTemplate", spritePrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "avatar/prefabs", "AvatarSprite") { component = typeof(View.AvatarSprite) } });
            new CrossPromo.CrossPromoAppDef("CafeApp") { appPosters = new[] { new SkyAssetSprite("meta/crosspromo/textures", "CafeAppPoster01") }, appUrlAdView = "market://details?id=CafeApp" };
            OutfitTemplate.Register(new OutfitTemplate { templateId = "HdBabyRibbonOutfitTemplate", name = "Baby Ribbon", slot = GearSlot.HAT, rarity = GearRarity.COMMON });
            LootboxTemplate.Register(new LootboxTemplate { templateId = "SmallOutfitLootboxTemplate", numLootRolls = 1, lootDef = new[] { new Loot.LootChest(Loot.SpecType.OutfitBoxOpen, 1) { dropType = nameof(GearRarity.COMMON) } } });
            LootboxTemplate.Register(new LootboxTemplate { templateId = "BigOutfitLootboxTemplate", numLootRolls = 3, lootDef = new[] { new Loot.LootChest(Loot.SpecType.OutfitBoxOpen, 1) { dropType = nameof(GearRarity.COMMON) } } });
            // An epic gardener with special perks (a floor's gardener choice offers it): faster harvests, twice the profit and a Perfect tip on each harvest;
            // and the promo code a promo-code mail from the server claims.
            UnitTemplate.Register(new EpicStaffUnitTemplate { templateId = "Gardener006StaffUnitTemplate", category = StaffCategory.Worker, staffBonuses = new[] { new Loot.LootChest(Loot.SpecType.PerksUnitHarvestSpd, 0.3), new Loot.LootChest(Loot.SpecType.PerksUnitProfitMul, 2), new Loot.LootChest(Loot.SpecType.UnitPerfectTipChance, 1) } });
            PromoCodeDef.Register(new PromoCodeDef { templateId = "TulipPromoCodeDef", promoCode = "TULIP", rewards = new[] { Loot.LootChest.ChestGems(30) } });
            ItemTemplate.Register(new ItemTemplate { templateId = "GoldItemTemplate", viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/items/prefabs", "GoldItemView") });
            GardenEventsStartTemplates.Register();
            AvatarSettingsTemplate.Register(new AvatarSettingsTemplate
            {
                templateId = AvatarSettingsTemplate.TEMPLATE_ID,
                faceDefs = new[] { AvatarLook("Face01", "avatar/faces/prefabs"), AvatarLook("Face02", "avatar/faces/prefabs") },
                skinColorDefs = new[] { new AvatarDef { defId = "SkinLight", color = new UnityEngine.Color(1f, 0.87f, 0.77f) }, new AvatarDef { defId = "SkinDark", color = new UnityEngine.Color(0.55f, 0.38f, 0.26f) } },
                hairDefs = new[] { AvatarLook("Hair01", "avatar/hair/prefabs"), AvatarLook("Hair02", "avatar/hair/prefabs") },
                hairColorDefs = new[] { new AvatarDef { defId = "HairBrown", color = new UnityEngine.Color(0.4f, 0.26f, 0.13f) }, new AvatarDef { defId = "HairBlond", color = new UnityEngine.Color(0.98f, 0.86f, 0.5f) } },
            });
            BattlePassDef.Register(BattlePassSeason(BATTLE_PASS_ID, 30));
        }

        public const string BATTLE_PASS_ID = "BattlePassSeason01";

        /// <summary>
        /// A season running from 2024 to 2036 whose tier i needs (i + 1) * 100 points and pays honey (free) and
        /// gems (premium); a tier unlocks for 20 gems, and the elite pass adds 30 gems and the legendary gardener.
        /// </summary>
        static BattlePassDef BattlePassSeason(string id, int numTiers)
        {
            BattlePassDef season = new BattlePassDef
            {
                templateId = id,
                startAt = new System.DateTimeOffset(2024, 1, 1, 0, 0, 0, System.TimeSpan.Zero).ToUnixTimeSeconds(),
                endAt = new System.DateTimeOffset(2036, 1, 1, 0, 0, 0, System.TimeSpan.Zero).ToUnixTimeSeconds(),
                _rewardTiers = new BattlePassRewardTier[numTiers],
                tierUnlockCost = Loot.LootChest.ChestGems(20),
                elitePassBonus = new[] { Loot.LootChest.ChestGems(30), new Loot.LootChest(Loot.SpecType.UnlockBPGardens, 1) { dropType = Miraren.Util.UnitUtil.UNIT_ID_BATTLEPASS_CELESTE } },
            };
            for (int i = 0; i < numTiers; i++)
            {
                season._rewardTiers[i] = new BattlePassRewardTier((i + 1) * 100, Loot.LootChest.ChestHoney(10 * (i + 1)), Loot.LootChest.ChestGems(5 + i / 5 * 5));
            }
            return season;
        }

        /// <summary>
        /// The garden every sub-chapter plays, under its own id: a lounge with two crop floors above it, whose floors level
        /// below the top level given (the first two gardens' 25, the later ones' 50).
        /// </summary>
        static GardenTemplate Garden(string templateId, GardenTemplate.GardenMaxLvlType gardenMaxLvlType)
        {
            return new GardenTemplate
            {
                templateId = templateId,
                gardenMaxLvlType = gardenMaxLvlType,
                roomPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/rooms/prefabs", "Garden001Room"),
                planterPrefabs = new[] { new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/shared/prefabs", "Planter01"), new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/crops/shared/prefabs", "Planter02") },
                loungeFloorDef = new LoungeFloorDef { floorPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/floors/prefabs", "LoungeFloor"), itemBoxDef = new ItemBoxDef { itemBoxId = "MamaBearItemBox", specType = Loot.SpecType.Coin, startCapacity = 30 }, littleBearId = "LittleBear001GuestUnitTemplate", maxLittleBears = 3 },
                cropFloorDefs = new[]
                {
                    new CropFloorDef { defId = "Carrot001CropTemplate", floorPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/floors/prefabs", "CropFloor"), itemBoxDef = new ItemBoxDef { itemBoxId = "Carrot001CropTemplateItemBox", specType = Loot.SpecType.Coin, startCapacity = 10 },
                        perkDefsHarvestSpd = new[] { new PerkDef { perk = new Loot.LootChest(Loot.SpecType.GardenPerk_Crop_HarvestSpd, 0.25), cost = Loot.LootChest.ChestGold(1000), term = "Carrot001_HarvestSpd_Perk1" } } },
                    new CropFloorDef { defId = "Tomato001CropTemplate", floorPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "gardengame/floors/prefabs", "CropFloor"), itemBoxDef = new ItemBoxDef { itemBoxId = "Tomato001CropTemplateItemBox", specType = Loot.SpecType.Coin, startCapacity = 10 } },
                },
            };
        }

        /// <summary>
        /// A face or hair drawn from its prefab.
        /// </summary>
        static AvatarDef AvatarLook(string defId, string bundle)
        {
            return new AvatarDef { defId = defId, prefab = new SkyAssetPrefab(AssetLoadType.Bundle, bundle, defId) };
        }
    }
}
