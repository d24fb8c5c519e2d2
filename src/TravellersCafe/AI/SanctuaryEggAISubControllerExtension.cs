/*
 * Runs the sanctuary hatchery loop for the two hatchery decor slots named in CoreGameSettings, and
 * does nothing until the sanctuary room is unlocked. At four updates per second an empty hatchery
 * is given an egg: a rarity popped from a stored rarity sequence, an egg template of that rarity,
 * and a list of barn item requirements. A hatchery that holds an egg id is then given a
 * DecorSlotStateEgg, and the per-frame update opens the hatch overlay when that state reports a
 * click. HatchEgg checks the slot through IsReadyToHatch, grants fairy shards plus flour or
 * acorns, consumes the requirements, clears the slot and re-runs the four-per-second pass so the
 * next egg appears at once. All persistent state lives in decor slot data stores: egg id, previous
 * egg id and requirements on each hatchery; the rarity sequence and requirement use history on the
 * cafe entrance slot; and the daily hatch counter on the barn slot.
 */
using System;
using System.Collections.Generic;
using FixMath.NET;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    public static class SanctuaryEggAISubControllerExtension {
        /// <summary>
        /// Data store keys on the barn decor slot. The first holds the Unix-second time the daily
        /// hatch count was last reset and the second holds the count. GetEggsHatchedToday and
        /// IncEggsHatchedToday always read the two together.
        /// </summary>
        static readonly string KEY_NUM_EGGS_HATCHED_TODAY_RESET_AT = "EGGS_HATCHED_TODAY_RESET_AT";
        static readonly string KEY_NUM_EGGS_HATCHED_TODAY = "EGGS_HATCHED_TODAY";
        
        /// <summary>
        /// Per-frame entry point. Both hatcheries are checked so that a click on either one opens
        /// the hatch overlay.
        /// </summary>
        public static void OnUpdate(GameLogicContext context, SanctuaryEggAISubController controller, float deltaTime) {
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();
            if (!context.game.IsRoomUnlocked(gameSettings.sanctuaryRoomId)) {
                return;
            }
            
            OnUpdateCheckDecorSlotClick(context, controller, gameSettings.sanctuaryHatchery1DecorSlotId, deltaTime);
            OnUpdateCheckDecorSlotClick(context, controller, gameSettings.sanctuaryHatchery2DecorSlotId, deltaTime);
        }

        //==========================
        // AI UPDATE ON 4 FPS
        //==========================
        public static void OnUpdateFourFPS(SanctuaryEggAISubController subController, GameLogicContext context) {
            // Four-per-second entry point. It is also called directly at the end of HatchEgg so
            // that an emptied hatchery is refilled without waiting for the next tick.
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();

            if (!context.game.IsRoomUnlocked(gameSettings.sanctuaryRoomId)) {
                return;
            }
            
            // The spawner runs for both slots before the state pass. An egg id and requirements
            // written here in this tick therefore already get their DecorSlotStateEgg in the same
            // call.
            OnUpdateFourFPSEggSpawner(subController, context, gameSettings.sanctuaryHatchery1DecorSlotId);
            OnUpdateFourFPSEggSpawner(subController, context, gameSettings.sanctuaryHatchery2DecorSlotId);
            OnUpdateFourFPSEggState(subController, context, gameSettings.sanctuaryHatchery1DecorSlotId);
            OnUpdateFourFPSEggState(subController, context, gameSettings.sanctuaryHatchery2DecorSlotId);
        }

        /// <summary>
        /// Consumes a click flag set on the egg state from outside this class. Clearing isClicked
        /// before opening the overlay means one click opens it once, even though this check runs
        /// every frame.
        /// </summary>
        static void OnUpdateCheckDecorSlotClick(GameLogicContext context, SanctuaryEggAISubController controller, string decorSlotId, float deltaTime) {
            DecorSlot decorSlot = context.game.GetDecorSlot(decorSlotId);
            // A hatchery whose player decor is not unlocked ignores clicks, as does a slot whose
            // state is not yet an egg state.
            if (!decorSlot.IsHasPlayerDecorUnlocked()) {
                return;
            }

            DecorSlotStateEgg eggState = decorSlot?.decorSlotState as DecorSlotStateEgg;
            if (eggState != null && eggState.isClicked) {
                eggState.isClicked = false;
                OpenHatchEggOverlay(context, controller, decorSlotId);
            }
        }

        //==========================
        // AI UPDATE EGG STATE
        //==========================
        
        /// <summary>
        /// Handles the egg spawner queue
        /// </summary>
        static void OnUpdateFourFPSEggSpawner(SanctuaryEggAISubController subController, GameLogicContext context, string decorSlotId) {
            // Only the two configured hatchery slots are handled; any other slot id is ignored.
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();
            if (decorSlotId != gameSettings.sanctuaryHatchery1DecorSlotId && decorSlotId != gameSettings.sanctuaryHatchery2DecorSlotId) {
                return;
            }

            DecorSlot decorSlot = context.game.GetDecorSlot(decorSlotId);
            if (!decorSlot.IsHasPlayerDecorUnlocked()) {
                return;
            }

            // Already have eggId in decor slot state, skip
            if (!string.IsNullOrEmpty(GetHatcheryEggId(decorSlot))) {
                // A slot that still holds an egg id has an unhatched egg. HatchEgg clears the id,
                // which is what lets this method spawn the next egg.
                return;
            }

            // The rarity is taken from the shared sequence on the cafe entrance slot, and the read
            // index advances even on the first-ever egg, where the template chosen below ignores
            // it.
            FairyUnitData.Rarity rarity = PopNextEggRarity(subController, context);
            List<FairyEggData> eggDatas = FairyEggData.GetFairyEggsByRarity(rarity);

            // Prevents same fairy from appearing twice consecutively because can't attach fairies on exact fairies in auto
            FairyEggData eggData = null;
            // The previous egg id is written by HatchEgg just before it clears the current id, so
            // it names the egg this slot last hatched.
            string prevEggId = GetPrevHatcheryEggId(decorSlot);
            
            // If player stats too low, give them rare fairy
            if (context.game.playerStatsManager.GetStats(PlayStats.SanctuaryHatchedFairies) <= 0) {
                // Before any fairy has been hatched, every new egg uses this fixed template id
                // whatever rarity was popped. If both hatcheries are empty at that point, both get
                // this egg.
                eggData = FairyEggData.GetById("FairyEggRareButterflyData");
            } else {
                // The pick is repeated up to 10 times to avoid repeating the previous egg
                // template. If all 10 picks match, the last one is kept, so a rarity with only one
                // template repeats. This pick uses UnityEngine.Random, unlike the other rolls in
                // this class, which draw from context.game.Random.
                for (int i = 0; i < 10; i++) {
                    eggData = eggDatas[UnityEngine.Random.Range(0, eggDatas.Count)];
                    if (eggData.templateId != prevEggId) {
                        break;
                    }
                }
            }

            // Requirements are generated against the popped rarity. Before the first hatch they
            // are the fixed two-item list from GenerateEggRequirements.
            LootData.Chest[] reqs = GenerateEggRequirements(context.game, rarity);
            
            // The id and requirements are stored only in the data store here.
            // OnUpdateFourFPSEggState turns them into the visible egg state.
            SetHatcheryEggId(decorSlot, eggData.templateId);
            SetEggReq(decorSlot, reqs);
        }

        /// <summary>
        /// Sets or update egg overlay state
        /// </summary>
        static void OnUpdateFourFPSEggState(SanctuaryEggAISubController subController, GameLogicContext context, string decorSlotId) {
            // Only the two configured hatchery slots are handled.
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();
            if (decorSlotId != gameSettings.sanctuaryHatchery1DecorSlotId && decorSlotId != gameSettings.sanctuaryHatchery2DecorSlotId) {
                return;
            }

            DecorSlot decorSlot = context.game.GetDecorSlot(decorSlotId);
            // An existing egg state is left alone, so the state is built once per egg. HatchEgg
            // resets it with SetDecorSlotState(null), and after that a new state can be built.
            if (decorSlot.decorSlotState != null && decorSlot.decorSlotState is DecorSlotStateEgg) {
                return;
            }

            string eggId = GetHatcheryEggId(decorSlot);
            // An empty hatchery has nothing to show until the spawner writes an id.
            if (string.IsNullOrEmpty(eggId)) {
                return;
            }

            LootData.Chest[] reqs = GetEggReq(decorSlot);

            FairyEggData eggData = FairyEggData.GetById(eggId);
            // If there was eggId set in save file, but no egg data in store (Data is out of sync if design deleted an egg data in store)
            if (eggData == null && !string.IsNullOrEmpty(eggId)) {
                // When the stored id names no known egg template, both the id and the requirements
                // are cleared. On the next tick the spawner treats the slot as empty and generates
                // a fresh egg.
                SetHatcheryEggId(decorSlot, null);
                SetEggReq(decorSlot, null);
                return;
            }

            // isClicked starts false. OnUpdateCheckDecorSlotClick reads it and clears it when the
            // player taps the egg.
            decorSlot.SetDecorSlotState(new DecorSlotStateEgg {
                isClicked = false,
                req = reqs,
                fairyEggId = eggId
            });
        }

        //==========================
        // COMMAND HATCH EGG
        //==========================
        // Return string is Error message key from CommandError
        static string IsReadyToHatch(CoreGame game, string decorSlotId) {
            // Returns null when the egg in decorSlotId can be hatched. Otherwise it returns an
            // error key, and the checks run in a fixed order: sanctuary locked, wrong slot,
            // unknown egg template, missing requirements, then too few resources. HatchEgg throws
            // the key, and IsHaveHatchableEgg only tests it for null or empty.
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();

            if (!game.IsRoomUnlocked(gameSettings.sanctuaryRoomId)) {
                SkyDebug.Log("[SanctuaryEggAISubController].HatchEgg sanctuary not unlocked");
                return "SanctuaryLocked";
            }
            
            if (decorSlotId != gameSettings.sanctuaryHatchery1DecorSlotId && decorSlotId != gameSettings.sanctuaryHatchery2DecorSlotId) {
                SkyDebug.Log($"[SanctuaryEggAISubController].HatchEgg {decorSlotId} is not a hatchery!");
                return "NotHatchery";
            }
            
            DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
            
            string eggId = GetHatcheryEggId(decorSlot);
            FairyEggData eggData = FairyEggData.GetById(eggId);
            if (eggData == null) {
                SkyDebug.Log($"[SanctuaryEggAISubController].HatchEgg {decorSlotId} has invalid egg data: {eggId}");
                return "InvalidEgg";
            }
            
            LootData.Chest[] reqs = GetEggReq(decorSlot);
            // An egg with no stored requirements is reported with the same InvalidEgg key as an
            // unknown template.
            if (reqs == null || reqs.Length == 0) {
                SkyDebug.Log($"[SanctuaryEggAISubController].HatchEgg {decorSlotId} has invalid egg data: {eggId}");
                return "InvalidEgg";
            }
            
            // Check player has enough
            foreach (LootData.Chest chest in reqs) {
                // Every requirement chest must be fully covered. The first chest the player cannot
                // afford stops the check.
                if (!game.IsHaveEnough(chest)) {
                    SkyDebug.Log($"[SanctuaryEggAISubController].HatchEgg {decorSlotId} does not have enough {chest}");
                    return "InsufficientResource";
                }
            }

            return null;
        }
        
        /// <summary>
        /// Hatches the egg in one hatchery. It fails with a UnityException carrying the
        /// IsReadyToHatch key unless every check passes. Loot is granted before the requirements
        /// are consumed. The slot is then cleared, the lifetime and daily hatch counters are
        /// increased, and the four-per-second pass runs at once to spawn the next egg.
        /// </summary>
        public static void HatchEgg(SanctuaryEggAISubController subController, GameLogicContext context, string decorSlotId) {
            string isReadyToHatch = IsReadyToHatch(context.game, decorSlotId);
            if (!string.IsNullOrEmpty(isReadyToHatch)) {
                throw new UnityException(isReadyToHatch);
            }

            DecorSlot decorSlot = context.game.GetDecorSlot(decorSlotId);
            LootData.Chest[] reqs = GetEggReq(decorSlot);
            string eggId = GetHatcheryEggId(decorSlot);
            FairyEggData eggData = FairyEggData.GetById(eggId);

            LootData.Chest[] loot = null;
            
            // First hatch will give fixed items
            if (context.game.playerStatsManager.GetStats(PlayStats.SanctuaryHatchedFairies) <= 0) {
                // The hatched-fairies stat is only increased near the end of this method. For the
                // first hatch the stat is therefore still 0 here, and the loot is a single chest:
                // one fixed fairy with exactly the shards needed to unlock a Common fairy.
                int shardToUnlock = CoreGameSettings.GetSettings().GetFairyShardsToUnlock(FairyUnitData.Rarity.Common);
                
                loot = new LootData.Chest[] {
                    LootData.Chest.ChestFairyShard("YangFairyUnitData", shardToUnlock),
                };
            } else if (context.game.playerStatsManager.GetStats(PlayStats.SanctuaryHatchedFairies) <= 1) {
                // On the second hatch the stat is 1, and the loot is a second fixed Common unlock,
                // one shard of another fixed fairy and a fixed acorn amount.
                int shardToUnlock = CoreGameSettings.GetSettings().GetFairyShardsToUnlock(FairyUnitData.Rarity.Common);
                
                loot = new LootData.Chest[] {
                    LootData.Chest.ChestFairyShard("MannyFairyUnitData", shardToUnlock),
                    LootData.Chest.ChestFairyShard("AetherFairyUnitData", 1),
                    LootData.Chest.ChestAcorn(800 + 12),
                };
            } else {
                // From the third hatch on, the loot is generated from the egg template's rarity
                // rather than from the rarity popped for the sequence.
                loot = GenerateEggLoots_v2(subController, context, eggData.rarity);
            }
            
            List<LootData.Chest> contributedLoot = new List<LootData.Chest>();
            for (int i = 0; i < loot.Length; i++) {
                LootData.Chest chest = loot[i];
                // Every chest is granted to the player before any requirement is consumed. The
                // requirements were already checked as affordable in IsReadyToHatch.
                context.game.GrantLoot(chest);
                LootData.Chest contributedLootChest = null;

                // Compute buff bonus for godmother staff
                if (i == 0 && chest.specType == SpecType.CHEST_FAIRY) {
                    // Only the first chest can earn a bonus, and only when it is a fairy shard
                    // chest. The buff manager is asked for a bonus count for that fairy's drop
                    // type, starting from 0.
                    int buffBonus = SpecialUnitsBuffManager.OnBuffHatchEggGetBonus(context, chest.dropType, 0);
                    if (buffBonus > 0) {
                        // The bonus is granted as a copy of the first chest with its count
                        // replaced by the bonus, passing "GodmotherStaffUnitData" as the last
                        // argument. It is also collected separately so the event can report it
                        // apart from the base loot.
                        contributedLootChest = new LootData.Chest(chest);
                        contributedLootChest.dropCount = buffBonus;
                        context.game.GrantLoot(contributedLootChest, null, null, false, "GodmotherStaffUnitData");
                    }
                }

                if (contributedLootChest != null) {
                    contributedLoot.Add(contributedLootChest);
                }
            }
            
            foreach (LootData.Chest reqChest in reqs) {
                // Costs are consumed only after all the loot has been granted.
                context.game.ConsumeCost(reqChest);
            }
            
            // The event carries the slot, the egg id, the base loot and any bonus chests. It is
            // raised only when a handler is attached.
            context.game.ModelEventFairyEggHatched?.Invoke(EventDataPool.instance.GetModelEventFairyEggHatchedData(decorSlotId, eggId, loot, contributedLoot.ToArray()));
            
            
            SetEggReq(decorSlot, null);
            // Recording the hatched id as the previous id lets the spawner avoid giving this slot
            // the same egg template twice in a row.
            SetPrevHatcheryEggId(decorSlot, eggId);
            SetHatcheryEggId(decorSlot, null);
            // Clearing the egg state lets OnUpdateFourFPSEggState build a new one once the spawner
            // writes the next id.
            decorSlot.SetDecorSlotState(null);
            
            // The stat increment comes after loot generation, so the first-hatch and second-hatch
            // branches above see the old value. The next egg's requirements, generated by the call
            // below, see the new value and no longer get the fixed first-hatch list.
            context.game.ModifyPlayStats(PlayStats.SanctuaryHatchedFairies, 1);
            // The daily counter lives on the barn slot, not on the hatchery. It scales down the
            // shard totals in GenerateEggLoots_v2.
            IncEggsHatchedToday(context.game.GetDecorSlot(CoreGameSettings.GetSettings().sanctuaryBarnDecorSlotId));
            
            OnUpdateFourFPS(subController, context);
        }

        /// <summary>
        /// Returns true when at least one hatchery passes every IsReadyToHatch check.
        /// </summary>
        public static bool IsHaveHatchableEgg(CoreGame game) {
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();

            if (string.IsNullOrEmpty(IsReadyToHatch(game, gameSettings.sanctuaryHatchery1DecorSlotId))) {
                return true;
            }
            if (string.IsNullOrEmpty(IsReadyToHatch(game, gameSettings.sanctuaryHatchery2DecorSlotId))) {
                return true;
            }
            return false;
        }

        //==========================
        // UTILS
        //==========================
        static FairyUnitData.Rarity PopNextEggRarity(SanctuaryEggAISubController subController, GameLogicContext context) {
            // Pops the next rarity from a stored sequence of letters on the cafe entrance slot: C
            // is Common, R is Rare and E is Epic. Any other letter falls back to Common. The
            // sequence is regenerated when it is missing or used up, so over each full sequence
            // the ratio of rarities stays fixed.
            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();
            DecorSlot decorSlot = context.game.GetDecorSlot(gameSettings.cafeEntranceDecorSlotId);

            GetHatcheryEggRarityState(decorSlot, out string rarityString, out int useIndex);
            
            // The stored index defaults to int.MaxValue, so a slot that has never stored an index
            // also triggers a new sequence.
            if (rarityString == null || useIndex >= rarityString.Length) {
                rarityString = GenerateNewLootString(subController, context);
                useIndex = 0;

                // Force at least one rare egg for first non-guaranteed egg
                if (context.game.playerStatsManager.GetStats(PlayStats.SanctuaryHatchedFairies) <= 0) {
                    // Before the first hatch, the fixed prefix "CCCCRC" is put in front of the
                    // generated sequence, so the egg after the first one is Common and the fifth
                    // popped rarity is Rare. For example, the 23-letter generated sequence becomes
                    // 29 letters, and the first pop reads the first C.
                    rarityString = "CCCCRC" + rarityString;
                }
            }
            
            char popChar = rarityString[useIndex];
            FairyUnitData.Rarity rarity = FairyUnitData.Rarity.Common;
            if (popChar == 'C') {
                rarity = FairyUnitData.Rarity.Common;
            } else if (popChar == 'R') {
                rarity = FairyUnitData.Rarity.Rare;
            } else if (popChar == 'E') {
                rarity = FairyUnitData.Rarity.Epic;
            }
            // The index of the next letter is stored with the sequence. When it reaches the
            // sequence length, the next call regenerates.
            SetHatcherEggRarityState(decorSlot, rarityString, useIndex + 1);
            return rarity;
        }
        /// <summary>
        /// Builds a 23-letter rarity sequence. Four groups of 4, 4, 5 and 5 Cs, in a shuffled
        /// order, each get one R inserted at a random position, and then one E is inserted at a
        /// random position in the whole string. For example, a group "CCCC" might become "CCRCC".
        /// The result always holds 18 Cs, 4 Rs and 1 E, and each group guarantees an R somewhere in
        /// every run of 5 or 6 letters it spans.
        /// </summary>
        public static string GenerateNewLootString(SanctuaryEggAISubController subController, GameLogicContext context) {
            int[] bundles = { 4, 4, 5, 5 };
            bundles = bundles.Shuffle(context.game.Random);
            string lootString = "";
            for (int i = 0; i < bundles.Length; i++) {
                int bundle = bundles[i];
                string bundleString = "";
                for (int j = 0; j < bundle; j++) {
                    bundleString += "C";
                }

                int insertRIndex = context.game.Random.Range(0, bundleString.Length + 1);
                bundleString = bundleString.Insert(insertRIndex, "R");
                lootString += bundleString;
            }

            int insertEIndex = context.game.Random.Range(0, lootString.Length + 1);
            lootString = lootString.Insert(insertEIndex, "E");
            
            return lootString;
        }

        /// <summary>
        /// Builds hatch loot for an egg of the given rarity. The loot is 2, 3 or 4 fairy shard
        /// chests (Common, Rare or Epic) that share one shard total, plus either flour or acorns,
        /// chosen evenly by chance.
        /// </summary>
        static LootData.Chest[] GenerateEggLoots_v2(SanctuaryEggAISubController subController, GameLogicContext context, FairyUnitData.Rarity rarity) {
            // The shard total scales with the SANCTUARY_EGG_STARS perk value, and it is reduced as
            // more eggs are hatched in the same day.
            SkyNum curStars = context.game.CountPerkValue(SpecType.SANCTUARY_EGG_STARS);

            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();
            int numEggsHatchedToday = GetEggsHatchedToday(context.game.GetDecorSlot(gameSettings.sanctuaryBarnDecorSlotId));
            
            float countMul = 1;
            // Daily reduction: up to 10 hatches today keeps the full amount, 11 to 20 give 0.8, 21
            // to 40 give 0.6, and more than 40 give 0.5.
            if (numEggsHatchedToday <= 10) {
                countMul = 1;
            } else if (numEggsHatchedToday <= 20) {
                countMul = .8f;
            } else if (numEggsHatchedToday <= 40) {
                countMul = .6f;
            } else {
                countMul = .5f;
            }
            
            int bundleSize = 2;
            float firstBundleMul = 1;
            int ingredientAmount = 0;
            float acornMultiplier = 0;
            if (rarity == FairyUnitData.Rarity.Epic) {
                // Rarity raises the multiplier and the bundle count and sets the flour amount and
                // acorn fraction. Example: 15 hatches today for a Rare egg gives 0.8 × 1.33 =
                // 1.064.
                countMul *= 1.66f;
                bundleSize = 4;
                firstBundleMul = context.game.Random.Range(0.5f, 0.65f);
                ingredientAmount = 200;
                acornMultiplier = 0.12f;
            } else if (rarity == FairyUnitData.Rarity.Rare) {
                countMul *= 1.33f;
                bundleSize = 3;
                firstBundleMul = context.game.Random.Range(0.5f, 0.65f);
                ingredientAmount = 150;
                acornMultiplier = 0.06f;
            } else {
                firstBundleMul = context.game.Random.Range(0.6f, 0.8f);
                ingredientAmount = 100;
                acornMultiplier = 0.03f;
            }
            
            // Example: 100 egg stars × 1.064 = 106.4, which rounds to a total of 106 shards.
            int totalFairyFlourAmount = (int)Math.Round(countMul * curStars.ToDouble(), MidpointRounding.AwayFromZero);
            
            List<LootData.Chest> chests = new List<LootData.Chest>();
            SkyNum gardenStars = context.game.CountPerkValue(SpecType.GARDEN_STARS);
            for (int i = 0; i < bundleSize; i++) {
                int fairyFlourAmount = 0;
                FairyUnitData.Rarity curRarity = FairyUnitData.Rarity.None;
                
                if (i == 0) {
                    // The first bundle takes a random share of the total: 0.5 to 0.65 for Rare and
                    // Epic, 0.6 to 0.8 for Common. Example: 106 × 0.6 = 63.6, giving 64 shards and
                    // leaving 42.
                    fairyFlourAmount = MathUtil.RoundToInt(totalFairyFlourAmount * firstBundleMul);
                } else if (i == bundleSize - 1) {
                    // The last bundle takes whatever is left, so the bundles add up to the rounded
                    // total unless the minimum below pushed the remainder negative.
                    fairyFlourAmount = totalFairyFlourAmount;
                } else {
                    float mul = context.game.Random.Range(.5f, .7f);
                    // A middle bundle takes 0.5 to 0.7 of the remainder. Example: 42 × 0.6 = 25.2,
                    // giving 25 and leaving 17 for the last of three bundles.
                    fairyFlourAmount = MathUtil.RoundToInt(totalFairyFlourAmount * mul);
                }
                
                // Each bundle holds at least 1 shard. With a small total this can drive the
                // remainder to zero or below, and the later bundles then get exactly 1.
                fairyFlourAmount = Mathf.Max(1, fairyFlourAmount);
                totalFairyFlourAmount -= fairyFlourAmount;

                if (i == 0) {
                    // Only the first bundle of a Rare or Epic egg is tied to the egg's rarity.
                    // Every other bundle rolls Epic, Rare or Common with weights 6, 18 and 76.
                    if (rarity == FairyUnitData.Rarity.Epic || rarity == FairyUnitData.Rarity.Rare) {
                        curRarity = rarity;
                    } else {
                        curRarity = RollRarity(context.game.Random, epicChance: 6, rareChance: 18, commonChance: 76);
                    }
                } else {
                    curRarity = RollRarity(context.game.Random, epicChance: 6, rareChance: 18, commonChance: 76);
                }
                
                // Fairies whose starsReq exceeds the player's GARDEN_STARS perk value are left
                // out. If a rolled rarity has no eligible fairy, the whole hatch fails with
                // NoEligibleFairy.
                List<FairyUnitData> eligibleFairyDatas = GetEligibleFairDatas(curRarity, gardenStars);
                if (eligibleFairyDatas.Count <= 0) {
                    SkyDebug.Log($"[SanctuaryEggAISubControllerExtension].GenerateEggLoot Cannot find eligible fairies: {curRarity} at Stars: {gardenStars}");
                    throw new UnityException("NoEligibleFairy");
                }

                FairyUnitData targetFairyUnitData = null;
                // Up to 10 picks try to find a fairy not already granted in an earlier bundle of
                // this hatch. If all 10 collide, the last pick is kept and that fairy appears
                // twice.
                for (int j = 0; j < 10; j++) {
                    targetFairyUnitData = eligibleFairyDatas[context.game.Random.Range(0, eligibleFairyDatas.Count)];

                    if (
                        chests.FindIndex(curLoot => {
                            return curLoot.specType == SpecType.CHEST_FAIRY && curLoot.dropType == targetFairyUnitData.templateId;
                        }) < 0
                    ) {
                        break;
                    }
                }
                
                chests.Add(LootData.Chest.ChestFairyShard(targetFairyUnitData.templateId, fairyFlourAmount));
            }

            // Roll for fairy flour or acorn
            if (context.game.Random.Range(0f, 1f) <= 0.5f) {
                // The flour amount is fixed per rarity: 100, 150 or 200.
                chests.Add(LootData.Chest.ChestIngredientFlour(ingredientAmount));
            } else {
                SkyNum acornConversionRate = context.game.CountPerkValue(SpecType.ACORN_CONVERSION_RATE);
                // Acorns are the ACORN_CONVERSION_RATE perk value times a random 0.66 to 1 times
                // the rarity fraction. Example: a rate of 1000 for a Common egg with a roll of 0.8
                // gives 1000 × 0.8 × 0.03 = 24.
                float multiplier = context.game.Random.Range(0.66f, 1f) * acornMultiplier;
                long acornAmount = (acornConversionRate * multiplier).RoundToLong();
                chests.Add(LootData.Chest.ChestAcorn(acornAmount));
            }

            return chests.ToArray();
        }

        /// <summary>
        /// Weighted roll over three rarities that need not add up to 100. A draw in [0, total) is
        /// reduced by each weight in turn, Epic first. Example with weights 6, 18 and 76: a draw of
        /// 4 gives Epic; a draw of 20 becomes 14 and then -4, giving Rare; a draw of 50 ends as
        /// Common.
        /// </summary>
        static FairyUnitData.Rarity RollRarity(RandomUtil.Generator random, float epicChance, float rareChance, float commonChance) {
            float totalChance = epicChance + rareChance + commonChance;
            float roll = random.Range(0f, totalChance);

            roll -= epicChance;
            // The weight > 0 test keeps a zero-weight rarity from winning on a draw that lands
            // exactly on its boundary.
            if (roll <= 0 && epicChance > 0) {
                return FairyUnitData.Rarity.Epic;
            }
            
            roll -= rareChance;
            if (roll <= 0 && rareChance > 0) {
                return FairyUnitData.Rarity.Rare;
            }

            return FairyUnitData.Rarity.Common;
        }


        /// <summary>
        /// Single-chest loot builder. A first roll picks the share of SANCTUARY_EGG_STARS to grant:
        /// Rare gives 70% or 100%, Epic gives 80% or 100%, and Common gives 33%, 50% or 100% at
        /// 50%, 33% and 17% odds. A second roll walks the rarity weights to choose the fairy's
        /// rarity.
        /// </summary>
        static LootData.Chest GenerateEggLoot(SanctuaryEggAISubController subController, GameLogicContext context, FairyUnitData.Rarity rarity) {
            Dictionary<FairyUnitData.Rarity, Fix64> weights = new Dictionary<FairyUnitData.Rarity, Fix64>();

            SkyNum stars = SkyNum.One;
            Fix64 roll = Fix64Util.Range(context.game.Random, Fix64.Zero, Fix64.One);
            if (rarity == FairyUnitData.Rarity.Rare) {
                weights.Add(FairyUnitData.Rarity.Rare, Fix64Util.Percent(100));
                if (roll <= Fix64Util.Percent(66)) stars = SkyNumUtil.Percent(70);
                else stars = SkyNumUtil.Percent(100);
            } else if (rarity == FairyUnitData.Rarity.Epic) {
                weights.Add(FairyUnitData.Rarity.Epic, Fix64Util.Percent(100));
                if (roll <= Fix64Util.Percent(50)) stars = SkyNumUtil.Percent(80);
                else stars = SkyNumUtil.Percent(100);
            } else{
                // A Common egg can yield any rarity, with weights of 6%, 18% and 76% that add up
                // to 100%. Rare and Epic eggs have a single 100% entry.
                weights.Add(FairyUnitData.Rarity.Epic, Fix64Util.Percent(06));
                weights.Add(FairyUnitData.Rarity.Rare, Fix64Util.Percent(18));
                weights.Add(FairyUnitData.Rarity.Common, Fix64Util.Percent(76));
                
                if (roll <= Fix64Util.Percent(50)) stars = SkyNumUtil.Percent(33);
                else if (roll <= Fix64Util.Percent(83)) stars = SkyNumUtil.Percent(50);
                else stars = SkyNumUtil.Percent(100);
            }
            
            roll = Fix64Util.Range(context.game.Random, Fix64.Zero, Fix64.One);
            FairyUnitData.Rarity targetRarity = FairyUnitData.Rarity.None;
            foreach (KeyValuePair<FairyUnitData.Rarity, Fix64> pair in weights) {
                roll -= pair.Value;
                if (roll <= Fix64.Zero) {
                    targetRarity = pair.Key;
                    break;
                }
            }

            // Shards are rounded up and held to at least 1. Example: 10 egg stars × 33% = 3.3,
            // which becomes 4.
            long shards = (context.game.CountPerkValue(SpecType.SANCTUARY_EGG_STARS) * stars).CeilToLong();
            if (shards <= 0) {
                shards = 1;
            }
            SkyNum curStars = context.game.CountPerkValue(SpecType.GARDEN_STARS);
            List<FairyUnitData> eligibleFairyDatas = GetEligibleFairDatas(targetRarity, curStars);
            if (eligibleFairyDatas.Count <= 0) {
                SkyDebug.Log($"[SanctuaryEggAISubControllerExtension].GenerateEggLoot Cannot find eligible fairies: {targetRarity} at Stars: {curStars}");
                throw new UnityException("NoEligibleFairy");
            }
            return LootData.Chest.ChestFairyShard(eligibleFairyDatas[context.game.Random.Range(0, eligibleFairyDatas.Count)].templateId, (int) shards);
        }

        /// <summary>
        /// Keeps the fairies of the given rarity whose starsReq does not exceed the current stars,
        /// keeping their order from FairyUnitData.GetByRarity.
        /// </summary>
        static List<FairyUnitData> GetEligibleFairDatas(FairyUnitData.Rarity rarity, SkyNum curStars) {
            List<FairyUnitData> byRarity = FairyUnitData.GetByRarity(rarity);
            List<FairyUnitData> eligibleFairyDatas = new List<FairyUnitData>();
            foreach (FairyUnitData fairyUnitData in byRarity) {
                if (fairyUnitData.starsReq <= curStars.ToDouble()) {
                    eligibleFairyDatas.Add(fairyUnitData);
                }
            }
            return eligibleFairyDatas;
        }

        /// <summary>
        /// Builds the items the player must hand in to hatch an egg. The time target is the
        /// baseline craft time for the player's star level times a rarity multiplier. Up to three
        /// distinct candy or chocolate items are picked, weighted toward ones not asked for
        /// recently, and quantities are shared out until they use up that time. Passing stars below
        /// zero, the default, uses the rounded GARDEN_STARS perk value. Example: a baseline of 600s
        /// for a Rare egg with a multiplier of 2.5 gives a 1500s target.
        /// </summary>
        public static LootData.Chest[] GenerateEggRequirements(CoreGame game, FairyUnitData.Rarity rarity, long stars = -1) {
            // First hatch will give fixed items
            if (game.playerStatsManager.GetStats(PlayStats.SanctuaryHatchedFairies) <= 0) {
                // Before the first hatch, every egg asks for one each of two fixed crafted items,
                // whatever its rarity, and the use history is left untouched.
                return new LootData.Chest[] {
                    LootData.Chest.ChestCraftItem("RingCandyItemData", 1),
                    LootData.Chest.ChestCraftItem("DarkChocItemData", 1),
                };
            }
            
            if (stars < 0) {
                SkyNum curStars = game.CountPerkValue(SpecType.GARDEN_STARS);
                stars = curStars.RoundToLong();
            }
            
            // Baseline crafting sec for current user
            int baselineCraftSec = GetBaselineCraftSec(stars);
            
            // Egg difficulty - How difficult / easy should the craft sec be relative to baseline
            int difficulty = GetEggDifficulty(game, rarity);
            
            // Get egg crafting sec multiplier
            float eggCraftSecMul = GetEggCraftSecMulByDifficulty(game, difficulty);
            
            // Egg crafting sec requirement
            float eggCraftSec = baselineCraftSec * eggCraftSecMul;

            // Get all candy and choc that's lower than player stars
            List<string> eligibleItemIds = GetAllEligibleItems(game, Mathf.CeilToInt(eggCraftSec), stars);
            // One flag per eligible item marks it as already picked, so the three picks are
            // distinct. With fewer than three eligible items, the extra rounds find nothing and
            // fewer items are picked.
            bool[] usedItemId = new bool[eligibleItemIds.Count];
            
            // Get hatchery use history for weighted random 
            DecorSlot cafeDecorSlot = game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId);
            // The use history maps item ids to the number of requirement draws since each item was
            // last asked for. It is shared by both hatcheries through the cafe entrance slot.
            Dictionary<string, int> lastUseCounts = GetHatcheryReqLastUseCounts(cafeDecorSlot);

            double totalWeight = 0;
            foreach (string eligibleItemId in eligibleItemIds) {
                double weight = GetItemWeightByLastUseCount(eligibleItemId, lastUseCounts);
                totalWeight += weight;
            }
            
            // Pick weighted random
            List<string> pickedItemIds = new List<string>();
            for (int i = 0; i < 3; i++) {
                // Each pick scales a 0 to 1 roll by the weight of the items not yet picked and
                // walks the list, subtracting weights until the roll reaches zero. The picked
                // item's weight is then removed from the total.
                double roll = game.Random.Range(0f, 1f) * totalWeight;
                for (int ii = 0; ii < eligibleItemIds.Count; ii++) {
                    string eligibleItemId = eligibleItemIds[ii];
                    if (usedItemId[ii]) {
                        continue;
                    }
                    double weight = GetItemWeightByLastUseCount(eligibleItemId, lastUseCounts);
                    
                    roll -= weight;
                    if (roll <= 0) {
                        pickedItemIds.Add(eligibleItemId);
                        totalWeight -= weight;
                        usedItemId[ii] = true;
                        break;
                    }
                }
            }

            // Perform quantity allocation
            int randomAlgo = game.Random.Range(0, 4);
            // A random algorithm value of 0 uses the greedy allocation, 1 uses the shuffled
            // one-at-a-time allocation, and any other value uses the even round-robin.
            Tuple<string, int>[] allocations = null;
            if (randomAlgo == 0) {
                allocations = Allocate_Greedy(game.Random, pickedItemIds, Mathf.CeilToInt(eggCraftSec));
            } else {
                allocations = Allocate_EvenOrRandom(game.Random, pickedItemIds, Mathf.CeilToInt(eggCraftSec), randomAlgo == 1);
            }

            List<LootData.Chest> chests = new List<LootData.Chest>();
            foreach (Tuple<string, int> allocation in allocations) {
                string itemId = allocation.Item1;
                int quantity = allocation.Item2;
                // Picked items that end up with no quantity are not required. They are also not
                // removed from the eligible list, so their history age still increases below.
                if (quantity <= 0) {
                    continue;
                }

                // Grow items become grow-item chests and everything else becomes a craft-item
                // chest. GetEggReq later rebuilds them the same way from the stored string.
                if (ItemData.GetItemById(itemId) is GrowItemData) {
                    chests.Add(LootData.Chest.ChestGrowItem(itemId, quantity));
                } else {
                    chests.Add(LootData.Chest.ChestCraftItem(itemId, quantity));
                }

                // Each required item is taken out of both the eligible list and the history. Its
                // age is dropped, so its next weight goes back to 1.
                eligibleItemIds.Remove(itemId);
                lastUseCounts.Remove(itemId);
            }
            
            // Every eligible item that was not required ages by one draw. Items that are not
            // eligible right now keep their stored age unchanged.
            foreach (string itemId in eligibleItemIds) {
                if (!lastUseCounts.ContainsKey(itemId)) {
                    lastUseCounts.Add(itemId, 0);
                }

                lastUseCounts[itemId]++;
            }
            
            SetHatcheryReqLastUseCounts(cafeDecorSlot, lastUseCounts);
            
            return chests.ToArray();
        }

        // Returns tuple of (item, amount)
        static Tuple<string, int>[] Allocate_Greedy(RandomUtil.Generator random, List<string> eligibleItemIds, int totalSec) {
            // Goes through the items in picked order. Each takes as many units as fit in the
            // remaining time, up to 3 for crafted items and 6 for grow items, and their time is
            // then subtracted. Example: with 1500s and items of 400s, 300s and 1000s, the first
            // gets 3 (300s left), the second gets 1 (0s left) and the third gets none.
            List<Tuple<string, int>> result = new List<Tuple<string, int>>();
            
            foreach (string eligibleItemId in eligibleItemIds) {
                BarnItemData barnItemData = ItemData.GetItemById(eligibleItemId) as BarnItemData;
                int craftSec = 0;
                int maxQuantityAllowed = 3;
                if (barnItemData is GrowItemData) {
                    craftSec = ((GrowItemData)barnItemData).growSec;
                    maxQuantityAllowed = 6;
                } else if (barnItemData is CraftItemData) {
                    craftSec = ((CraftItemData)barnItemData).craftSec;
                }

                int quantity = totalSec / craftSec;
                quantity = Mathf.Min(maxQuantityAllowed, quantity);
                if (quantity > 0) {
                    result.Add(Tuple.Create(eligibleItemId, quantity));
                }

                totalSec -= quantity * craftSec;
            }
            
            // When nothing fits, the first picked item is required once. The result order is then
            // shuffled.
            if (result.Count == 0) {
                result.Add(Tuple.Create(eligibleItemIds[0], 1));
            }
            result = result.ShuffleList(random);
            return result.ToArray();
        }

        /// <summary>
        /// Hands out one unit at a time, for up to 200 rounds, until a round adds nothing. In even
        /// mode each round gives one unit to every item that still fits and is under its cap (3
        /// crafted, 6 grow). In random mode the list is shuffled and only the first fitting item
        /// gets a unit. Example (even mode, 1500s, items of 400s and 300s): rounds 1 and 2 give
        /// each item a unit, leaving 100s, so the result is 2 and 2.
        /// </summary>
        static Tuple<string, int>[] Allocate_EvenOrRandom(RandomUtil.Generator random, List<string> eligibleItemIds, int totalSec, bool isRandom) {
            Dictionary<string, int> result = new Dictionary<string, int>();

            bool keepLoop = true;
            for (int i = 0; i < 200 && keepLoop; i++) {
                keepLoop = false;

                if (isRandom) {
                    eligibleItemIds = eligibleItemIds.ShuffleList(random);
                }
                
                for (int j = 0; j < eligibleItemIds.Count; j++) {
                    string eligibleItemId = eligibleItemIds[j];
                    BarnItemData barnItemData = ItemData.GetItemById(eligibleItemId) as BarnItemData;
                    int craftSec = 0;
                    int maxQuantityAllowed = 3;
                    if (barnItemData is GrowItemData) {
                        craftSec = ((GrowItemData)barnItemData).growSec;
                        maxQuantityAllowed = 6;
                    } else if (barnItemData is CraftItemData) {
                        craftSec = ((CraftItemData)barnItemData).craftSec;
                    }

                    if (totalSec >= craftSec) {
                        if (!result.ContainsKey(eligibleItemId)) {
                            result.Add(eligibleItemId, 0);
                        }

                        if (result[eligibleItemId] < maxQuantityAllowed) {
                            result[eligibleItemId]++;
                            totalSec -= craftSec;
                            keepLoop = true;

                            if (isRandom) {
                                break;
                            }
                        }
                    }
                }
            }
            
            List<Tuple<string, int>> tuples = new List<Tuple<string, int>>();
            foreach (KeyValuePair<string, int> pair in result) {
                tuples.Add(Tuple.Create(pair.Key, pair.Value));
            }

            // When no item fits the time at all, the first item in the list is required once.
            if (tuples.Count <= 0) {
                tuples.Add(Tuple.Create(eligibleItemIds[0], 1));
            }

            return tuples.ToArray();
        }
        
        /// <summary>
        /// Baseline craft time for a star level, taken from the crafted items, which it reads in
        /// ascending order of starsReq. It finds the first item above the stars, or the last item,
        /// and interpolates linearly between that item and the one before it. Example: items at 10
        /// stars and 300s and at 20 stars and 600s give 450s for 15 stars.
        /// </summary>
        static int GetBaselineCraftSec(long stars) {
            List<CraftItemData> craftItems = ItemData.GetCraftItems();
            
            int lowerBoundIndex = -1;
            for (int i = 0; i < craftItems.Count; i++) {
                if (craftItems[i].starsReq > stars || i == craftItems.Count - 1) {
                    lowerBoundIndex = i - 1;
                    break;
                }
            }

            // When even the final item needs fewer stars than the player has, that item's craft
            // time is used without extrapolating.
            if (craftItems[lowerBoundIndex + 1].starsReq < stars) {
                return craftItems[lowerBoundIndex + 1].craftSec;
            }
                
            MathUtil.GetLineDefinition(
                new Vector2(craftItems[lowerBoundIndex].starsReq, craftItems[lowerBoundIndex].craftSec),
                new Vector2(craftItems[lowerBoundIndex + 1].starsReq, craftItems[lowerBoundIndex + 1].craftSec),
                out float m,
                out float c
            );

            return Mathf.FloorToInt(m * stars + c);
        }

        /// <summary>
        /// Maps rarity to difficulty: Common is 0, Rare is 1, and any other value, including Epic,
        /// is 2.
        /// </summary>
        static int GetEggDifficulty(CoreGame game, FairyUnitData.Rarity rarity) {
            if (rarity == FairyUnitData.Rarity.Common) {
                return 0;
            } if (rarity == FairyUnitData.Rarity.Rare) {
                return 1;
            } else {
                return 2;
            }
        }

        /// <summary>
        /// Random time multiplier per difficulty. For difficulties 0 and 1 the roll bands are 15%,
        /// 35%, 35% and 15%, giving 0.75, 1, 1.25 and 1.5 for Common, or 2, 2.15, 2.3 and 2.5 for
        /// Rare. Difficulty 2 is always 3; any other value throws.
        /// </summary>
        static float GetEggCraftSecMulByDifficulty(CoreGame game, int difficulty) {
            float roll = game.Random.Range(0f, 1f);

            switch (difficulty) {
                case 0: // Normal difficulty -> Common
                    if (roll <= .15f) {
                        return .75f;
                    }

                    if (roll <= .5f) {
                        return 1;
                    }

                    if (roll <= .85f) {
                        return 1.25f;
                    }

                    return 1.5f;
                case 1: // Medium difficulty -> Rare
                    if (roll <= .15f) {
                        return 2;
                    }

                    if (roll <= .5f) {
                        return 2.15f;
                    }

                    if (roll <= .85f) {
                        return 2.3f;
                    }

                    return 2.5f;
                case 2: // Max difficulty -> Epic
                    return 3f;
            }

            throw new UnityException("Unsupported difficulty");
        }

        /// <summary>
        /// Candy items come in only when the first sanctuary maker is ready, and chocolate items
        /// only when the second is. Both are limited to items whose starsReq is at most the given
        /// stars. When neither maker is ready the list is empty and no item can be picked.
        /// </summary>
        static List<string> GetAllEligibleItems(CoreGame game, long totalSec, long stars) {
            List<string> results = new List<string>();

            CoreGameSettings gameSettings = CoreGameSettings.GetSettings();
            
            if (IsMakerReady(game, gameSettings.sanctuaryMaker1DecorSlotId)) {
                List<CandyItemData> candyItems = ItemData.GetCandyItems();
                
                foreach (CandyItemData candyItemData in candyItems) {
                    if (candyItemData.starsReq <= stars) {
                        results.Add(candyItemData.templateId);
                    }
                }
            }
            
            if (IsMakerReady(game, gameSettings.sanctuaryMaker2DecorSlotId)) {
                List<ChocItemData> chocItems = ItemData.GetChocItems();
                foreach (ChocItemData chocItemData in chocItems) {
                    if (chocItemData.starsReq <= stars) {
                        results.Add(chocItemData.templateId);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Weight is 1.5 raised to the item's age in draws, and items with no history have weight
        /// 1. Example: an item skipped for 3 draws weighs 3.375, compared with 1 for an item just
        /// used.
        /// </summary>
        static double GetItemWeightByLastUseCount(string itemId, Dictionary<string, int> lastUseCounts) {
            int ageInUse = 0;
            if (lastUseCounts.ContainsKey(itemId)) {
                // last use count starts from 1
                // 1 -> last use 1 draw ago
                ageInUse = lastUseCounts[itemId];
            }

            ageInUse = Mathf.Max(0, ageInUse);
            return Math.Pow(1.5, ageInUse);
        }

        /// <summary>
        /// A maker counts as ready when its player decor is already unlocked, or when any player
        /// decor listed for that slot template could be unlocked now. Its items can therefore be
        /// required before it is built.
        /// </summary>
        static bool IsMakerReady(CoreGame game, string decorSlotId) {
            CoreGameSettings.GetSettings();
            if (game.GetDecorSlot(decorSlotId).IsHasPlayerDecorUnlocked()) {
                return true;
            }

            foreach (string decorSlotTemplateId in DecorSlotData.GetDecorSlotByTemplateId(decorSlotId).decorTemplateIds) {
                if (DecorData.GetDecorById(decorSlotTemplateId).isForPlayer && game.IsCanUnlockDecor(decorSlotTemplateId)) {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Parses the history stored as "itemId,count" pairs joined by ';'. Malformed pairs and ids
        /// that are not barn items are skipped, and an empty value gives an empty map. A repeated
        /// id would make Dictionary.Add throw; the matching setter writes from a dictionary, so it
        /// writes each id once.
        /// </summary>
        static Dictionary<string, int> GetHatcheryReqLastUseCounts(DecorSlot decorSlot) {
            string[] countsList = decorSlot.GetDataStoreValue<string>("KEY_HATCHERY_REQ_LAST_USE", "").Split(';');
            Dictionary<string, int> counts = new Dictionary<string, int>();
            
            foreach (string countString in countsList) {
                string[] parts = countString.Split(',');
                if (parts.Length != 2) {
                    continue;
                }
                
                string itemId = parts[0].Trim();
                if (!(ItemData.GetItemById(itemId) is BarnItemData)) {
                    continue;
                }
                
                int count = Convert.ToInt32(parts[1]);
                counts.Add(itemId, count);
            }

            return counts;
        }

        /// <summary>
        /// Writes the history in the format that GetHatcheryReqLastUseCounts reads. An empty map
        /// stores an empty string.
        /// </summary>
        static void SetHatcheryReqLastUseCounts(DecorSlot decorSlot, Dictionary<string, int> useCount) {
            string lootString = "";
            bool isFirst = true;
            foreach (KeyValuePair<string, int> pair in useCount) {
                if (!isFirst) {
                    lootString += ";";
                } else {
                    isFirst = false;
                }

                lootString += $"{pair.Key},{pair.Value}";
            }
            
            decorSlot.SetDataStoreValue("KEY_HATCHERY_REQ_LAST_USE", lootString);
        }
        
        /// <summary>
        /// Both values live on the cafe entrance slot. A missing sequence reads as null and a
        /// missing index as int.MaxValue, and either one makes PopNextEggRarity build a new
        /// sequence.
        /// </summary>
        static void GetHatcheryEggRarityState(DecorSlot decorSlot, out string rarityString, out int useIndex) {
            rarityString = decorSlot.GetDataStoreValue<string>("KEY_HATCHERY_EGG_RARITY", null);
            useIndex = decorSlot.GetDataStoreValue<int>("KEY_HATCHERY_EGG_RARITY_USE_INDEX", int.MaxValue);
        }
        
        static void SetHatcherEggRarityState(DecorSlot decorSlot, string rarityString, int useIndex) {
            decorSlot.SetDataStoreValue("KEY_HATCHERY_EGG_RARITY", rarityString);
            decorSlot.SetDataStoreValue("KEY_HATCHERY_EGG_RARITY_USE_INDEX", useIndex);
        }
        
        /// <summary>
        /// Null means the hatchery is empty. The spawner and the state pass both rely on that.
        /// </summary>
        static string GetHatcheryEggId(DecorSlot decorSlot) {
            return decorSlot.GetDataStoreValue<string>("KEY_HATCHERY_EGG_ID", null);
        }
        
        static void SetHatcheryEggId(DecorSlot decorSlot, string eggId) {
            decorSlot.SetDataStoreValue("KEY_HATCHERY_EGG_ID", eggId);
        }

        static string GetPrevHatcheryEggId(DecorSlot decorSlot) {
            return decorSlot.GetDataStoreValue<string>("KEY_HATCHERY_PREV_EGG_ID", null);
        }

        static void SetPrevHatcheryEggId(DecorSlot decorSlot, string eggId) {
            decorSlot.SetDataStoreValue("KEY_HATCHERY_PREV_EGG_ID", eggId);
        }
        
        
        /// <summary>
        /// Requirements are stored as one flat "itemId,count,itemId,count" string. Ids that are
        /// neither grow nor craft items are dropped, and an empty or missing value returns null,
        /// which IsReadyToHatch reports as InvalidEgg.
        /// </summary>
        static LootData.Chest[] GetEggReq(DecorSlot decorSlot) {
            string reqString = decorSlot.GetDataStoreValue<string>("KEY_HATCHER_EGG_REQ", null);
            if (string.IsNullOrEmpty(reqString)) {
                return null;
            }
            
            string[] splitString = reqString.Split(',');
            List<LootData.Chest> reqs = new List<LootData.Chest>();
            for (int i = 0; i < splitString.Length; i += 2) {
                string itemId = splitString[i];
                int itemCount = Convert.ToInt32(splitString[i + 1]);
                
                ItemData itemData = ItemData.GetItemById(itemId);
                if (itemData is GrowItemData) {
                    reqs.Add(LootData.Chest.ChestGrowItem(itemData.templateId, itemCount));
                } else if (itemData is CraftItemData) {
                    reqs.Add(LootData.Chest.ChestCraftItem(itemData.templateId, itemCount));
                }
            }

            return reqs.ToArray();
        }

        /// <summary>
        /// A null or empty list clears the stored requirements. Only grow-item and craft-item
        /// chests can be stored; any other chest type throws InvalidSpecType. Counts are rounded to
        /// integers when written.
        /// </summary>
        static void SetEggReq(DecorSlot decorSlot, LootData.Chest[] req) {
            if (req == null || req.Length == 0) {
                decorSlot.SetDataStoreValue("KEY_HATCHER_EGG_REQ", null);
                return;
            }

            string reqString = "";
            for (int i = 0; i < req.LongLength; i++) {
                LootData.Chest chest = req[i];
                if (chest.specType != SpecType.GROW_ITEM && chest.specType != SpecType.CRAFT_ITEM) {
                    SkyDebug.Log($"[SanctuaryEggAISubControllerExtension].SetEggReq only works on GROW_ITEM, CRAFT_ITEM: {chest.specType}");
                    throw new UnityException("InvalidSpecType");
                }

                if (i > 0) {
                    reqString += ",";
                }

                reqString += $"{chest.dropType},{chest.dropCount.RoundToInt()}";
            }
            decorSlot.SetDataStoreValue("KEY_HATCHER_EGG_REQ", reqString);
        }
        
        /// <summary>
        /// Reads the daily count without writing. Once 24 hours have passed since the stored reset
        /// time, it reports 0. A missing reset time reads as 0, the Unix epoch, so it counts as
        /// expired.
        /// </summary>
        static int GetEggsHatchedToday(DecorSlot decorSlot) {
            int numEggsHatchedToday = decorSlot.GetDataStoreValue<int>(KEY_NUM_EGGS_HATCHED_TODAY, 0);
            DateTimeOffset resetAt = DateTimeOffset.FromUnixTimeSeconds(decorSlot.GetDataStoreValue<long>(KEY_NUM_EGGS_HATCHED_TODAY_RESET_AT, 0));

            if ((ServerTimeSubManager.serverTimeUtc - resetAt).TotalSeconds >= 24 * 3600) {
                return 0;
            }

            return numEggsHatchedToday;
        }

        /// <summary>
        /// When the 24-hour window has expired, the reset time moves to
        /// ServerTimeSubManager.startOfDayInLA and the count restarts at 1. Otherwise the count
        /// goes up by one. Example: 30 hours after the last reset, the next hatch starts a new
        /// window.
        /// </summary>
        static void IncEggsHatchedToday(DecorSlot decorSlot) {
            int numEggsHatchedToday = decorSlot.GetDataStoreValue<int>(KEY_NUM_EGGS_HATCHED_TODAY, 0);
            DateTimeOffset resetAt = DateTimeOffset.FromUnixTimeSeconds(decorSlot.GetDataStoreValue<long>(KEY_NUM_EGGS_HATCHED_TODAY_RESET_AT, 0));

            if ((ServerTimeSubManager.serverTimeUtc - resetAt).TotalSeconds >= 24 * 3600) {
                decorSlot.SetDataStoreValue(KEY_NUM_EGGS_HATCHED_TODAY_RESET_AT, ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds());
                decorSlot.SetDataStoreValue(KEY_NUM_EGGS_HATCHED_TODAY, 1);
            } else {
                decorSlot.SetDataStoreValue(KEY_NUM_EGGS_HATCHED_TODAY, numEggsHatchedToday + 1);
            }
        }
        
        /// <summary>
        /// Loads the hatch overlay prefab from its asset bundle, then creates the overlay or
        /// reopens an existing one. It is initialized with the game, the view and the clicked
        /// hatchery's slot id.
        /// </summary>
        static void OpenHatchEggOverlay(GameLogicContext context, SanctuaryEggAISubController controller, string decorSlotId) {
            SkyAssetPrefab prefab = new SkyAssetPrefab(AssetLoadType.BundleOnly, "sanctuary/ui/hatchery/prefabs", "SanctuaryHatchEggOverlay");
            UIOverlayController.instance.CreateOrOpenOverlay<SanctuaryHatchEggOverlay>(prefab).Initialize(context.game, context.view, decorSlotId);
        }
    }
}
