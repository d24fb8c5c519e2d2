using Miraren.Numeric;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the cafe floor, staff and sanctuary start with: the guests (each with its own guest book index, from 1: 0 is no guest),
    /// four dishes (fast, two average, slow), the promoter and chef, three breads, the camp's bath, outhouse and tents, the cafe's, bakery's and truck's facilities, the
    /// sanctuary's decor slots
    /// (pots, makers, hatcheries, barn, fence) and one seed, sweet, chocolate, fairy and egg; the pets and skins the permanent offers sell.
    /// </summary>
    public static class CafeFloorStartTemplates
    {
        public static void Register()
        {
            Miraren.CoreGameSettings settings = CoreGameSettings.GetSettings();
            string[] guestIds = { "Rabbit01GuestUnitData", "Beaver01GuestUnitData", "Lion01GuestUnitData", "SoloRabbitGuestUnitData" };
            for (int i = 0; i < guestIds.Length; i++)
            {
                UnitData.Add(new GuestUnitData(guestIds[i], 2f, i + 1, i * 10));
            }
            // The first rabbit tips more: now and then (always on its first visit) its dish's pay drops three times more.
            UnitData.GetUnitById("Rabbit01GuestUnitData").buffId = "BuffAcornTipsTier01";
            // The lion drops an ad skip ticket as it pays for a facility's use (AIDispatchPassiveUse) now and then, and always the
            // first time after it is first met; at most once a day.
            UnitData.GetUnitById("Lion01GuestUnitData").buffId = "BuffSkipAdsTixUsageTier01";
            // The guest the first-guest tutorial brings in (and the first camper), apart from the guests above.
            UnitData.Add(new GuestUnitData("CampingRabbitGuestUnitData", 2f, 10));
            CafeRecipeData.Add(new CafeRecipeData("PancakeRecipeData", 15, 0));
            // A third dish that needs no stars, so the moon rabbit's quiz has three to offer a new player.
            CafeRecipeData.Add(new CafeRecipeData("SpaghettiBologneseRecipeData", 20, 0));
            CafeRecipeData.Add(new CafeRecipeData("OmeletteRecipeData", 25, 0));
            CafeRecipeData.Add(new CafeRecipeData("StewRecipeData", 40, 30));
            UnitData.Add(new StaffUnitData(settings.staffPromoterTemplateId, 2f, "BuffPromoter", settings.cafeRoomId, settings.cafeEntrancePlacementId));
            UnitData.Add(new StaffUnitData("ChefStaffUnitData", 2f, "BuffChef", settings.cafeRoomId, settings.cafeEntrancePlacementId));
            BreadData.Add(new BreadData("RollBreadData", 1));
            BreadData.Add(new BreadData("LoafBreadData", 5));
            BreadData.Add(new BreadData("CakeBreadData", 20));

            RoomData camp = RoomData.GetRoomByTemplateId(settings.campRoomId);
            foreach (string use in new[] { "CampBath", "CampOuthouse" })
            {
                DecorSlotData slot = CafeStartTemplates.AddSlot(camp, use + "DecorSlotData", use + "Decor");
                float x = use == "CampBath" ? 4f : 8f;
                slot.placements.Add(new PlacementData(use + "Idle", PlacementType.Idle, new UnityEngine.Vector2(x, 6f)));
                slot.placements.Add(new PlacementData(use + "Service", PlacementType.Service, new UnityEngine.Vector2(x, 7f)));
                slot.placements.Add(new PlacementData(use + "Pay", PlacementType.Pay, new UnityEngine.Vector2(x + 1f, 6f)));
                // Where its guests queue first (AIDispatchCoreGame's queue to it).
                slot.placements.Add(new PlacementData(use + "Queue0", PlacementType.Queue, new UnityEngine.Vector2(x, 4f)));
                slot.useSecMin = 10;
                slot.useSecMax = 26;
            }
            // The camp's three tents (AIDispatchCoreGame's campers): where the camper stays and where it pays (a spade a stay,
            // AIDispatchCamp's); where the seer pays.
            for (int i = 0; i < 3; i++)
            {
                DecorSlotData tent = CafeStartTemplates.AddSlot(camp, "CampTent" + (i + 1) + "DecorSlotData", "CampTent" + (i + 1) + "Decor");
                DecorData.GetDecorById("CampTent" + (i + 1) + "Decor").perks.Add(new LootData.Chest(SpecType.CampSpadeAmtTimes1000, 1));
                tent.placements.Add(new PlacementData("CampTentUse" + i, PlacementType.Normal, new UnityEngine.Vector2(12f + 2f * i, 8f)));
                tent.placements.Add(new PlacementData("CampTentPickup" + i, PlacementType.Pay, new UnityEngine.Vector2(12f + 2f * i, 7f)));
            }
            camp.placements.Add(new PlacementData("CampSeerPickup", PlacementType.Pay, new UnityEngine.Vector2(17f, 4f)));
            // The other facilities the guests' routing names (AIDispatchCoreGame), and the truck.
            foreach (string[] roomAndUse in new[] { new[] { settings.cafeRoomId, "CafeDessert" }, new[] { settings.cafeRoomId, "CafeBeverage" }, new[] { settings.cafeRoomId, "CafeTruck" }, new[] { settings.bakeryRoomId, "BakeryBoat" }, new[] { settings.bakeryRoomId, "BakeryKiosk1" }, new[] { settings.bakeryRoomId, "BakeryKiosk2" } })
            {
                string use = roomAndUse[1];
                DecorSlotData slot = CafeStartTemplates.AddSlot(RoomData.GetRoomByTemplateId(roomAndUse[0]), use + "DecorSlotData", use + "Decor");
                slot.placements.Add(new PlacementData(use + "Idle", PlacementType.Idle, new UnityEngine.Vector2(15f, 9f)));
                // The bakery's pay spots carry the names the salesman's and sailor's tips look for (BakeryKioskPickup*, BakeryBoatPickup*).
                string payId = use.StartsWith("Bakery") ? use.Replace("Kiosk", "KioskPickup").Replace("Boat", "BoatPickup") : use + "Pay";
                slot.placements.Add(new PlacementData(payId, PlacementType.Pay, new UnityEngine.Vector2(16f, 9f)));
                if (use == "BakeryBoat" || use == "CafeDessert" || use == "CafeBeverage")
                {
                    // The boat's, the dessert's and the beverage's guests queue first (AIDispatchCoreGame's queues to them).
                    slot.placements.Add(new PlacementData(use + "Queue0", PlacementType.Queue, new UnityEngine.Vector2(13f, 9f)));
                }
                slot.useSecMin = 10;
                slot.useSecMax = 26;
            }
            RoomData sanctuary = RoomData.GetRoomByTemplateId(settings.sanctuaryRoomId);
            sanctuary.placements.Add(new PlacementData("SancutaryFairySpawn", PlacementType.Idle, new UnityEngine.Vector2(6f, 6f)));
            sanctuary.placements.Add(new PlacementData("SancutaryFairyDrops", PlacementType.Pay, new UnityEngine.Vector2(8f, 5f)));
            sanctuary.placements.Add(new PlacementData("SancutaryFairyWander", PlacementType.Idle, new UnityEngine.Vector2(10f, 6f)));
            foreach (string slotId in new[] { settings.sanctuaryPot1DecorSlotId, settings.sanctuaryPot2DecorSlotId, settings.sanctuaryPot3DecorSlotId, settings.sanctuaryPot4DecorSlotId, settings.sanctuaryMaker1DecorSlotId, settings.sanctuaryMaker2DecorSlotId, settings.sanctuaryHatchery1DecorSlotId, settings.sanctuaryHatchery2DecorSlotId, settings.sanctuaryBarnDecorSlotId, settings.sanctuaryFenceDecorSlotId })
            {
                CafeStartTemplates.AddSlot(sanctuary, slotId, slotId.Replace("SlotData", ""));
            }
            // The fence, whose tap opens the fairies' roster (the fairy tutorial's hand points at it, and no tutorial builds
            // it), is the sanctuary's fixture, as the cafe's dessert and beverage stands are the cafe's: not in the build list,
            // built with the room (CoreGame.UnlockRoom).
            DecorSlotData.GetDecorSlotByTemplateId(settings.sanctuaryFenceDecorSlotId).isUpgradeable = false;
            // The makers' guests queue, then use them as the other facilities (AIDispatchCoreGame's queues to the candy and choc makers).
            foreach (string use in new[] { "SanctuaryMaker1", "SanctuaryMaker2" })
            {
                DecorSlotData slot = DecorSlotData.GetDecorSlotByTemplateId(use + "DecorSlotData");
                float x = use == "SanctuaryMaker1" ? 12f : 16f;
                slot.placements.Add(new PlacementData(use + "Idle", PlacementType.Idle, new UnityEngine.Vector2(x, 9f)));
                slot.placements.Add(new PlacementData(use + "Pay", PlacementType.Pay, new UnityEngine.Vector2(x + 1f, 9f)));
                slot.placements.Add(new PlacementData(use + "Queue0", PlacementType.Queue, new UnityEngine.Vector2(x - 2f, 9f)));
                slot.useSecMin = 10;
                slot.useSecMax = 26;
            }
            // What a guest's use pays (AIDispatchPassiveUse): a flour and a half at the bath and outhouse (a whole one each use,
            // the halves kept for the next), five acorns at the others.
            DecorData.GetDecorById("CampBathDecor").perks.Add(new LootData.Chest(SpecType.IngredientsFromUseOnsen, 1.5d));
            DecorData.GetDecorById("CampOuthouseDecor").perks.Add(new LootData.Chest(SpecType.IngredientsFromUseOnsen, 1.5d));
            foreach (string use in new[] { "CafeDessert", "CafeBeverage", "BakeryBoat", "BakeryKiosk1", "BakeryKiosk2", "SanctuaryMaker1", "SanctuaryMaker2" })
            {
                DecorData.GetDecorById(use + "Decor").perks.Add(new LootData.Chest(SpecType.AcornsFromUseOnsen, 5));
            }
            // How many items the barn holds: the pots' harvests and the makers' claims each read it under their own name.
            DecorData.GetDecorById("SanctuaryBarnDecor").perks.AddRange(new[] { new LootData.Chest(SpecType.Miraren_Sanctuary_BarnStorageCount, 50), new LootData.Chest(SpecType.BarnCapacity, 50) });
            // Where the hatcheries' eggs sit (their egg cost icon faces the way the egg does).
            DecorSlotData.GetDecorSlotByTemplateId(settings.sanctuaryHatchery1DecorSlotId).placements.Add(new PlacementData("SanctuaryHatchery1Egg", PlacementType.Normal, new UnityEngine.Vector2(12f, 7f)));
            DecorSlotData.GetDecorSlotByTemplateId(settings.sanctuaryHatchery2DecorSlotId).placements.Add(new PlacementData("SanctuaryHatchery2Egg", PlacementType.Normal, new UnityEngine.Vector2(15f, 7f)));
            ItemData.Add(new GrowItemData("CloverGrowItemData", new LootData.Chest(SpecType.Acorn, 5), 0, 300, new LootData.Chest(SpecType.Acorn, 10)));
            // The first pot tutorial has the player grow sugar.
            ItemData.Add(new GrowItemData("SugarGrowItemData", new LootData.Chest(SpecType.Acorn, 5), 0, 300, new LootData.Chest(SpecType.Acorn, 10)));
            ItemData.Add(new CandyItemData("LollipopCandyItemData", new LootData.Chest(SpecType.Acorn, 12), 0, 60, new[] { new LootData.Chest(SpecType.GrowItem, 2, "CloverGrowItemData") }));
            ItemData.Add(new ChocItemData("TruffleChocItemData", new LootData.Chest(SpecType.Acorn, 20), 0, 120, new[] { new LootData.Chest(SpecType.CraftItem, 1, "LollipopCandyItemData") }));
            // The first egg asks for a ring candy and a dark chocolate, the sweets the first candy and choc tutorials make.
            ItemData.Add(new CandyItemData("RingCandyItemData", new LootData.Chest(SpecType.Acorn, 12), 0, 60, new[] { new LootData.Chest(SpecType.GrowItem, 2, "CloverGrowItemData") }));
            ItemData.Add(new ChocItemData("DarkChocItemData", new LootData.Chest(SpecType.Acorn, 20), 0, 120, new[] { new LootData.Chest(SpecType.GrowItem, 2, "CloverGrowItemData") }));
            CafeStartTemplates.AddSlot(camp, settings.campLodgeDecorSlotId, "CampLodgeDecor");
            // A treasure-hunt dig takes one spade and an auto dig digs up to three spots (the lodge's); the quests', the stork's
            // and the Bubble Mouse's (acornIncome) acorn rewards are shares of 1000, and the moon rabbit's of 250 acorns a second.
            // The entrance, whose slot the special guests' dispatcher keeps, brings them (a chance above 25).
            DecorData.GetDecorById("CampLodgeDecor").perks.AddRange(new[] { new LootData.Chest(SpecType.SpadePerDig, 1), new LootData.Chest(SpecType.TreasureHuntAutoDigCount, 3) });
            DecorData.GetDecorById("CafeEntranceDecor").perks.AddRange(new[] { new LootData.Chest(SpecType.ChestAcornDiscount, 1000), new LootData.Chest(SpecType.CookingSkillPercentage, 1000), new LootData.Chest(SpecType.acornIncome, 1000), new LootData.Chest(SpecType.AcornsPerSecond, 250), new LootData.Chest(SpecType.SpecialGuestChance, 30) });
            CafeStartTemplates.AddSlot(RoomData.GetRoomByTemplateId(settings.bakeryRoomId), settings.bakeryOvenDecorSlotId, "BakeryOvenHayDecorData");
            // The oven's flour a bake and its bake quality (FLOUR_BONUS): quality 20 rolls the three breads around 10 hearts.
            DecorData.GetDecorById("BakeryOvenHayDecorData").perks.AddRange(new[] { new LootData.Chest(SpecType.Perk_Bakery_BakeCost, 10), new LootData.Chest(SpecType.FLOUR_BONUS, 20) });
            DecorSlotData windmill = CafeStartTemplates.AddSlot(RoomData.GetRoomByTemplateId(settings.bakeryRoomId), settings.bakeryWindmillDecorSlotId, "BakeryWindmillHayDecorData");
            // Where the windmill stands (its claimed flour flies from there).
            windmill.placements.Add(new PlacementData("BakeryWindmill", PlacementType.Normal, new UnityEngine.Vector2(4f, 9f)));
            // The tips the truck (acorns) and the windmill (flour) gather a minute, and the most each holds (CoreGameAIExtension.UpdateTipsCache);
            // the truck's 4 claimable hours (its tutorial's), half of which its soft guide waits for before it opens the claim.
            DecorData.GetDecorById("CafeTruckDecor").perks.AddRange(new[] { new LootData.Chest(SpecType.INCREASE_ACORNS_PER_SEC, 5), new LootData.Chest(SpecType.INCREASE_ACORNS_MAX_REDEEM, 1000), new LootData.Chest(SpecType.PerkMaxTipsClaimableHours, 4) });
            DecorData.GetDecorById("BakeryWindmillHayDecorData").perks.AddRange(new[] { new LootData.Chest(SpecType.INCREASE_FLOUR_PER_SEC, 5), new LootData.Chest(SpecType.INCREASE_FLOUR_MAX_REDEEM, 1000) });
            // The windmill's 4 claimable hours (its tutorial's), half of which its soft guide waits for before it opens the claim.
            DecorData.GetDecorById("BakeryWindmillHayDecorData").perks.Add(new LootData.Chest(SpecType.PerkMaxTipsClaimableHoursBakeryWindmill, 4));
            // The slots' second decors, the pets and the legendary staff skins the store's permanent offers sell.
            foreach (string[] slotAndDecor in new[] { new[] { settings.cafeTruckDecorSlotId, "CafeTruckLegoDecorData" }, new[] { settings.sanctuaryBarnDecorSlotId, "SanctuaryBarnCinderellaDecorData" }, new[] { settings.campLodgeDecorSlotId, "CampLodgeCakeDecorData" }, new[] { settings.bakeryOvenDecorSlotId, "BakeryOvenSpaceDecorData" }, new[] { settings.bakeryWindmillDecorSlotId, "BakeryWindmillSpaceDecorData" } })
            {
                DecorSlotData slot = DecorSlotData.GetDecorSlotByTemplateId(slotAndDecor[0]);
                slot.decorTemplateIds = new[] { slot.decorTemplateIds[0], slotAndDecor[1] };
                DecorData.Add(new DecorData(slotAndDecor[1], slot.templateId, true));
            }
            UnitData.Add(new PetUnitData("BakeryPetUnitData", 1f, null, settings.bakeryRoomId, PetUnitData.PetMoveMode.Walk) { bonus = new LootData.Chest(SpecType.BAKE_SPEED_UP, 0.25d, settings.bakeryRoomId) });
            foreach (string[] petAndRoom in new[] { new[] { "CafePetUnitData", settings.cafeRoomId }, new[] { "CampPetUnitData", settings.campRoomId }, new[] { "SanctuaryPetUnitData", settings.sanctuaryRoomId } })
            {
                UnitData.Add(new PetUnitData(petAndRoom[0], 1f, null, petAndRoom[1], PetUnitData.PetMoveMode.Walk) { bonus = new LootData.Chest(SpecType.PetCafe9, -0.25d, petAndRoom[1]) });
            }
            // The skin the chef is hired in (the promoter's is the tutorials').
            SkinData.Add(new SkinData("ChefBaseSkinData", "ChefStaffUnitData", SkinData.Rarity.Basic));
            SkinData.Add(new SkinData("ChefGentlemanSkinData", "ChefStaffUnitData", SkinData.Rarity.Legendary) { starsReq = 0 });
            // The promoter's DJ skin (its offers'): two more ad auto-promotes, and the dance its auto-promote offer shows.
            SkinData promoterDjSkin = new SkinData("PromoterDJSkinData", settings.staffPromoterTemplateId, SkinData.Rarity.Legendary) { customBonuses = { new LootData.Chest(SpecType.Perk_AdsAutoPromoteTimes_Additive, 2) } };
            promoterDjSkin.customPrefabs["UnitViewAutoPromote"] = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/staff/prefabs", "UnitViewAutoPromoteDJ") { component = typeof(View.UISpriteSheetAnim) };
            SkinData.Add(promoterDjSkin);
            // The legendary skins the permanent offers sell.
            SkinData.Add(new SkinData("AccountantFrenchSkinData", "AccountantStaffUnitData", SkinData.Rarity.Legendary));
            SkinData.Add(new SkinData("IcebreakerFlowerSkinData", settings.staffIcebreakerTemplateId, SkinData.Rarity.Legendary));
            // The icebreaker's own look, which a newly hired icebreaker wears.
            SkinData.Add(new SkinData("IcebreakerBaseSkinData", settings.staffIcebreakerTemplateId, SkinData.Rarity.Basic));
            SkinData.Add(new SkinData("WaiterNutcrackerSkinData", "WaiterStaffUnitData", SkinData.Rarity.Legendary));
            // The waiter's own look, which a newly hired waiter wears.
            SkinData.Add(new SkinData("WaiterBaseSkinData", "WaiterStaffUnitData", SkinData.Rarity.Basic));
            // A rare and an epic skin, which a treasure dig's skin rolls draw from (rare two thirds of the time, epic about a
            // quarter, legendary the rest: the chef's gentleman skin); they need no stars.
            SkinData.Add(new SkinData("ChefRareSkinData", "ChefStaffUnitData", SkinData.Rarity.Rare) { starsReq = 0 });
            SkinData.Add(new SkinData("ChefEpicSkinData", "ChefStaffUnitData", SkinData.Rarity.Epic) { starsReq = 0 });
            UnitData.Add(new FairyUnitData("YangFairyUnitData", 1f, null, FairyUnitData.Rarity.Common, 0));
            FairyEggData.Add(new FairyEggData("FairyEggCommonData", FairyUnitData.Rarity.Common));
            FairyEggData.Add(new FairyEggData("FairyEggRareButterflyData", FairyUnitData.Rarity.Rare));
        }
    }
}
