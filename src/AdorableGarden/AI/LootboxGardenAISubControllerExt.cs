/*
 * Opens lootboxes and turns each roll into outfit shards or gear. ConsumeCostToOpenLootbox checks
 * the player's key resources, then calls OpenLootboxOnly once per box before deducting the keys.
 * OpenLootboxOnly builds the roll list, including a periodic guaranteed roll, and sends each roll
 * to GenerateOutfitShards or GenerateEquipmentByLootDef. Gear templates are split per rarity into
 * tagged and untagged lists, cached in static dictionaries shared by every caller. Shard amounts
 * for non-featured outfit rolls come from a shuffled letter string stored on the game's lootbox
 * manager, which GetNextOutfitRollCount rebuilds when it runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI {
    public static class LootboxGardenAISubControllerExt {
        /// <summary>
        /// Lazily filled per-rarity caches, written together by GetGearTemplatesByRarity: this one
        /// holds templates tagged CommonLootboxDrop, the next holds the rest. Being static, they
        /// outlive any one game and are not refreshed if templates change.
        /// </summary>
        private static Dictionary<GearRarity, List<GearTemplate>> neutralGearsByRarity = new Dictionary<GearRarity, List<GearTemplate>>();
        private static Dictionary<GearRarity, List<GearTemplate>> otherGearsByRarity = new Dictionary<GearRarity, List<GearTemplate>>();
        /// <summary>
        /// Base and cap for shard counts in GetShardCountByChar; MAX_SHARDS is also the
        /// minShardPerRoll value that GetShardCountTimes maps to 'x'.
        /// </summary>
        private const int MIN_SHARDS = 5;
        private const int MAX_SHARDS = 20;

        /// <summary>
        /// Opens one lootbox per unit of each key's dropCount and returns every reward created, in
        /// key order. Counts and balances for the whole list are checked before anything is opened
        /// or deducted, so a bad or unaffordable key set throws with no boxes opened. A null list
        /// returns an empty list and raises no event; the context must be a GardenLogicContext.
        /// </summary>
        public static List<LootChest> ConsumeCostToOpenLootbox(LootboxGardenAISubController controller, LogicContext context, List<LootChest> keys) {
            if(keys == null) {
                return new List<LootChest>();
            }
            var lootChests = new List<LootChest>();
            GardenLogicContext gContext = context as GardenLogicContext;
            GardenGame game = gContext.Game;
            
            //Consolidating the keys
            Dictionary<SpecType, IdleNum> consolidatedKeys = new Dictionary<SpecType, IdleNum>();
            // Duplicate spec types are summed, so two keys of 2 for the same type need 4 of that
            // resource; a zero or negative count throws.
            foreach(LootChest key in keys) {
                if(!consolidatedKeys.ContainsKey(key.specType)) {
                    consolidatedKeys.Add(key.specType, IdleNum.zero);
                }
                if(key.dropCount <= IdleNum.zero) {
                    throw new UnityException(String.Format("[LootboxGardenAISubControllerExt].ConsumeCostToOpenLootbox Expected: {0} to be > 0: {1}", key.specType, key.dropCount));
                }
                consolidatedKeys[key.specType] += key.dropCount;
            }
            // Balances are compared against the summed totals before the opening loop, so an
            // unaffordable key set fails before any box is opened or any key is spent.
            foreach(KeyValuePair<SpecType, IdleNum> keyPair in consolidatedKeys) {
                var keyCount = game.GetResourceCount(keyPair.Key);
                if (keyCount < keyPair.Value) {
                    throw new UnityException(String.Format("[LootboxGardenAISubControllerExt].ConsumeCostToOpenLootbox insufficent keys {0} has {1} need {2}", keyPair.Key, keyCount, keyPair.Value));
                }
            }
            
            //begining the opening itself
            foreach(LootChest key in keys) {
                var keyType = key.specType;
                String lootboxId = keyType.KeyToLootboxTemplateId();
                if(String.IsNullOrEmpty(lootboxId)) {
                    throw new UnityException("[LootboxGardenAISubControllerExt].ConsumeCostToOpenLootbox Invalid Spec: " + keyType);
                }
                // Cast through double to long, dropping any fractional part; a count of 3 opens
                // three boxes.
                long totalToOpen = (long) (double) key.dropCount;
                for(long i = 0; i < totalToOpen; i++) {
                    var kits = OpenLootboxOnly(controller, gContext, lootboxId);
                    lootChests.AddRange(kits);
                }
                // Keys are deducted per entry only after its boxes are opened; if a later entry
                // throws, earlier entries stay deducted and their loot stays granted.
                game.ModifyResourceCount(keyType, IdleNum.zero - key.dropCount, AnalyticsSource.LOOTBOX);
            }
            // One summary event for the whole call, carrying the original keys and all rewards;
            // each single box also raises its own event in OpenLootboxOnly.
            game.ModelEventLootBoxOpened?.Invoke(EventDataPool.instance.GetModelEventLootBoxOpenedData(keys, lootChests));
            return lootChests;
        }

		/// <summary>
		/// Opens one box of the given template without touching keys: it rolls, grants shards,
		/// creates gear, bumps the open counter and stats, and returns one LootChest per roll
		/// describing what was given. A missing template throws.
		/// </summary>
		public static LootChest[] OpenLootboxOnly(LootboxGardenAISubController controller, LogicContext context, string lootboxTemplateId) { 
            LootboxTemplate config = LootboxTemplate.GetLootboxTemplateById(lootboxTemplateId);
            if(config == null) {
                SkyDebug.Log("[LootboxGardenAISubController].OpenLootbox failed to find: " + lootboxTemplateId);
                throw new UnityException("[LootboxTemplate].OpenLootbox Failed to find lootboxTemplate. See Logs");
            }
            Miraren.Analytics.OutfitBoxAnalytics.LogGet(lootboxTemplateId, "");

            var rolls = new List<LootChest>();
            var gContext = (GardenLogicContext) context;
            var numBoxesOpened = gContext.Game.lootboxManager.GetNumBoxesOpened(lootboxTemplateId);
            // The count is read before this opening is recorded, so +1 is this box's ordinal: with
            // timesTillGuarantee 10 and 9 already opened, this tenth box gets the guaranteed roll.
            // Zero or less disables it.
            if(config.timesTillGuarantee > 0 && (numBoxesOpened + 1) % config.timesTillGuarantee == 0) {
                rolls.Add(config.guaranteedRoll);
            }
            // Random rolls fill up to numLootRolls and are inserted at the front, so a guaranteed
            // roll is processed last; if numLootRolls is one or less, the guaranteed roll stands
            // alone.
            while(rolls.Count < config.numLootRolls) {
                var newRoll = config.RollLootDef(gContext.Game.rng);
                rolls.Insert(0, newRoll);
            }
            var createdRewards = new List<LootChest>();
            // True only when the player owns no outfits yet; it is read once, before the loop.
            var hasSetNewHeroOutfit = gContext.Game.outfitManager.outfits.Count <= 0;
            foreach(var roll in rolls) {
                //outfit shard
                if (SpecType.OutfitBoxOpen == roll.specType || SpecType.OutfitBoxFeatured == roll.specType) {
                    // Featured rolls take their shard count from the roll; -1 tells
                    // GenerateOutfitShards to draw the count from the roll sequence.
                    int dropCount = roll.specType == SpecType.OutfitBoxFeatured ? roll.dropCount.RoundToInt() : -1;
                    var lootDef = GenerateOutfitShards(gContext, roll, lootboxTemplateId, dropCount);
                    // For a player with no outfits, the first outfit roll is replaced by 10 shards
                    // of a fixed outfit; the normal roll above has already run and used the random
                    // generator, and its result is discarded.
                    if(hasSetNewHeroOutfit) {
                        lootDef = LootChest.ChestOutfitShard("HdBabyRibbonOutfitTemplate", 10);
                        hasSetNewHeroOutfit = false;
                    }
                    createdRewards.Add(lootDef);
                    SkyDebug.Log("[LootboxGardenAISubControllerExt].OpenLootBoxOnly Has Loot: " + lootDef.dropType + " " + lootDef.dropLvl);
                    // Shards are granted here, while gear is already added to the gear manager
                    // inside GenerateEquipmentByLootDef, so it is not granted again.
                    gContext.Game.GrantLoot(lootDef, AnalyticsSource.LOOTBOX);
                } else { //Else for any other type of drop (Gear)
                    var newGear = GenerateEquipmentByLootDef(gContext, roll);
                    // The returned chest records the created item's gid and template, keeping
                    // blueprints distinct from regular gear.
                    if(newGear is Blueprint) {
                        createdRewards.Add(LootChest.ChestGearBlueprintInstance(newGear.gid, newGear.templateId));
                    } else {
                        createdRewards.Add(LootChest.ChestGearInstance(newGear.gid, newGear.templateId));
                    }
                }

            }
            // Incremented only after the rolls, which keeps the guarantee check above on the
            // pre-open count.
            gContext.Game.lootboxManager.IncNumBoxesOpened(lootboxTemplateId);
            gContext.Game.ModifyPlayerStatInt(PlayerStat.NUM_LOOTBOX_OPEN, 1);
            gContext.Game.ModelEventLootBoxOpenedOnly?.Invoke(EventDataPool.instance.GetModelEventLootBoxOpenedOnlyData(lootboxTemplateId));

            return createdRewards.ToArray();
		}

        /// <summary>
        /// Splits a rarity's templates by the CommonLootboxDrop tag on first request and serves
        /// later calls from the static caches; the lists handed out are the cached instances
        /// themselves, so callers must not modify them.
        /// </summary>
        private static void GetGearTemplatesByRarity(GearRarity rarity, out List<GearTemplate> neutralGearTemplates, out List<GearTemplate> otherGearTemplates) {
            if(!otherGearsByRarity.ContainsKey(rarity)) {
                List<GearTemplate> otherTemplates = new List<GearTemplate>();
                List<GearTemplate> neutralTemplates = new List<GearTemplate>();
                foreach(GearTemplate gt in GearTemplate.GetGearTemplatesByRarity(rarity)) {
                    if((gt.tags & GearTags.CommonLootboxDrop) > 0) {
                        neutralTemplates.Add(gt);
                    } else {
                        otherTemplates.Add(gt);
                    }
                }
                otherGearsByRarity.Add(rarity, otherTemplates);
                neutralGearsByRarity.Add(rarity, neutralTemplates);
            }
            neutralGearTemplates = neutralGearsByRarity[rarity];
            otherGearTemplates = otherGearsByRarity[rarity];
        }

        /// <summary>
        /// Picks a gear template of the roll's rarity and creates it in the gear manager, as a
        /// blueprint for GearBoxBlueprint rolls and as regular gear otherwise.
        /// </summary>
        private static Equipment GenerateEquipmentByLootDef(GardenLogicContext gContext, LootChest lootDef) {
            var requestedRarity = GearUtil.SpecTypeToGearRarity(lootDef.specType);
            GetGearTemplatesByRarity(requestedRarity, out List<GearTemplate> neutralGearTemplates, out List<GearTemplate> otherGearTemplates);
            // A tagged template list is chosen when the roll is at or below this chance: 30%
            // normally, 12.5% for Mythic, and -1 when no tagged template exists, so a roll from 0
            // to 1 never selects the empty list.
            float neutralSlotChance = 0.3f;
            if(neutralGearTemplates.Count <= 0) {
                neutralSlotChance = -1;
            }
            // if Rarity Mythical, Lower Chance to Roll Neutral Gear Type;
            if(requestedRarity == GearRarity.Mythic && neutralGearTemplates.Count > 0) {
                neutralSlotChance = 0.125f;
            }
            float roll = gContext.Game.rng.Range(0f, 1f);
            List<GearTemplate> chosenTemplates = null;
            if(roll <= neutralSlotChance) {
                chosenTemplates = neutralGearTemplates;
            } else {
                chosenTemplates = otherGearTemplates;
            }
            var finalGearTemplate = chosenTemplates[gContext.Game.rng.Range(0, chosenTemplates.Count)];
            Equipment newGear = null;
            if(lootDef.specType == SpecType.GearBoxBlueprint) {
                newGear = gContext.Game.gearManager.CreateAndAddNewBlueprint(finalGearTemplate.templateId);
            } else {
                newGear = gContext.Game.gearManager.CreateAndAddNewGear(finalGearTemplate.templateId);
            }
            return newGear;
        }

        /// <summary>
        /// Lists every outfit a box could give, each with its chance as percent times 1000, for
        /// boxes whose entries are all OutfitBoxOpen; any other entry throws. Entries are visited
        /// last to first, so pairs come out in reverse entry order.
        /// </summary>
        public static StringIntPair[] GetPossibleDrops(BaseGame game, string lootboxTemplateId) {
            LootboxTemplate config = LootboxTemplate.GetLootboxTemplateById(lootboxTemplateId);
            if(config == null) {
                throw new UnityException("[LootboxGardenSubControllerExt].GetPossibleDrops failed to find: " + lootboxTemplateId);
            }
            int mainChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAPTER);
            GearSlot[] slots = new GearSlot[] { GearSlot.TOP, GearSlot.BOTTOM, GearSlot.HAT };
            var possibleDrops = new List<StringIntPair>();
            var possibleShards = new List<OutfitTemplate>();
            // Determine total number of drops in rates for percent calculation.
            float totalDrops = 0;
            foreach(LootChest lt in config.lootDef) {
                totalDrops += (float) (double) lt.dropCount;
            }
            for(int i = config.lootDef.Length - 1;i >= 0; i--) {
                possibleShards.Clear();
                LootChest lootDef = config.lootDef[i];
                if(lootDef.specType != SpecType.OutfitBoxOpen) {
                    throw new UnityException("[LootboxGardenSubControllerExt].GetPossibleDrops Only OutfitShardByRarity specType is supported");
                }
                var rarity = EnumUtil.ParseEnum<GearRarity>(lootDef.dropType);
                if(rarity == GearRarity.FEATURED) {
                    foreach(string id in config.featuredIds) {
                        OutfitTemplate outfit = OutfitTemplate.GetById(id);
                        possibleShards.Add(outfit);
                    }
                } else {
                    foreach(GearSlot slot in slots) {
                        var rawTemplates = OutfitTemplate.GetOutfitTemplatesBySlotRarity(slot, rarity);
                        // Only outfits unlocked at or before the player's current main chapter
                        // count; a negative unlockMainChap excludes the outfit entirely.
                        OutfitTemplate[] temps = rawTemplates.Where(o => {
                            return o.unlockMainChap >= 0 && (mainChap >= o.unlockMainChap);
                        }).ToArray();
                        possibleShards.AddRange(temps);
                    }
                }
                {
                    // An entry's weight is split evenly over its outfits: with weights 70 and 30
                    // and 4 outfits in the 30 entry, each gets 30/100/4*100*1000 = 7500, meaning
                    // 7.5%. An entry with no outfits adds nothing.
                    float percent = ((float) (double)lootDef.dropCount / totalDrops / possibleShards.Count) * 100 * 1000;
                    foreach(OutfitTemplate ot in possibleShards) {
                        possibleDrops.Add(StringIntPair.Create(ot.templateId, percent.RoundToInt()));
                    }
                }
            }
            return possibleDrops.ToArray();
        }

        /// <summary>
        /// Rolls one outfit for a shard reward: featured rolls pick uniformly from the box's
        /// featuredIds, other rolls pick a slot and then an unlocked outfit of the requested
        /// rarity. A non-positive dropCount draws the amount from the roll sequence, and the result
        /// is raised to the box's minShardPerRoll.
        /// </summary>
        private static LootChest GenerateOutfitShards(GardenLogicContext gContext, LootChest lootType, string lootboxId, int dropCount = -1) {
            var requestedRarity = lootType.dropType.ParseEnum<GearRarity>();
            var mainChap = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAPTER);
            OutfitTemplate rolledOutfit = null;
            var lootTemplate = LootboxTemplate.GetLootboxTemplateById(lootboxId);
            // Keeps redrawing a slot until the drawn slot has at least one unlocked outfit of the
            // rarity; the featured branch always leaves after one pass.
            while(rolledOutfit == null) {
                if(lootType.dropType == GearRarity.FEATURED.ToString()) {
                    if(lootTemplate.featuredIds == null || lootTemplate.featuredIds.Length == 0) {
                        throw new UnityException("[LootboxGardenAISubControllerExt].GenerateOutfitShards Featured but not featured items");
                    }
                    rolledOutfit = OutfitTemplate.GetById(lootTemplate.featuredIds[gContext.Game.rng.Range(0, lootTemplate.featuredIds.Length)]);
                    break;
                }
                float slotRoll = gContext.Game.rng.Range(0f, 1f);
                GearSlot slotToRoll = GearSlot.TOP;
                // Each slot gets about a third of the range: up to 0.3333 is BOTTOM, up to 0.6666
                // is TOP, and the rest is HAT.
                if(slotRoll <= 0.3333f) {
                    slotToRoll = GearSlot.BOTTOM;
                } else if(slotRoll <= 0.6666f) {
                    slotToRoll = GearSlot.TOP;
                } else {
                    slotToRoll = GearSlot.HAT;
                }
                List<OutfitTemplate> matchingOutfitTemplates = OutfitTemplate.GetOutfitTemplatesBySlotRarity(slotToRoll, requestedRarity);
                if (matchingOutfitTemplates != null && matchingOutfitTemplates.Count > 0) {
                    OutfitTemplate[] temps = matchingOutfitTemplates.Where(o => {
                        return (o.unlockMainChap >= 0) && (mainChap >= o.unlockMainChap);
                    }).ToArray();
                    if(temps.Length != 0) {
                        rolledOutfit = temps[gContext.Game.rng.Range(0, temps.Length)];
                    }
                }
            }
            int numShards = dropCount;
            if(numShards <= 0) {
                numShards = GetNextOutfitRollCount(gContext);
            }
            // A sequence value of 6 in a box with minShardPerRoll 15 yields 15 shards.
            numShards = Mathf.Max(lootTemplate.minShardPerRoll, numShards);
            return LootChest.ChestOutfitShard(rolledOutfit.templateId, numShards);
        }
        
        /// <summary>
        /// Maps a roll-sequence letter to shards: s 6, m 8, b 10, t 5, l 15, x 20; any other letter
        /// gives 10.
        /// </summary>
        public static int GetShardCountByChar(char c) {
            switch(c) {
                case 's': return MIN_SHARDS + 1; 
                case 'm': return MIN_SHARDS + 3; 
                case 'b': return MIN_SHARDS + 5; 
                case 't': return 5; 
                case 'l': return 15; 
                case 'x': return MAX_SHARDS; 
            }
            return 10;
        }

        /// <summary>
        /// Letter weights for shard amounts. A box whose minShardPerRoll is 15 or MAX_SHARDS
        /// reports only 'l' or 'x'; a null id or any other box gets t 2, s 6, m 7, b 6, l 1, x 3,
        /// 25 in all.
        /// </summary>
        public static StringIntPair[] GetShardCountTimes(string lootboxId) {
            var config = LootboxTemplate.GetLootboxTemplateById(lootboxId);
            if(config != null && config.minShardPerRoll == 15) {
                return new[] { StringIntPair.Create("l", 1) };
            } else if (config != null && config.minShardPerRoll == MAX_SHARDS) {
                return new[] { StringIntPair.Create("x", 1) };
            }
            return new List<StringIntPair>() {
                StringIntPair.Create("t", MAX_SHARDS - 18),
                StringIntPair.Create("s", 6),
                StringIntPair.Create("m", 7),
                StringIntPair.Create("b", 6),

                StringIntPair.Create("l", 1),
                StringIntPair.Create("x", 3),
            }.ToArray();
        }
        /// <summary>
        /// Returns the shard amount for the next non-featured outfit roll by reading the letter at
        /// the stored index and advancing it, so the sequence carries on across boxes. When the
        /// string is empty or used up, a new 25-letter string is built from the default weights.
        /// </summary>
        private static int GetNextOutfitRollCount(GardenLogicContext gContext) {
            // Reduce Gacha Fail Rate, but not guarantee fail
            if (string.IsNullOrEmpty(gContext.Game.lootboxManager.lootRollTypes) || gContext.Game.lootboxManager.lootRollIndex >= gContext.Game.lootboxManager.lootRollTypes.Length) {
                var rollList = GetShardCountTimes(null);
                List<char> lootboxRolls = new List<char>();
                List<char> shardRolls = new List<char>();
                // Each pair's key appears as many times as its count, so the table follows the
                // weights.
                foreach(StringIntPair count in rollList) {
                    // s, m and b fill the pool of ordinary amounts; t, l and x go to the other
                    // pool, one of which anchors each group below.
                    if(count.key == "s" || count.key == "m" || count.key == "b") {
                        lootboxRolls.AddRange(Enumerable.Repeat(count.key[0], count.value));
                        continue;
                    }
                    shardRolls.AddRange(Enumerable.Repeat(count.key[0], count.value));
                }
                // Shuffle the Lists
                lootboxRolls = lootboxRolls.ShuffleList(gContext.Game.rng);
                shardRolls = shardRolls.ShuffleList(gContext.Game.rng);

                // Store ratio of Shard to Lootbox
                int shardPerLootbox = lootboxRolls.Count/shardRolls.Count;

                // Start building roll table
                List<char> rollTable = new List<char>();
                for(int i = 0; i < shardRolls.Count; ++i) {
                    List<char> roll = new List<char>();
                    roll.Add(shardRolls[i]);
                    // Each group takes one letter from the t/l/x pool plus three ordinary letters,
                    // and the last group takes all 19 - 15 = 4 leftovers, so every group of four
                    // or five holds exactly one t, l or x.
                    if(i == shardRolls.Count - 1) {
                        roll.AddRange(lootboxRolls);
                    }
                    else {
                        for(int j = 0; j < shardPerLootbox; ++j) {
                            roll.Add(lootboxRolls[j]);
                        }
                        lootboxRolls.RemoveRange(0, shardPerLootbox);
                    }

                    // Re-shuffle the separate lootbox into its group.
                    roll = roll.ShuffleList(gContext.Game.rng);
                    rollTable.AddRange(roll);
                }

                // Copy List to String
                string rollString = "";
                foreach(char c in rollTable) {
                    rollString += c.ToString();
                }
                // Stored with index 0, so the first letter of the new string is the one returned
                // below.
                gContext.Game.lootboxManager.lootRollTypes = rollString;
                gContext.Game.lootboxManager.lootRollIndex = 0;
            }

            //Get the next roll type
            char roll2 = gContext.Game.lootboxManager.lootRollTypes[gContext.Game.lootboxManager.lootRollIndex];
            gContext.Game.lootboxManager.lootRollIndex++;
            return GetShardCountByChar(roll2);
        }
    }
}
