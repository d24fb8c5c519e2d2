using System.Linq;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the cafe's progression and special guests start with: a template for each staff member the settings
    /// list (not yet hired or required; each with its buff and hire cost, the sanctuary's, bakery's and treasure hunter's wandering in
    /// their rooms, the attendant's tips dropped at the camp, the chef cooking at the truck), the cafe's campfire slot and the lodge's starter decor the early stories
    /// name, the pickup points beside the special guests' wait points at the cafe, the special guests (each visiting
    /// guest with its own guest index and buff; the story guests with none), what each dish is made of, where it is
    /// from and how it tastes (each dish its own, for the moon rabbit's quiz), and the items acorns and flour drop as
    /// where guests pay, and the four star looks the star alpaca buries.
    /// </summary>
    public static class CafeProgressionStartTemplates
    {
        public static void Register()
        {
            Miraren.CoreGameSettings settings = CoreGameSettings.GetSettings();
            SkyAssetPrefab.componentsByAsset["VFX_UnitUnlock"] = new[] { typeof(FollowObject) };
            SkyAssetPrefab.componentsByAsset["BubbleMouseCollectRewardsDialog"] = new[] { typeof(View.SpecialGuestBubbleMouseCollectRewardsDialog) };
            SkyAssetPrefab.componentsByAsset["DecorPurchaseView_Tooltip"] = new[] { typeof(View.DecorInfo) };
            // Each staff runs its buff (Buff + name) and is hired for 500 acorns (the accountant, whom the skin tutorial hires,
            // for nothing); the gardener and godmother spawn at their first wander point in the sanctuary, where they wander
            // (the gardener's extra loot drops beside its points).
            foreach (string staffId in settings.staffTemplateIds)
            {
                if (UnitData.GetUnitById(staffId) == null)
                {
                    string name = staffId.Replace("StaffUnitData", "");
                    UnitData.Add(new StaffUnitData(staffId, 2f, "Buff" + name, settings.cafeRoomId, settings.cafeEntrancePlacementId)
                        { unlockCost = staffId != StaffUnitData.ACCOUNTANT_ID ? LootData.Chest.ChestAcorn(500) : null });
                }
            }
            RoomData sanctuary = RoomData.GetRoomByTemplateId(settings.sanctuaryRoomId);
            string[][] wanderPoints = { new[] { "SanctuaryGardenerWander", "SanctuaryGardenerWander2", "SanctuaryGardenerWander3" }, new[] { "SanctuaryGodmotherWander1", "SanctuaryGodmotherWander2", "SanctuaryGodmotherWander3" } };
            for (int i = 0; i < 3; i++)
            {
                sanctuary.placements.Add(new PlacementData(wanderPoints[0][i], PlacementType.Normal, new UnityEngine.Vector2(4f + 6f * i, 3f)));
                sanctuary.placements.Add(new PlacementData("SanctuaryGardenerDrop" + (i + 1), PlacementType.Pay, new UnityEngine.Vector2(5f + 6f * i, 3f)));
                sanctuary.placements.Add(new PlacementData(wanderPoints[1][i], PlacementType.Normal, new UnityEngine.Vector2(4f + 6f * i, 9f)));
            }
            foreach (string[] staffAndPoint in new[] { new[] { "GardenerStaffUnitData", wanderPoints[0][0] }, new[] { "GodmotherStaffUnitData", wanderPoints[1][0] } })
            {
                StaffUnitData staff = (StaffUnitData)UnitData.GetUnitById(staffAndPoint[0]);
                staff.spawnRoomId = settings.sanctuaryRoomId;
                staff.spawnPlacementId = staffAndPoint[1];
            }
            RoomData.GetRoomByTemplateId(settings.campRoomId).placements.Add(new PlacementData("CampAttendantPickup", PlacementType.Pay, new UnityEngine.Vector2(10f, 3f)));
            // The bakery's staff, the treasure hunter (whose buff moves it at the camp) and the sanctuary's makers spawn at
            // their wander point in the room their buff moves them in; the salesman also wanders by the kiosks.
            string[][] posts = { new[] { "Baker", settings.bakeryRoomId, "BakeryBakerWander" }, new[] { "Salesman", settings.bakeryRoomId, "BakerySalesmanWander" }, new[] { "Sailor", settings.bakeryRoomId, "BakerySailorWander" }, new[] { "TreasureHunter", settings.campRoomId, "BakeryTreasureHunterWander" }, new[] { "Chocolatier", settings.sanctuaryRoomId, "SanctuaryChocolatierWander" }, new[] { "Confectioner", settings.sanctuaryRoomId, "SanctuaryConfectionerWander" } };
            for (int i = 0; i < posts.Length; i++)
            {
                RoomData.GetRoomByTemplateId(posts[i][1]).placements.Add(new PlacementData(posts[i][2], PlacementType.Normal, new UnityEngine.Vector2(4f + 2.5f * i, 5f)));
                StaffUnitData staff = (StaffUnitData)UnitData.GetUnitById(posts[i][0] + "StaffUnitData");
                staff.spawnRoomId = posts[i][1];
                staff.spawnPlacementId = posts[i][2];
            }
            RoomData bakery = RoomData.GetRoomByTemplateId(settings.bakeryRoomId);
            bakery.placements.Add(new PlacementData("BakerySalesmanWanderKiosk0", PlacementType.Normal, new UnityEngine.Vector2(14f, 8f)));
            bakery.placements.Add(new PlacementData("BakerySalesmanWanderKiosk1", PlacementType.Normal, new UnityEngine.Vector2(17f, 8f)));
            // Where the salesman's and the sailor's flour tips drop.
            bakery.placements.Add(new PlacementData("BakerySalesmanPickup", PlacementType.Pay, new UnityEngine.Vector2(15f, 7f)));
            bakery.placements.Add(new PlacementData("BakerySailorPickup", PlacementType.Pay, new UnityEngine.Vector2(16f, 7f)));
            RoomData cafe = RoomData.GetRoomByTemplateId(settings.cafeRoomId);
            CafeCampfireDecorSlotData campfire = new CafeCampfireDecorSlotData(cafe.templateId) { decorTemplateIds = new[] { "CafeCampfireDecor" } };
            DecorSlotData.Add(campfire);
            cafe.decorSlotTemplateIds.Add(campfire.templateId);
            DecorData.Add(new DecorData("CafeCampfireDecor", campfire.templateId, true));
            DecorSlotData lodge = DecorSlotData.GetDecorSlotByTemplateId(settings.campLodgeDecorSlotId);
            lodge.decorTemplateIds = lodge.decorTemplateIds.Append(CampLodgeStarterDecorData.Id).ToArray();
            DecorData.Add(new CampLodgeStarterDecorData(true));
            cafe.placements.Add(new PlacementData("CafeSpecialUnitPickup0", PlacementType.Normal, new UnityEngine.Vector2(6f, 3f)));
            cafe.placements.Add(new PlacementData("CafeSpecialUnitPickup1", PlacementType.Normal, new UnityEngine.Vector2(14f, 3f)));
            // The chef cooks at the truck; the musician's tips drop at its pickup.
            cafe.placements.Add(new PlacementData("CafeChefTruckEnter", PlacementType.Normal, new UnityEngine.Vector2(17f, 10f)));
            cafe.placements.Add(new PlacementData("CafeChefCooking", PlacementType.Normal, new UnityEngine.Vector2(18f, 10f)));
            cafe.placements.Add(new PlacementData("CafeMusicianPickup", PlacementType.Pay, new UnityEngine.Vector2(10f, 5f)));
            string[] guests = { settings.erikaSpecialUnitId, "BubbleMouseSpecialUnitData", "StarAlpacaSpecialUnitData", "MoonRabbitSpecialUnitData", "StorkSpecialUnitData", "GreedSpecialUnitData", "WheatLionSpecialUnitData" };
            string[] buffs = { "BuffErika", "BuffBubbleMouse", "BuffStarAlpaca", "BuffMoonRabbit", "BuffStork", "BuffGreed", "BuffWheatLion" };
            // The view comp each guest's view carries (its tap icon, timer or gift request), where it has one.
            System.Type[] comps = { null, null, typeof(View.UnitViewCompSpecialGuestStarAlpaca), typeof(View.UnitViewCompSpecialGuestMoonRabbit), typeof(View.UnitViewCompSpecialGuestStork), typeof(View.UnitViewCompSpecialGuestGreed), typeof(View.UnitViewCompSpecialGuestWheatLion) };
            for (int i = 0; i < guests.Length; i++)
            {
                UnitData.Add(new SpecialUnitData(guests[i], 2f, buffs[i]) { guestIndex = 50 + i, unitViewComps = comps[i] != null ? new[] { comps[i] } : new System.Type[0] });
            }
            UnitData.Add(new RichmondSpecialUnitData(2f, null));
            UnitData.Add(new SpecialUnitData("NinaSpecialUnitData", 2f, null));
            // The guest the chapter 5 and 7 stories name (StoryDataExt's chapters), who speaks in them.
            UnitData.Add(new SpecialUnitData("SilvertailSpecialUnitData", 2f, null));
            for (int i = 0; i < CafeRecipeData.GetAllRecipes().Count; i++)
            {
                CafeRecipeData recipe = CafeRecipeData.GetAllRecipes()[i];
                recipe.ingredient = (Ingredient)(i % 6 + 1);
                recipe.origin = (Origin)(i % 5 + 1);
                recipe.taste = (Taste)(i % 6 + 1);
            }
            ItemData.Add(new ItemData("AcornItemData"));
            ItemData.Add(new ItemData("FlourItemData"));
            // The ad skip ticket a guest's use drops (BuffSkipAdsTixUsageBase).
            ItemData.Add(new ItemData("SkipTixItemData"));
            for (int i = 1; i <= 4; i++)
            {
                ItemData.Add(new ItemData("BuriedStar" + i + "ItemData"));
            }
        }
    }
}
