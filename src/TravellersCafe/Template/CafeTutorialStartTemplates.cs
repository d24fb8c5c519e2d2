using System.Linq;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the tutorials build: the second and third tables', the menu's, the truck's, the first hatchery's, the first pot's and the two makers' slots are
    /// listed in the decor upgrade view, and their farm decors are the player's first (free) builds, a star each (three open the staff list the bread tutorial feeds from; the farm truck, which no tutorial picks, is sold in its slot's list); the oven's and the windmill's (its hay windmill free, a star), the second tent's (with its starter) and the lodge's slots listed too, and the camp's gate; the menu and the guest of the recipe tutorial; the intro cutscene's lines; and the skin the
    /// promoter starts in.
    /// </summary>
    public static class CafeTutorialStartTemplates
    {
        public static void Register()
        {
            foreach (string slotName in new[] { "CafeTable2", "CafeMenu", "CafeTable3", "CafeTruck", "SanctuaryHatchery1", "SanctuaryPot1", "SanctuaryMaker1", "SanctuaryMaker2" })
            {
                DecorSlotData slot = DecorSlotData.GetDecorSlotByTemplateId(slotName + "DecorSlotData");
                slot.isUpgradeable = true;
                slot.decorTemplateIds = slot.decorTemplateIds.Append(slotName + "FarmDecorData").ToArray();
                DecorData.Add(new DecorData(slotName + "FarmDecorData", slot.templateId, true) { perks = { new LootData.Chest(SpecType.StarPoint, 1) } });
            }
            // The farm truck's tips, cap and claimable hours and what a use of the farm makers pays, as their slots' own decors give (CafeFloorStartTemplates).
            DecorData.GetDecorById("CafeTruckFarmDecorData").perks.AddRange(new[] { new LootData.Chest(SpecType.INCREASE_ACORNS_PER_SEC, 5), new LootData.Chest(SpecType.INCREASE_ACORNS_MAX_REDEEM, 1000), new LootData.Chest(SpecType.PerkMaxTipsClaimableHours, 4) });
            // The farm truck is sold in its slot's list, as no tutorial picks it: the player's own build, whose tutorial has its tips claimed.
            DecorData.GetDecorById("CafeTruckFarmDecorData").isPurchaseList = true;
            DecorData.GetDecorById("SanctuaryMaker1FarmDecorData").perks.Add(new LootData.Chest(SpecType.AcornsFromUseOnsen, 5));
            DecorData.GetDecorById("SanctuaryMaker2FarmDecorData").perks.Add(new LootData.Chest(SpecType.AcornsFromUseOnsen, 5));
            // The oven, whose hay oven the player builds (free, as the tutorials' other builds) once the bakery's tutorial has
            // shown it; the second tent's starter and the lodge's (sold in its list, the player's own build after the lodge's tutorial), which
            // the camp's tutorials show.
            DecorSlotData.GetDecorSlotByTemplateId(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId).isUpgradeable = true;
            DecorData.GetDecorById("BakeryOvenHayDecorData").costs = new LootData.Chest[0];
            // The windmill, whose hay windmill (free, a star) the player builds after the bakery's tutorials; the windmill's tutorial
            // has its flour claimed.
            DecorSlotData.GetDecorSlotByTemplateId(CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId).isUpgradeable = true;
            DecorData hayWindmill = DecorData.GetDecorById("BakeryWindmillHayDecorData");
            hayWindmill.costs = new LootData.Chest[0];
            hayWindmill.perks.Add(new LootData.Chest(SpecType.StarPoint, 1));
            DecorSlotData tent = DecorSlotData.GetDecorSlotByTemplateId("CampTent2DecorSlotData");
            tent.isUpgradeable = true;
            tent.decorTemplateIds = tent.decorTemplateIds.Append("CampTent2StarterDecorData").ToArray();
            DecorData.Add(new DecorData("CampTent2StarterDecorData", tent.templateId, true) { perks = { new LootData.Chest(SpecType.CampSpadeAmtTimes1000, 1) } });
            DecorSlotData.GetDecorSlotByTemplateId(CoreGameSettings.GetSettings().campLodgeDecorSlotId).isUpgradeable = true;
            DecorData.GetDecorById(CampLodgeStarterDecorData.Id).isPurchaseList = true;
            // The camp's gate, a door into the camp itself, where the first camper walks in; the spades it pays with.
            ItemData.Add(new ItemData("SpadeItemData"));
            RoomData camp = RoomData.GetRoomByTemplateId(CoreGameSettings.GetSettings().campRoomId);
            camp.placements.Add(new PlacementData("CampGate", PlacementType.Normal, new UnityEngine.Vector2(1f, 4f)));
            camp.sideRooms = camp.sideRooms.Append(new RoomData.SideRoom(camp.templateId, "CampGate", RoomData.RoomDir.inside)).ToArray();
            // The menu a tap on the cafe's menu opens (the recipe tutorial's).
            DecorSlotData.GetDecorSlotByTemplateId("CafeMenuDecorSlotData").skyAssetPrefabs["menuOverlayPrefab"] = new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", "CafeMenuView") { component = typeof(View.CafeMenuView) };
            // The guest the recipe tutorial brings in (the first the promote tutorial brings), who wants the recipe it teaches.
            UnitData.Add(new GuestUnitData("DownKittyGuestUnitData", 2f, 11) { unlockRequirements = new[] { new LootData.Chest(SpecType.RecipeID, 1, CoreGameSettings.GetSettings().angryGuestTutorialRecipe) } });
            // The intro cutscene's lines (the first tutorial's), which its cutscene types one after another.
            View.CutscenesOverlay.textTermsByAsset["CutscenesIntroOverlay"] = new[] { "Cutscenes/Intro/A_Text", "Cutscenes/Intro/B_Text", "Cutscenes/Intro/C_Text" };
            // The promoter's base skin, with the dance its auto-promote offer (the Oliver tutorial's) shows.
            SkinData promoterSkin = new SkinData("PromoterBaseSkinData", CoreGameSettings.GetSettings().staffPromoterTemplateId, SkinData.Rarity.Basic);
            promoterSkin.customPrefabs["UnitViewAutoPromote"] = new SkyAssetPrefab(AssetLoadType.AssetBundle, "units/staff/prefabs", "UnitViewAutoPromote") { component = typeof(View.UISpriteSheetAnim) };
            SkinData.Add(promoterSkin);
        }
    }
}
