using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The yard and houses the garden start makes beside the garden: one yard with four decor slots
    /// (the tutorial's stone house first), each with two tiers of one decor pick (its thumbnail
    /// the slot's upgrade button shows), and a honey box;
    /// the decor catalog house (a featured and a festival set of ten decor and three premium sets
    /// of two, lighting, plants and seating: the daily decor shop's twenty offers and the decor
    /// series' set; and a lamp that three ads unlock), the two apartments every first house request
    /// offers (each with the guest who asks for it and its decor to place: twelve and two, the first
    /// two of each the ones the house intro buys, named as it names them and priced in house ideas; each
    /// paying 30 hearts as it is bought), the
    /// player's own house (one room open from the start, a second at story chapter 1; a wallpaper
    /// its rooms fall back to, and a rug), the daily decor shop's preview
    /// house, a challenge house of the train and sky tags (each with its guest), for each tag a
    /// long-released house of six decor (priced in honey as the rug) with its decor lootbox (what a challenge's prize draw
    /// rolls), and the monthly design challenges; each house shows its view prefab, and each decor
    /// but the wallpaper (which goes to its placement) has the sprite its placement in a room reads.
    /// </summary>
    public static class YardHouseStartTemplates
    {
        public const string YARD_TEMPLATE_ID = "Yard001YardTemplate";
        public const string HONEY_BOX_ID = "PlacementHoneyBox01";
        public static readonly string[] DECOR_SLOT_IDS = { "StoneHouseDecorSlotTemplate", "FenceDecorSlotTemplate", "TreeDecorSlotTemplate", "PondDecorSlotTemplate" };
        public const string CHALLENGE_HOUSE_ID = "Challenge01HouseTemplate";
        public static readonly HouseDecorTags[] CHALLENGE_TAGS = { HouseDecorTags.Train, HouseDecorTags.Sky };
        public const string AD_LAMP_ID = "CatalogAdLamp01HouseDecorTemplate";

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
                    DecorTemplate.Register(new DecorTemplate { templateId = decor.dropType, thumbnailPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "yardgame/decors/thumbnails", decor.dropType) });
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
                    CatalogGroup("CatalogLighting01", CatalogGroupType.DecorSet, 2, HouseDecorSubType.HouseDecorTypeLighting),
                    CatalogGroup("CatalogPlants01", CatalogGroupType.DecorSet, 2, HouseDecorSubType.HouseDecorTypePlant),
                    CatalogGroup("CatalogSeating01", CatalogGroupType.DecorSet, 2, HouseDecorSubType.HouseDecorTypeSeating),
                },
                decorCount = new[] { StringIntPair.Create(AD_LAMP_ID, 1) },
            });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = AD_LAMP_ID, decorType = HouseDecorType.Topper, decorSubType = HouseDecorSubType.HouseDecorTypeLighting, decorSprite = new SkyAssetSprite("housegame/decors/textures", AD_LAMP_ID), unlockHeart = 5, cost = LootChest.ChestVoucher(new IdleNum(3)) });
            foreach ((string apartment, int decorCount, string tint, string bed) in new[] { ("AptPink", 12, "White", "BedPink"), ("AptBlue", 3, "Black", "FutonBlack") })
            {
                UnitTemplate.Register(new GuestUnitTemplate { templateId = apartment + "GuestUnitTemplate" });
                HouseTemplate apartmentHouse = new HouseTemplate { templateId = apartment + "HouseTemplate", approxGardenLvl = 0, unitIds = new[] { apartment + "GuestUnitTemplate" }, reqDes = "House/Request/" + apartment, decorCount = new StringIntPair[decorCount] };
                for (int i = 0; i < decorCount; i++)
                {
                    string decorId = i < 3 ? new[] { "LittleTable" + tint, "ShortBookshelf" + tint, bed }[i] + "FItemHDecorTemplate" : apartment + "Decor" + i;
                    HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = decorId, decorType = HouseDecorType.Topper, decorSprite = new SkyAssetSprite("housegame/decors/textures", decorId), unlockHeart = 30, cost = i < 2 ? new LootChest(SpecType.HOUSE_IDEA, new IdleNum(10)) : LootChest.ChestHoney(new IdleNum(10)) });
                    apartmentHouse.decorCount[i] = StringIntPair.Create(decorId, 1);
                    apartmentHouse.decorPlacementIds[decorId] = new[] { "Placement" + decorId };
                }
                HouseTemplate.Register(apartmentHouse);
            }
            OurHouseDef.Register(new OurHouseDef { templateId = "OurHouse01", roomDefs = new[] { new OurRoomDef { roomName = "Room01" }, new OurRoomDef { index = 1, mainChap = 1, roomName = "Room02" } } });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "Wallpaper01HouseDecorTemplate", decorType = HouseDecorType.Wallpaper, cost = LootChest.ChestHoney(new IdleNum(50)) });
            HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = "Rug01HouseDecorTemplate", decorType = HouseDecorType.Carpet, decorSubType = HouseDecorSubType.HouseDecorTypeRug, decorSprite = new SkyAssetSprite("housegame/decors/textures", "Rug01"), cost = LootChest.ChestHoney(new IdleNum(50)) });
            HouseTemplate ourRoom = new HouseTemplate { templateId = "Player01HouseTemplate", approxGardenLvl = -1, defaultDecorCount = new[] { StringIntPair.Create("Wallpaper01HouseDecorTemplate", 1) } };
            ourRoom.decorPlacementIds["Wallpaper01HouseDecorTemplate"] = new[] { "PlacementWallpaper01" };
            HouseTemplate.Register(ourRoom);
            HouseTemplate.Register(new HouseTemplate { templateId = "DecorShopHouseTemplate", approxGardenLvl = -1 });
            HouseTemplate.Register(new ChallengeHTemplate { templateId = CHALLENGE_HOUSE_ID, approxGardenLvl = -1, possibleTags = CHALLENGE_TAGS, tagUnitIds = Array.ConvertAll(CHALLENGE_TAGS, tag => "Challenge" + tag + "GuestUnitTemplate") });
            foreach (HouseDecorTags tag in CHALLENGE_TAGS)
            {
                UnitTemplate.Register(new GuestUnitTemplate { templateId = "Challenge" + tag + "GuestUnitTemplate" });
                HouseTemplate tagHouse = new HouseTemplate { templateId = tag + "01HouseTemplate", approxGardenLvl = -1, releaseDate = 1, decorCount = new StringIntPair[6] };
                for (int i = 0; i < tagHouse.decorCount.Length; i++)
                {
                    HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = tag + "01Decor" + i, decorTag = tag, decorType = HouseDecorType.Topper, decorSprite = new SkyAssetSprite("housegame/decors/textures", tag + "01Decor" + i), cost = LootChest.ChestHoney(new IdleNum(50)) });
                    tagHouse.decorCount[i] = StringIntPair.Create(tag + "01Decor" + i, 1);
                }
                HouseTemplate.Register(tagHouse);
                LootboxTemplate.Register(new DecorLootboxTemplate { templateId = tag + "DecorLootboxTemplate", tag = tag });
            }
            RegisterChallengeCalendar();
            SkyAssetPrefab.componentsByAsset["UIChallengeSubmitConfirmDialog"] = new[] { typeof(View.UIChallengeInfo) };
            MergeStartTemplates.Register();
            foreach (HouseTemplate houseTemplate in HouseTemplate.GetAll())
            {
                houseTemplate.viewPrefab = new SkyAssetPrefab(AssetLoadType.Bundle, "housegame/houses/prefabs", houseTemplate.templateId);
            }
        }

        /// <summary>
        /// The design challenges: one a month from 2024 to 2035, from the 1st for seven days, in the
        /// challenge house under its tags in turn; entry and voting to the end (three decor of the tag
        /// required; 10 gems for submitting, 20 and 50 for a four and five star rating).
        /// </summary>
        static void RegisterChallengeCalendar()
        {
            for (int year = 2024; year < 2036; year++)
            {
                for (int month = 1; month <= 12; month++)
                {
                    DateTimeOffset start = new DateTimeOffset(year, month, 1, 0, 0, 0, TimeSpan.Zero);
                    int tagIndex = (month - 1) % CHALLENGE_TAGS.Length;
                    HouseChallengeEventDef.Register(new HouseChallengeEventDef
                    {
                        templateId = "HouseChallenge_" + year + "_" + month,
                        startAt = start.ToUnixTimeSeconds(),
                        endAt = start.AddDays(7).ToUnixTimeSeconds(),
                        houseChallengeDefs = new[]
                        {
                            new HouseChallengeDef
                            {
                                houseTemplateId = CHALLENGE_HOUSE_ID,
                                tagIndex = tagIndex,
                                submitStart = start.ToUnixTimeSeconds(),
                                submitEnd = start.AddDays(7).ToUnixTimeSeconds(),
                                voteEnd = start.AddDays(7).ToUnixTimeSeconds(),
                                hDecorReq = new[] { new LootChest(SpecType.DecorTag, new IdleNum(3), CHALLENGE_TAGS[tagIndex].ToString()) },
                                rewardSubmit = LootChest.ChestGems(new IdleNum(10)),
                                rewardFourStar = new[] { LootChest.ChestGems(new IdleNum(20)) },
                                rewardFiveStar = new[] { LootChest.ChestGems(new IdleNum(50)) },
                            },
                        },
                    });
                }
            }
        }

        /// <summary>
        /// A catalog group of the given size: its decor (toppers of the sub type, each with its sprite,
        /// priced 50 honey more each) are registered with it.
        /// </summary>
        static CatalogGroup CatalogGroup(string groupId, CatalogGroupType type, int decorCount, HouseDecorSubType subType = HouseDecorSubType.Unknown)
        {
            CatalogGroup group = new CatalogGroup { id = groupId, type = type, decorIds = new string[decorCount] };
            for (int i = 0; i < decorCount; i++)
            {
                group.decorIds[i] = groupId + "Decor" + i;
                HouseDecorTemplate.Register(new HouseDecorTemplate { templateId = group.decorIds[i], decorType = HouseDecorType.Topper, decorSubType = subType, decorSprite = new SkyAssetSprite("housegame/decors/textures", group.decorIds[i]), cost = LootChest.ChestHoney(new IdleNum(50 * (i + 1))) });
            }
            return group;
        }
    }
}
