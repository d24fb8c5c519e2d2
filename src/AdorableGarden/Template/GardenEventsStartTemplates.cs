using System;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The garden's live-event calendar, repeating yearly from 2024 to 2035, one event at a time: the pride festival
    /// (its guest, FestPrideUnitTemplate, ships with the garden's units; its bear drops the festival's coin item), the
    /// Magic School merge event (on the board MergeStartTemplates ships), the pet event of Pet001PetUnitTemplate (whose
    /// trainer the investor brings) and two races, also the HUD's running live event, with the ranks' rewards, each race
    /// with its featured hat, its featured and legendary loot boxes (the race's store sells them) and one perk: a worn
    /// featured piece earns race points for each loot box opened.
    /// </summary>
    public static class GardenEventsStartTemplates
    {
        public const string RACE_REWARD_TYPE = "RaceRewards";

        /// <summary>
        /// The races' perk, unlocked by one featured piece worn.
        /// </summary>
        static readonly RacePerkDef[] RACE_PERKS = { new RacePerkDef { racePerkType = RacePerkType.PlayerLootPerk, tier = 0 } };

        public static void Register()
        {
            ItemTemplate.Register(new ItemTemplate { templateId = "FestPrideItemTemplate", viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "festival/pride/prefabs", "FestPrideItemView") });
            HouseTemplate.Register(new HouseTemplate { templateId = "Pride2026HouseTemplate", approxGardenLvl = -1 });
            RaceRewardDef.Register(new RaceRewardDef
            {
                templateId = RACE_REWARD_TYPE,
                tiers = new[]
                {
                    new RaceRewardTier { minRank = 0, reward1 = LootChest.ChestGems(100), reward2 = LootChest.ChestGold(1000) },
                    new RaceRewardTier { minRank = 3, reward1 = LootChest.ChestGems(50), reward2 = LootChest.ChestGold(500) },
                    new RaceRewardTier { minRank = 10, reward1 = LootChest.ChestGems(20) },
                },
            });
            RaceLootboxes("Alice");
            RaceLootboxes("Punk");
            for (int year = 2024; year < 2036; year++)
            {
                LiveEventDef.Register(new LiveEventDef { templateId = "RaceAlice_" + year, eventType = LiveEventType.RACE_ALICE, rewardType = RACE_REWARD_TYPE, racePerkDefs = RACE_PERKS, startAt = At(year, 1, 15), endAt = At(year, 1, 22) });
                MergeEventDef.Register(new MergeEventDef { templateId = "MergeMagicSchool_" + year + "_03", eventType = MergeEventType.MagicSchool, maxEnergy = 100, secPerEnergy = 120, startAt = At(year, 3, 1), endAt = At(year, 3, 15) });
                PetEventDef.Register(new PetEventDef { templateId = "PetGeneric_" + year + "_04", type = PetEventType.Generic, petTemplateId = "Pet001PetUnitTemplate", startAt = At(year, 4, 1), endAt = At(year, 4, 15) });
                FestivalDef.Register(new FestivalDef { templateId = "FestPride_" + year, eventType = FestivalType.Pride, startAt = At(year, 6, 1), endAt = At(year, 6, 22) });
                LiveEventDef.Register(new LiveEventDef { templateId = "RacePunk_" + year, eventType = LiveEventType.RACE_PUNK, rewardType = RACE_REWARD_TYPE, racePerkDefs = RACE_PERKS, startAt = At(year, 8, 1), endAt = At(year, 8, 8) });
                MergeEventDef.Register(new MergeEventDef { templateId = "MergeMagicSchool_" + year + "_09", eventType = MergeEventType.MagicSchool, maxEnergy = 100, secPerEnergy = 120, startAt = At(year, 9, 1), endAt = At(year, 9, 15) });
                PetEventDef.Register(new PetEventDef { templateId = "PetGeneric_" + year + "_10", type = PetEventType.Generic, petTemplateId = "Pet001PetUnitTemplate", startAt = At(year, 10, 1), endAt = At(year, 10, 15) });
            }
        }

        /// <summary>
        /// A race theme's featured epic hat (only events give it) and its loot boxes, as its race controller names them:
        /// the featured box rolls the hat's 15 shards (its craft) once, the legendary one three times.
        /// </summary>
        static void RaceLootboxes(string theme)
        {
            string[] featuredIds = { "Hd" + theme + "OutfitTemplate" };
            OutfitTemplate.Register(new OutfitTemplate { templateId = featuredIds[0], name = theme + " Hat", slot = GearSlot.HAT, rarity = GearRarity.EPIC, unlockMainChap = -1 });
            LootChest[] featuredRoll = { new LootChest(SpecType.OutfitBoxFeatured, 15) { dropType = nameof(GearRarity.FEATURED) } };
            LootboxTemplate.Register(new LootboxTemplate { templateId = theme + "LootboxTemplate", numLootRolls = 1, lootDef = featuredRoll, featuredIds = featuredIds });
            LootboxTemplate.Register(new LootboxTemplate { templateId = theme + "LegendaryLootboxTemplate", numLootRolls = 3, lootDef = featuredRoll, featuredIds = featuredIds });
        }

        /// <summary>
        /// Midnight UTC of that day, in Unix seconds.
        /// </summary>
        static long At(int year, int month, int day)
        {
            return new DateTimeOffset(year, month, day, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
        }
    }
}
