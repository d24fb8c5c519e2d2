using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The cafe's layout as the AI code names it: camp, cafe, bakery and sanctuary side by side, the cafe entrance
    /// with its queue, and six tables with a seat and a pickup point each (each slot offers one decor); plus the guests
    /// and the studio app that cross-promo ads promote.
    /// </summary>
    public static class CafeStartTemplates
    {
        const float ROOM_WIDTH = 20f;
        const float ROOM_HEIGHT = 12f;

        public static void Register()
        {
            var settings = CoreGameSettings.GetSettings();
            RoomData camp = AddRoom(settings.campRoomId, 0);
            RoomData cafe = AddRoom(settings.cafeRoomId, 1);
            RoomData bakery = AddRoom(settings.bakeryRoomId, 2);
            RoomData sanctuary = AddRoom(settings.sanctuaryRoomId, 3);
            Connect(camp, cafe, new Vector2(19f, 2f), new Vector2(1f, 2f));
            Connect(cafe, bakery, new Vector2(19f, 2f), new Vector2(1f, 2f));
            Connect(bakery, sanctuary, new Vector2(19f, 4f), new Vector2(1f, 4f));
            // What the other rooms' unlocks ask for: 4 stars each, the tutorials' four farm builds (UseOliver's next goal).
            foreach (RoomData room in new[] { camp, bakery, sanctuary })
            {
                room.unlockRequirement = LootData.Chest.ChestStars(4);
            }

            cafe.placements.Add(new PlacementData("CafeEntrance_1", PlacementType.Normal, new Vector2(10f, 0.5f)));
            cafe.placements.Add(new PlacementData("CafeEntrance_2", PlacementType.Normal, new Vector2(12f, 0.5f)));
            // Where the special guests wait (AIDispatchSpecialUnit's wait points).
            cafe.placements.Add(new PlacementData("CafeSpecialUnitWait0", PlacementType.Normal, new Vector2(6f, 2f)));
            cafe.placements.Add(new PlacementData("CafeSpecialUnitWait1", PlacementType.Normal, new Vector2(14f, 2f)));
            cafe.placements.Add(new PlacementData("CafeSpecialUnitStoryWait0", PlacementType.Normal, new Vector2(8f, 2f)));
            DecorSlotData entrance = AddSlot(cafe, settings.cafeEntranceDecorSlotId, "CafeEntranceDecor");
            for (int i = 0; i < 4; i++)
            {
                entrance.placements.Add(new PlacementData("CafeEntranceQueue" + i, PlacementType.Queue, new Vector2(10f, 2f + i)));
            }
            for (int i = 0; i < 6; i++)
            {
                DecorSlotData table = AddSlot(cafe, "CafeTable" + (i + 1) + "DecorSlotData", "CafeTable" + (i + 1) + "Decor");
                Vector2 tablePos = new Vector2(3f + 3f * (i % 3), 6f + 3f * (i / 3));
                table.placements.Add(new PlacementData("CafeTableSeat" + i, PlacementType.Normal, tablePos));
                table.placements.Add(new PlacementData("CafeTablePickup" + i, PlacementType.Service, tablePos + new Vector2(1f, 0f)));
            }
            // The fourth table, which no tutorial builds (the player's own build from the list), brings the perks the store's
            // alert (50) and the popup offers (25) wait for.
            DecorData.GetDecorById("CafeTable4Decor").perks.AddRange(new[] { new LootData.Chest(SpecType.MAX_TEAM_EXP, 50), new LootData.Chest(SpecType.SpecTypeBuyCoins, 25) });
            foreach (string guestId in new[] { "Rabbit01GuestUnitData", "Beaver01GuestUnitData", "Lion01GuestUnitData", "SoloRabbitGuestUnitData" })
            {
                UnitData.Add(new UnitData(guestId, 2f, true));
            }
            new CrossPromo.CrossPromoAppDef("GardenApp") { appPosters = new[] { new SkyAssetSprite("meta/crosspromo/textures", "GardenAppPoster01") }, appUrlAdView = "market://details?id=GardenApp" };
            CafeFloorStartTemplates.Register();
            CafeProgressionStartTemplates.Register();
            CafeEventsStartTemplates.Register();
            CafeTutorialStartTemplates.Register();
            // What each decor the build list sells for acorns gives: 20 stars (the battle pass opens at 50, the live events at
            // 200, the gacha and harvest events' guests at 600).
            foreach (DecorSlotData slot in DecorSlotData.GetAll())
            {
                DecorData decor = DecorData.GetDecorById(slot.decorTemplateIds[0]);
                if (slot.isUpgradeable && decor.costs.Length > 0)
                {
                    decor.perks.Add(new LootData.Chest(SpecType.StarPoint, 20));
                }
            }
            // The view comps the slots' decor prefabs carry (tips, alerts, the food cooking on a table, what grows, is made or
            // hatched in the sanctuary, who camps in a tent, the outhouse in use, a story's start).
            Dictionary<string, System.Type[]> slotComps = new Dictionary<string, System.Type[]>
            {
                { settings.cafeTruckDecorSlotId, new[] { typeof(View.DecorViewCompCafeTips), typeof(View.DecorViewCompStory) } },
                { CafeCampfireDecorSlotData.Id, new[] { typeof(View.DecorViewCompStory) } },
                { settings.cafeMenuDecorSlotId, new[] { typeof(View.DecorViewCompCafeMenuAlert) } },
                { settings.bakeryWindmillDecorSlotId, new[] { typeof(View.DecorViewCompBakeryWindmillTips) } },
                { settings.bakeryOvenDecorSlotId, new[] { typeof(View.DecorViewCompBakeryOvenAlert) } },
                { settings.campLodgeDecorSlotId, new[] { typeof(View.DecorViewCompCampLodgeAlert) } },
                { settings.sanctuaryBarnDecorSlotId, new[] { typeof(View.DecorViewCompSanctuaryBarnItemReceiver) } },
                { settings.sanctuaryFenceDecorSlotId, new[] { typeof(View.DecorViewCompSanctuaryFenceButton) } },
                { "CampOuthouseDecorSlotData", new[] { typeof(View.DecorViewCompCampOuthouse) } },
            };
            for (int i = 1; i <= 6; i++)
            {
                slotComps["CafeTable" + i + "DecorSlotData"] = new[] { typeof(View.DecorViewCompCafeTableCooking) };
            }
            for (int i = 1; i <= 3; i++)
            {
                slotComps["CampTent" + i + "DecorSlotData"] = new[] { typeof(View.DecorViewCompCamping) };
            }
            foreach (string pot in new[] { settings.sanctuaryPot1DecorSlotId, settings.sanctuaryPot2DecorSlotId, settings.sanctuaryPot3DecorSlotId, settings.sanctuaryPot4DecorSlotId })
            {
                slotComps[pot] = new[] { typeof(View.DecorViewCompSanctuaryPotCanGrow), typeof(View.DecorViewCompSanctuaryPotCanHarvest), typeof(View.DecorViewCompSanctuaryPotGrowItem), typeof(View.DecorViewCompSanctuaryPotGrowing) };
            }
            foreach (string maker in new[] { settings.sanctuaryMaker1DecorSlotId, settings.sanctuaryMaker2DecorSlotId })
            {
                slotComps[maker] = new[] { typeof(View.DecorViewCompSanctuaryMakerCanClaim), typeof(View.DecorViewCompSanctuaryMakerCrafting) };
            }
            foreach (string hatchery in new[] { settings.sanctuaryHatchery1DecorSlotId, settings.sanctuaryHatchery2DecorSlotId })
            {
                slotComps[hatchery] = new[] { typeof(View.DecorViewCompSanctuaryHatcheryChildEgg), typeof(View.DecorViewCompSanctuaryHatcheryEggCost) };
            }
            foreach (DecorData decor in DecorData.GetAll())
            {
                decor.decorViewComps = slotComps.TryGetValue(decor.decorSlotId ?? "", out System.Type[] comps) ? comps : decor.decorViewComps;
            }
            // Where each slot's decor stands, at its first spot or the room's middle (a decor set's view shows its decors there).
            foreach (DecorSlotData slot in DecorSlotData.GetAll())
            {
                slot.placements.Add(new PlacementData(slot.templateId.Replace("SlotData", ""), PlacementType.Decor, slot.placements.Count > 0 ? slot.placements[0].pos : RoomData.GetRoomByTemplateId(slot.roomTemplateId).wanderCenter));
            }
        }

        static RoomData AddRoom(string roomId, int index)
        {
            RoomData room = new RoomData(roomId, new Vector2(index * ROOM_WIDTH, 0f), new Vector2(ROOM_WIDTH, ROOM_HEIGHT));
            room.wanderCenter = new Vector2(ROOM_WIDTH * 0.5f, 4f);
            room.wanderSize = new Vector2(ROOM_WIDTH - 4f, 3f);
            room.decorSetViewPrefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", roomId + "DecorSetView") { component = typeof(View.DecorSetView) };
            RoomData.Add(room);
            return room;
        }

        static void Connect(RoomData left, RoomData right, Vector2 leftDoorPos, Vector2 rightDoorPos)
        {
            string leftDoor = left.templateId + "To" + right.templateId;
            string rightDoor = right.templateId + "To" + left.templateId;
            left.placements.Add(new PlacementData(leftDoor, PlacementType.Normal, leftDoorPos));
            right.placements.Add(new PlacementData(rightDoor, PlacementType.Normal, rightDoorPos));
            left.sideRooms = left.sideRooms.Append(new RoomData.SideRoom(right.templateId, leftDoor, RoomData.RoomDir.RIGHT)).ToArray();
            right.sideRooms = right.sideRooms.Append(new RoomData.SideRoom(left.templateId, rightDoor, RoomData.RoomDir.LEFT)).ToArray();
        }

        /// <summary>
        /// A slot with one decor, which the player buys from the slot's list for 100 acorns: the build list lists it (the
        /// cafe's slots other than its tables stand built from the start, CoreGameScene's, so they are not listed). It is
        /// named by its id's words ("CafeTable2DecorSlotData" is "Cafe Table 2").
        /// </summary>
        internal static DecorSlotData AddSlot(RoomData room, string slotId, string decorId)
        {
            DecorSlotData slot = new DecorSlotData(slotId, room.templateId);
            slot.name = Regex.Replace(slotId.Replace("DecorSlotData", ""), "(?<=[a-z])(?=[A-Z0-9])", " ");
            slot.isUpgradeable = room.templateId != CoreGameSettings.GetSettings().cafeRoomId || slotId.StartsWith("CafeTable");
            slot.decorTemplateIds = new[] { decorId };
            DecorSlotData.Add(slot);
            room.decorSlotTemplateIds.Add(slotId);
            DecorData.Add(new DecorData(decorId, slotId, true) { costs = new[] { LootData.Chest.ChestAcorn(100) }, isPurchaseList = true });
            return slot;
        }
    }
}
