using LootData;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// What the live events' token stores sell: each event's own decor for every decor slot the stores name (a slot
    /// the start lacks is added to its room), priced in the event's token (a gacha event's in decor shards), one step dearer a slot; and the event
    /// skins of the staff (their prices are the event controllers' own); and the events' special guests.
    /// </summary>
    public static class CafeEventsStartTemplates
    {
        static readonly string[] slotNames =
        {
            "CampLantern", "CampTent1", "CampBench", "CampBath", "CampStatue", "CampTent2", "CampOuthouse", "CampTent3", "CampVendingMachine", "CampLodge",
            "BakeryPierPost", "BakeryKiosk1", "BakeryStorageLeft", "BakeryLighthouse", "BakeryKiosk2", "BakeryStorageRight", "BakeryWindmill", "BakeryDisplay", "BakeryBoat", "BakeryOven",
            "SanctuaryPot1", "SanctuaryPot2", "SanctuaryMaker1", "SanctuaryHatchery1", "SanctuaryPot3", "SanctuaryHedge", "SanctuaryPot4", "SanctuaryFence", "SanctuaryMaker2", "SanctuaryHatchery2", "SanctuaryBarn",
            "CafeMenu", "CafeTruck", "CafeTable1", "CafeTable2", "CafeTable3", "CafeCampfire", "CafeTable4", "CafeTable5", "CafeTable6", "CafeDessert", "CafeBeverage", "CafeMat", "CafeHangingLights",
        };

        static readonly string[] staffNames =
        {
            "Accountant", "Attendant", "Baker", "Chef", "Chocolatier", "Confectioner", "Gardener", "Godmother", "Icebreaker", "Musician", "Promoter", "Sailor", "Salesman", "Seer", "TreasureHunter", "Waiter",
        };

        public static void Register()
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            (string name, SpecType token, int step)[] events =
            {
                ("Pride", SpecType.BP3, 1000), ("Spooky", SpecType.TokenEventSpooky, 1000), ("Summer", SpecType.EventToken600, 1000), ("Winter", SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN, 1000),
                ("Easter", SpecType.TokenEaster, 1000), ("Earth", SpecType.LIVE_EVENT_TOKEN_EARTH, 1000), ("Valentine", SpecType.EventTokenValentine, 1000),
                ("Harvest", SpecType.LIVE_EVENT_TOKEN_HARVEST, 1000),
                ("Space", SpecType.DECOR_SHARD, 10), ("Lego", SpecType.DECOR_SHARD, 10),
            };
            for (int i = 0; i < slotNames.Length; i++)
            {
                string slotId = slotNames[i] + "DecorSlotData";
                string roomId = slotNames[i].StartsWith("Camp") ? settings.campRoomId : slotNames[i].StartsWith("Bakery") ? settings.bakeryRoomId : slotNames[i].StartsWith("Sanctuary") ? settings.sanctuaryRoomId : settings.cafeRoomId;
                RoomData room = RoomData.GetRoomByTemplateId(roomId);
                if (!room.decorSlotTemplateIds.Contains(slotId))
                {
                    CafeStartTemplates.AddSlot(room, slotId, slotNames[i] + "Decor");
                }
                foreach (var liveEvent in events)
                {
                    if (DecorData.GetDecorById(slotNames[i] + liveEvent.name + "DecorData") == null)
                    {
                        DecorData.Add(new DecorData(slotNames[i] + liveEvent.name + "DecorData", slotId, true) { costs = new[] { new Chest(liveEvent.token, (i + 1) * liveEvent.step) } });
                    }
                }
            }
            foreach (string staffName in staffNames)
            {
                foreach (var liveEvent in events)
                {
                    SkinData.Add(new SkinData(staffName + liveEvent.name + "SkinData", staffName + "StaffUnitData", SkinData.Rarity.Epic));
                }
            }
            // The hex boards' reward dialogs, whose multiplier an ad or gems pay.
            foreach (string dialog in new[] { "HarvestSpiceCollectRewardsDialog", "EarthCollectRewardsDialog", "WinterCollectRewardsDialog" })
            {
                SkyAssetPrefab.componentsByAsset[dialog] = new[] { typeof(View.SpecialGuestWatchAdsOrAltCostDialog) };
            }
            // The pride event's store screen is run by its own controller.
            SkyAssetPrefab.componentsByAsset["LiveEventOverlay_Pride"] = new[] { typeof(View.LiveEventPrideOverlay) };
            // The events' special guests, each with the buff that runs its visit; each asks for its event's token, which only
            // its running event holds, so it comes in its season only (the event's controller lets it in then).
            (string guest, string buff, SpecType token)[] guestsAndBuffs = { ("SpookySpecialUnitData", "BuffSpooky", SpecType.TokenEventSpooky), ("PlaneFoxSpecialUnitData", "BuffPlanes", SpecType.COMMODITY_EVENT_TOKEN_6), ("WinterSpecialUnitData", "BuffWinter", SpecType.PROGRESS_EVENT_DECOY_WINTER_TOKEN), ("EarthSpecialUnitData", "BuffEarth", SpecType.LIVE_EVENT_TOKEN_EARTH), ("PrideSpecialUnitData", "BuffPride", SpecType.BP3), ("HarvestSpecialUnitData", "BuffHarvest", SpecType.LIVE_EVENT_TOKEN_HARVEST) };
            for (int i = 0; i < guestsAndBuffs.Length; i++)
            {
                UnitData.Add(new SpecialUnitData(guestsAndBuffs[i].guest, 1f, guestsAndBuffs[i].buff) { guestIndex = 100 + i, unlockRequirements = new[] { new Chest(guestsAndBuffs[i].token, 1) } });
            }
            UnitData.GetUnitById("PrideSpecialUnitData").unitViewComps = new[] { typeof(View.UnitViewCompSpecialGuestPride) };
            UnitData.Add(new SpecialUnitData(EasterSpecialUnitData.k_key, 1f, "BuffEaster") { guestIndex = 110, unlockRequirements = new[] { new Chest(SpecType.TokenEaster, 1) } });
            // The time-limited guests whose table payments bury letters and lanterns about the rooms; each asks for its event's
            // token too, so it comes in its event only (not as a new guest on other days, its how-to-play in front).
            UnitData.Add(new GuestUnitData("TimeLimitedValentineGuestUnitData", 2f, 120) { buffId = "BuffValentines", unlockRequirements = new[] { new Chest(SpecType.EventTokenValentine, 1) } });
            UnitData.Add(new GuestUnitData("TimeLimitedLanternGuestUnitData", 2f, 121) { buffId = "BuffLanterns", unlockRequirements = new[] { new Chest(SpecType.LiveEventTokenLantern, 1) } });
            // The Pride token the performer's bursts drop on the floor, and the buried letters and lanterns.
            ItemData.Add(new ItemData("EventTokenPrideItemData"));
            for (int i = 1; i <= 6; i++)
            {
                ItemData.Add(new ItemData("BuriedValentine" + i + "ItemData"));
                ItemData.Add(new ItemData("BuriedLantern" + i + "ItemData"));
            }
            UnitData.Add(new SpecialUnitData(SummerSpecialUnitData.k_key, 1f, "BuffSummer") { guestIndex = 111, unlockRequirements = new[] { new Chest(SpecType.EventToken600, 1) } });
            // The summer pet the event's first pop-up offer sells; it drops summer tokens while the event runs.
            UnitData.Add(new PetUnitData("SummerAxolotlPetUnitData", 1f, "BuffPetSummerAxolotl", settings.cafeRoomId, PetUnitData.PetMoveMode.Walk));
            // The other events' pets their pop-up offers sell for a time (a quarter their bonus the offers show); those with a token buff drop it.
            string[][] petsAndBuffs =
            {
                new[] { "SpookyGhostPetUnitData", "BuffPetSpookyGhost" }, new[] { "SpookyZombiePetUnitData", null }, new[] { "EasterCarrotPetUnitData", "BuffPetEasterCarrot" }, new[] { "EasterChocoBunnyPetUnitData", null },
                new[] { "PrideCakePetUnitData", "BuffPetPrideCake" }, new[] { "PrideUnicornPetUnitData", null }, new[] { "ValentineCowPetUnitData", "BuffPetValentineCow" }, new[] { "ValentineBeePetUnitData", null },
                new[] { "EarthPlantPetUnitData", null }, new[] { "EarthOctopusPetUnitData", null }, new[] { "HarvestButterflyPetUnitData", null }, new[] { "HarvestSprinklesPetUnitData", null },
                new[] { "WinterDuckPetUnitData", null }, new[] { "WinterReindeerPetUnitData", null }, new[] { "SummerFrogPetUnitData", null },
            };
            foreach (string[] petAndBuff in petsAndBuffs)
            {
                UnitData.Add(new TimeLimitedPetUnitData(petAndBuff[0], 1f, petAndBuff[1], settings.cafeRoomId, PetUnitData.PetMoveMode.Walk) { bonus = new Chest(SpecType.PetCafe9, 0.25d, settings.cafeRoomId) });
            }
            foreach (string[] skinAndStaff in new[] { new[] { "ChefSantaSkinData", "Chef" }, new[] { "WaiterSnowmanSkinData", "Waiter" }, new[] { "PromoterRedNoseSkinData", "Promoter" } })
            {
                SkinData.Add(new SkinData(skinAndStaff[0], skinAndStaff[1] + "StaffUnitData", SkinData.Rarity.Epic));
            }
        }
    }
}
