using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The yard and houses the garden start makes beside the garden: one yard with four decor slots
    /// (the tutorial's stone house first), each with two tiers of one decor pick, and a honey box;
    /// the decor catalog house (a featured and a festival set of ten decor and three premium sets
    /// of two: the daily decor shop's twenty offers and the decor series' set), the two
    /// apartments every first house request offers (each with the guest who asks for it), the
    /// player's own house (one room open from the start, a second at story chapter 1; a wallpaper
    /// its rooms fall back to, and a rug), the daily decor shop's preview
    /// house, a challenge house of the train tag and a long-released house of six train decor
    /// with the train decor lootbox (what a challenge's prize draw rolls); each house shows its
    /// view prefab.
    /// </summary>
    public static class YardHouseStartTemplates
    {
        public const string YARD_TEMPLATE_ID = "Yard001YardTemplate";
        public const string HONEY_BOX_ID = "PlacementHoneyBox01";
        public static readonly string[] DECOR_SLOT_IDS = { "StoneHouseDecorSlotTemplate", "FenceDecorSlotTemplate", "TreeDecorSlotTemplate", "PondDecorSlotTemplate" };

        public static void Register()
        {
            YardTemplate.Register(new YardTemplate
            {
                templateId = YARD_TEMPLATE_ID,
                yardPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "yardgame/yards/prefabs", "Yard001"),
                decorSlotIds = DECOR_SLOT_IDS,
                itemBoxDefs = new[] { new ItemBoxDef { itemBoxId = HONEY_BOX_ID, placementId = HONEY_BOX_ID, specType = SpecType.Honey, startCapacity = 10 } },
            });
            foreach (string decorSlotId in DECOR_SLOT_IDS)
            {
                DecorSlotTemplate decorSlotTemplate = new DecorSlotTemplate { templateId = decorSlotId, initialDecorId = decorSlotId + "Empty", placementId = "Placement" + decorSlotId, viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "yardgame/decors/prefabs", "DecorSlotView") };
                for (int tier = 0; tier < 2; tier++)
                {
                    LootChest decor = new LootChest(SpecType.DECOR, IdleNum.one, decorSlotId + "Decor" + tier) { prop1 = decorSlotId };
                    decorSlotTemplate.tiers.Add(new[] { new LootChoice(new[] { decor, LootChest.ChestHeart(new IdleNum(2)) }) });
                }
                DecorSlotTemplate.Register(decorSlotTemplate);
            }
            HouseTemplate.Register(new CatalogBaseHouseTemplate
            {
                templateId = "CatalogHouseTemplate",
                approxGardenLvl = -1,
                groups = new[]
                {
                    CatalogGroup("FestivalSpringFeatured", CatalogGroupType.FestivalFeatured, 10),
                    CatalogGroup("FestivalSpringSet", CatalogGroupType.FestivalSet, 10),
                    CatalogGroup("CatalogLighting01", CatalogGroupType.DecorSet, 2),
                    CatalogGroup("CatalogPlants01", CatalogGroupType.DecorSet, 2),
                    CatalogGroup("CatalogSeating01", CatalogGroupType.DecorSet, 2),
                },
            });
            foreach (string apartment in new[] { "AptPink", "AptBlue" })
            {
                UnitTemplate.Register(new GuestUnitTemplate { templateId = apartment + "GuestUnitTemplate" });
                HouseTemplate.Register(new HouseTemplate { templateId = apartment + "HouseTemplate", approxGardenLvl = 0, unitIds = new[] { apartment + "GuestUnitTemplate" }, reqDes = "House/Request/" + apartment });
            }
            OurHouseDef.Register(new OurHouseDef { templateId = "OurHouse01", roomDefs = new[] { new OurRoomDef { roomName = "Room01" }, new OurRoomDef { index = 1, mainChap = 1, roomName = "Room02" } } });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "Wallpaper01HouseDecorTemplate", decorType = HouseDecorType.Wallpaper, cost = LootChest.ChestHoney(new IdleNum(50)) });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "Rug01HouseDecorTemplate", decorType = HouseDecorType.Carpet, decorSprite = new SkyAssetSprite("housegame/decors/textures", "Rug01"), cost = LootChest.ChestHoney(new IdleNum(50)) });
            HouseTemplate ourRoom = new HouseTemplate { templateId = "Player01HouseTemplate", approxGardenLvl = -1, defaultDecorCount = new[] { StringIntPair.Create("Wallpaper01HouseDecorTemplate", 1) } };
            ourRoom.decorPlacementIds["Wallpaper01HouseDecorTemplate"] = new[] { "PlacementWallpaper01" };
            HouseTemplate.Register(ourRoom);
            HouseTemplate.Register(new HouseTemplate { templateId = "DecorShopHouseTemplate", approxGardenLvl = -1 });
            HouseTemplate.Register(new ChallengeHTemplate { templateId = "Challenge01HouseTemplate", approxGardenLvl = -1, possibleTags = new[] { HouseDecorTags.Train }, tagUnitIds = new[] { "" } });
            HouseTemplate trainHouse = new HouseTemplate { templateId = "Train01HouseTemplate", approxGardenLvl = -1, releaseDate = 1, decorCount = new StringIntPair[6] };
            for (int i = 0; i < trainHouse.decorCount.Length; i++)
            {
                HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "Train01Decor" + i, decorTag = HouseDecorTags.Train, decorType = HouseDecorType.Topper });
                trainHouse.decorCount[i] = StringIntPair.Create("Train01Decor" + i, 1);
            }
            HouseTemplate.Register(trainHouse);
            LootboxTemplate.Register(new DecorLootboxTemplate { templateId = "TrainDecorLootboxTemplate", tag = HouseDecorTags.Train });
            MergeStartTemplates.Register();
            foreach (HouseTemplate houseTemplate in HouseTemplate.GetAll())
            {
                houseTemplate.viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "housegame/houses/prefabs", houseTemplate.templateId);
            }
        }

        /// <summary>
        /// A catalog group of the given size: its decor (toppers priced 50 honey more each) are
        /// registered with it.
        /// </summary>
        static CatalogGroup CatalogGroup(string groupId, CatalogGroupType type, int decorCount)
        {
            CatalogGroup group = new CatalogGroup { id = groupId, type = type, decorIds = new string[decorCount] };
            for (int i = 0; i < decorCount; i++)
            {
                group.decorIds[i] = groupId + "Decor" + i;
                HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = group.decorIds[i], decorType = HouseDecorType.Topper, cost = LootChest.ChestHoney(new IdleNum(50 * (i + 1))) });
            }
            return group;
        }
    }
}
