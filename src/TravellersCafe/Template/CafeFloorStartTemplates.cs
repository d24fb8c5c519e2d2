using Miraren.Numeric;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the cafe floor, staff and sanctuary start with: the guests (each with its own guest book index),
    /// three dishes (fast, average, slow), the promoter and chef, three breads, the camp's bath and outhouse, the
    /// sanctuary's decor slots
    /// (pots, makers, hatcheries, barn, fence) and one seed, sweet, chocolate, fairy and egg.
    /// </summary>
    public static class CafeFloorStartTemplates
    {
        public static void Register()
        {
            Miraren.CoreGameSettings settings = CoreGameSettings.GetSettings();
            string[] guestIds = { "Rabbit01GuestUnitData", "Beaver01GuestUnitData", "Lion01GuestUnitData", "SoloRabbitGuestUnitData" };
            for (int i = 0; i < guestIds.Length; i++)
            {
                UnitData.Add(new GuestUnitData(guestIds[i], 2f, i, i * 10));
            }
            CafeRecipeData.Add(new CafeRecipeData("PancakeRecipeData", 15, 0));
            CafeRecipeData.Add(new CafeRecipeData("OmeletteRecipeData", 25, 10));
            CafeRecipeData.Add(new CafeRecipeData("StewRecipeData", 40, 30));
            UnitData.Add(new StaffUnitData(settings.staffPromoterTemplateId, 2f, "BuffPromoter", settings.cafeRoomId, settings.cafeEntrancePlacementId));
            UnitData.Add(new StaffUnitData("ChefStaffUnitData", 2f, null, settings.cafeRoomId, settings.cafeEntrancePlacementId));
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
                slot.useSecMin = 10;
                slot.useSecMax = 26;
            }
            RoomData sanctuary = RoomData.GetRoomByTemplateId(settings.sanctuaryRoomId);
            foreach (string slotId in new[] { settings.sanctuaryPot1DecorSlotId, settings.sanctuaryPot2DecorSlotId, settings.sanctuaryPot3DecorSlotId, settings.sanctuaryPot4DecorSlotId, settings.sanctuaryMaker1DecorSlotId, settings.sanctuaryMaker2DecorSlotId, settings.sanctuaryHatchery1DecorSlotId, settings.sanctuaryHatchery2DecorSlotId, settings.sanctuaryBarnDecorSlotId, settings.sanctuaryFenceDecorSlotId })
            {
                CafeStartTemplates.AddSlot(sanctuary, slotId, slotId.Replace("SlotData", ""));
            }
            ItemData.Add(new GrowItemData("CloverGrowItemData", new LootData.Chest(SpecType.Acorn, 5), 0, 300, new LootData.Chest(SpecType.Acorn, 10)));
            ItemData.Add(new CandyItemData("LollipopCandyItemData", new LootData.Chest(SpecType.Acorn, 12), 0, 60, new[] { new LootData.Chest(SpecType.GrowItem, 2, "CloverGrowItemData") }));
            ItemData.Add(new ChocItemData("TruffleChocItemData", new LootData.Chest(SpecType.Acorn, 20), 0, 120, new[] { new LootData.Chest(SpecType.CraftItem, 1, "LollipopCandyItemData") }));
            UnitData.Add(new FairyUnitData("YangFairyUnitData", 1f, null, FairyUnitData.Rarity.Common, 0));
            FairyEggData.Add(new FairyEggData("FairyEggCommonData", FairyUnitData.Rarity.Common));
        }
    }
}
