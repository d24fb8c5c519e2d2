/*
 * Drives the garden's floor progression: it picks and caches the next automatic upgrade, applies
 * level, perk and floor-unlock purchases against magic coins, and generates, rerolls and confirms
 * gardener choices before spawning gardeners or crates. Purchases and periodic updates funnel into
 * GenAndCacheNextAutoUpgrade, which fills the two static candidate fields through
 * GenNextUpgrade_Perk and GenNextUpgrade_Lvls and writes the winner into the game's cached option.
 * IsUpgradeValid decides whether that cached option still matches the floors, so it is kept or
 * replaced. Staff choices draw from a persisted, shuffled pattern of epic and rare slots, so epic
 * offers come in a fixed proportion. Entry points cast the LogicContext to GardenLogicContext and
 * read the garden template by the game's template id.
 */
using Miraren.Analytics;

using RandomUtil;
using Miraren.Ads;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class FloorAISubControllerExt
    {
        /// <summary>
        /// Persistent-variable keys for the current epic/rare pattern string and the position of
        /// the next character to read from it; GenFloorStaffType writes both together on each call.
        /// </summary>
        private const string KEY_GARDENER_TYPES = "FloorAIGardenerTypes";
        private const string KEY_GARDENER_TYPES_INDEX = "FloorAIGardenerTypeIndex";

        /// <summary>
        /// Pattern characters produced by GenFloorStaffTypeString; only the epic character is
        /// tested in GenFloorStaffChoice, and any other value falls back to the rare groups.
        /// </summary>
        private const char GARDENER_TYPE_EPIC = 'E';
        private const char GARDENER_TYPE_RARE = 'R';

        /// <summary>
        /// Static, so these candidates are shared by every caller; each generation pass that gets
        /// past the early returns overwrites both through ref, and OnUpdateFourFPS later reads
        /// tempPerkOption as left by the most recent pass.
        /// </summary>
        private static AutoUpgradeOption tempPerkOption;   // Use to track only the LOWEST COST option
        private static AutoUpgradeOption tempLvlOption;    // Use to track only the LOWEST COST option

        /// <summary>
        /// Forces a fresh upgrade choice, then spawns crates and gardeners for every floor except
        /// the lounge at index zero.
        /// </summary>
        public static void FirstUpdate(FloorAISubController subController, LogicContext context)
        {
            GenAndCacheNextAutoUpgrade(subController, context, true);
            GardenLogicContext gardenContext = context as GardenLogicContext;

            // Floor Zero is Lounge. Fetching floors that require gardeners
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);
            for (int i = 1; i < gardenTemplate.GetNumFloors(); i++)
            {
                SpawnGardeners(subController, gardenContext, gardenTemplate.GetFloorDefByIndex(i).defId);
            }
        }

        /// <summary>
        /// A non-forced pass keeps a still-valid cached option; the rest of the method swaps a
        /// cached level option for a perk once coins cover the cheapest perk candidate.
        /// </summary>
        public static void OnUpdateFourFPS(FloorAISubController subController, LogicContext context, float deltaTime)
        {
            GardenLogicContext gardenContext = context as GardenLogicContext;

            GenAndCacheNextAutoUpgrade(subController, context, false);

            if (gardenContext.Game.cachedAutoUpgradeOption.IsNull()) { return; }  // Nothing to upgrade, don't generate
            // A cached perk is already the preferred outcome, so nothing here can improve on it.
            if (gardenContext.Game.cachedAutoUpgradeOption.upgradeType == AutoUpgradeType.Perk)
            {
                return;
            }
            if (tempPerkOption.IsNull()) { return; }  // Generate only when player has perked at least once
            IdleNum minCost = tempPerkOption.cost;
            // Forcing regeneration now reaches the branch that picks an affordable perk. Example:
            // cached level option costing 80, perk candidate 120, coins rise from 100 to 130, so
            // the forced pass replaces the level option with the perk.
            if (gardenContext.Game.GetResourceCount(SpecType.Currency_Magic_COIN) >= minCost)
            {
                GenAndCacheNextAutoUpgrade(subController, context, true);
            }
        }

        /// <summary>
        /// Raises a floor by lvlDelta levels while paying the combined cost in gold, then grants
        /// star-up rewards when the new level reaches a higher crop star. A lvlDelta of zero passes
        /// every check.
        /// </summary>
        public static void ConsumeCostToLvl(FloorAISubController subController, LogicContext context, string floorId, int lvlDelta)
        {
            if (lvlDelta < 0)
            {
                throw new UnityException(string.Format("[FloorAISubControllerExt].ConsumeCostToLvl Negative lvlDelta: {0}", lvlDelta));
            }

            GardenLogicContext gardenContext = context as GardenLogicContext;
            Floor targetFloor = gardenContext.Game.floorManager.GetFloor(floorId);
            if (targetFloor == null)
            {
                throw new UnityException("[FloorAISubControllerExt].ConsumeCostToLvl Floor not found: " + floorId);
            }

            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);
            if (gardenTemplate == null)
            {
                throw new UnityException("[FloorAISubControllerExt].ConsumeCostToLvl GardenTemplate not found: " + gardenTemplate);
            }
            int maxLvl = (int)gardenTemplate.gardenMaxLvlType;
            // Levels stop at maxLvl - 1. With maxLvl 50, a floor at 48 may rise by 1 to 49, while
            // a delta of 2 reaching 50 throws.
            if (targetFloor.lvl + lvlDelta >= maxLvl)
            {
                throw new UnityException("[FloorAISubControllerExt].ConsumeCostToLvl max level reached: " + (targetFloor.lvl + lvlDelta));
            }

            // The cost covers all lvlDelta steps from the current level and is checked before any
            // state changes, so a failed check leaves the floor untouched.
            IdleNum cost = gardenContext.Game.GetFloorLvlUpCost(floorId, targetFloor.lvl, lvlDelta);
            LootChest goldChest = LootChest.ChestGold(cost);
            if (!gardenContext.Game.IsHaveEnough(goldChest))
            {
                throw new UnityException("[FloorAISubControllerExt].ConsumeCostToLvl Insufficient Gold: " + cost);
            }

            int currLvl = targetFloor.lvl;
            // The level is raised before gold is taken; nextLvl is then read back from the same
            // Floor object, so it reflects whatever level FloorLvlUpOnly stored.
            gardenContext.Game.FloorLvlUpOnly(floorId, targetFloor.lvl + lvlDelta);
            gardenContext.Game.ConsumeCost(goldChest, AnalyticsSource.ConsumeCostToLvl, null);
            int nextLvl = targetFloor.lvl;

            int currStar;
            int currStarLow;
            int currStarHigh;

            int nextStar;
            int nextStarLow;
            int nextStarHigh;

            // Only the star at the final level is rewarded, so jumping across several stars at
            // once grants just the rewards of the last one, and TimesGardenStarUp grows by one
            // however many stars were crossed.
            GardenGameExt.GetCropStars(currLvl, out currStar, out currStarLow, out currStarHigh);
            GardenGameExt.GetCropStars(nextLvl, out nextStar, out nextStarLow, out nextStarHigh);

            LootChest[] newRewards = null;
            if (nextStar > currStar)
            {
                newRewards = gardenContext.Game.GetFloorStarUpReward(nextStar);
                if (newRewards != null)
                {
                    foreach (LootChest lootChest in newRewards)
                    {
                        // Race medal chests become a race entry carrying the drop count, player XP
                        // level, player level, floor index and new floor level instead of going
                        // through GrantLoot.
                        if (lootChest.specType == SpecType.Currency_Magic_RACE_XP_MEDAL_CHEST)
                        {
                            gardenContext.Game.AddNewRaceEntry(lootChest.dropCount.RoundToInt(), gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.XpLevel),
                                gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Level), gardenTemplate.GetFloorIndex(floorId), nextLvl);
                        }
                        else
                        {
                            gardenContext.Game.GrantLoot(lootChest, AnalyticsSource.StarUpReward);
                        }
                    }
                }
                gardenContext.Game.ModifyPlayerStatInt(PlayerStat.TimesGardenStarUp, 1);
            }

            // newRewards stays null when no star was gained, letting listeners tell a plain
            // level-up from a star-up.
            gardenContext.Game.ModelEventFloorLvlUp?.Invoke(EventDataPool.instance.GetModelEventFloorLvlUpData(floorId, currLvl, nextLvl, newRewards));
        }

        /// <summary>
        /// Manual-mode perk purchase: the option must appear in the game's manual perk list, must
        /// not be unlocked yet and must be affordable; only perk options are accepted.
        /// </summary>
        public static void PurchasePerkManual(FloorAISubController subController, LogicContext context, AutoUpgradeOption perkOption)
        {
            if (!ConfigUtilExt.IsUpgradeManual())
            {
                throw new UnityException("[FloorAISubControllerExt].PurchasePerkManual API is disabled in AutoUpgrade Mode");
            }

            GardenLogicContext gardenContext = context as GardenLogicContext;

            List<AutoUpgradeOption> optionsList = gardenContext.Game.GetManualPerkList();
            int index = -1;
            for (int i = 0; i < optionsList.Count; i++)
            {
                // Matching uses IsSame, so perkOption need not be the same instance as the list
                // entry.
                if (optionsList[i].IsSame(perkOption))
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                throw new UnityException("[FloorAISubControllerExt].PurchasePerkManual failed to find: " + perkOption);
            }

            Floor targetFloor = gardenContext.Game.floorManager.GetFloor(perkOption.floorId);
            if (targetFloor.IsPerkUnlockedManual(perkOption.perkType.ToString(), perkOption.tgtLvl))
            {
                throw new UnityException($"[FloorAISubControllerExt].PurchasePerkManual Perk: {perkOption.perkType} at level {perkOption.tgtLvl} already unlocked");
            }

            IdleNum currency = gardenContext.Game.GetResourceCount(SpecType.Currency_Magic_COIN);
            if (currency < perkOption.cost)
            {
                throw new UnityException($"[FloorAISubControllerExt].PurchaseAutoUpgrade Insufficient gold. Has {currency} vs {perkOption.cost}");
            }

            if (perkOption.upgradeType == AutoUpgradeType.Level)
            {
                throw new UnityException("[FloorAISubControllerExt].PurchasePerkManual AutoUpgradeLevel is not supported");
            }
            else if (perkOption.upgradeType == AutoUpgradeType.Perk)
            {
                // The short option list is dropped and the bought option is removed from the
                // available list so later reads do not offer it again.
                gardenContext.Game.perkUpgradeOptionsShort = null;

                if (gardenContext.Game.perkUpgradeOptionsAvailable != null)
                {
                    int targetIndex = -1;
                    for (int i = 0; i < gardenContext.Game.perkUpgradeOptionsAvailable.Count; i++)
                    {
                        if (gardenContext.Game.perkUpgradeOptionsAvailable[i].IsSame(perkOption))
                        {
                            targetIndex = i;
                            break;
                        }
                    }
                    gardenContext.Game.perkUpgradeOptionsAvailable.RemoveAt(targetIndex);
                }

                gardenContext.Game.FloorLvlUpPerkOnly_Manual(perkOption.floorId, perkOption.perkType, perkOption.tgtLvl);
            }
            else
            {
                throw new UnityException("[FloorAISubControllerExt].PurchaseAutoUpgrade Unsupported upgradeType: " + perkOption.upgradeType);
            }

            // Gold is taken only after the perk is applied; every earlier rejection throws before
            // this point, so no cost is consumed on failure.
            gardenContext.Game.ConsumeCost(LootChest.ChestGold(perkOption.cost), AnalyticsSource.PurchaseAutoUpgrade);
        }

        /// <summary>
        /// Auto-mode purchase of the cached option; after paying, the option is reset and a forced
        /// pass picks the next one.
        /// </summary>
        public static void PurchaseAutoUpgrade(FloorAISubController subController, LogicContext context)
        {
            if (ConfigUtilExt.IsUpgradeManual())
            {
                throw new UnityException("[FloorAISubControllerExt].PurchaseAutoUpgrade API is disabled in Manual Mode");
            }

            GardenLogicContext gardenContext = context as GardenLogicContext;

            // Rejects a cached option that no longer matches the floor, for example a level option
            // targeting 5 when the floor already sits at 5.
            if (!IsUpgradeValid(gardenContext.Game))
            {
                throw new UnityException("[FloorAISubControllerExt].PurchaseAutoUpgrade no valid cached option");
            }

            AutoUpgradeOption opt = gardenContext.Game.cachedAutoUpgradeOption;

            IdleNum currency = gardenContext.Game.GetResourceCount(SpecType.Currency_Magic_COIN);
            if (currency < opt.cost)
            {
                throw new UnityException($"[FloorAISubControllerExt].PurchaseAutoUpgrade Insufficient gold. Has {currency} vs {opt.cost}");
            }

            if (gardenContext.Game.cachedAutoUpgradeOption.upgradeType == AutoUpgradeType.Level)
            {
                gardenContext.Game.FloorLvlUpOnly(opt.floorId, opt.tgtLvl);
                // The previous level is given as tgtLvl - 1, which holds because IsUpgradeValid
                // required floor level + 1 == tgtLvl before this point.
                gardenContext.Game.ModelEventFloorLvlUp?.Invoke(EventDataPool.instance.GetModelEventFloorLvlUpData(opt.floorId, opt.tgtLvl - 1, opt.tgtLvl, null));
            }
            else if (gardenContext.Game.cachedAutoUpgradeOption.upgradeType == AutoUpgradeType.Perk)
            {
                gardenContext.Game.FloorLvlUpPerkOnly_Manual(opt.floorId, opt.perkType, opt.tgtLvl);
            }
            else
            {
                throw new UnityException("[FloorAISubControllerExt].PurchaseAutoUpgrade Unsupported upgradeType: " + gardenContext.Game.cachedAutoUpgradeOption.upgradeType);
            }

            // The cost is read from the cached option, so it must be consumed before
            // ResetAutoUpgradeOption clears that option.
            gardenContext.Game.ConsumeCost(LootChest.ChestGold(gardenContext.Game.cachedAutoUpgradeOption.cost), AnalyticsSource.PurchaseAutoUpgrade);
            gardenContext.Game.ResetAutoUpgradeOption();
            GenAndCacheNextAutoUpgrade(subController, context, true);
        }

        /// <summary>
        /// Keeps the game's cached auto-upgrade option current. Non-forced calls return early while
        /// the cached option is still valid; forced calls reset it first so a new one is computed,
        /// provided the player has made any progress.
        /// </summary>
        public static void GenAndCacheNextAutoUpgrade(FloorAISubController subController, LogicContext context, bool isForced)
        {
            GardenLogicContext gardenContext = context as GardenLogicContext;

            // Do not generate unless player has done something
            if (gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.XpLevel) == 0 &&
                gardenContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Level) == 0 &&
                !gardenContext.Game.guideManager.completedGuideIds.Contains("GardenPickUpCoin")) { return; }

            if (isForced)
            {
                gardenContext.Game.ResetAutoUpgradeOption();
            }

            if (IsUpgradeValid(gardenContext.Game)) { return; }

            // There is no more valid upgrade for LoungeFloor, additionally there is always more than 1 cropFloor
            FloorDef firstCropFloorDef = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId).cropFloorDefs[0];
            // Without the first crop floor unlocked there is nothing to buy, so the cache becomes
            // an empty None option.
            if (!gardenContext.Game.IsFloorUnlocked(firstCropFloorDef.defId))
            {
                if (!gardenContext.Game.cachedAutoUpgradeOption.IsNull()) // Don't update if already Null
                {
                    gardenContext.Game.UpdateAutoUpgradeOption(AutoUpgradeType.None, null, 0, -1, IdleNum.zero);
                }
                return;
            }

            // Both candidates are computed on every pass so their costs can be compared; each is
            // the lowest-base-cost choice in its own category.
            GenNextUpgrade_Perk(subController, gardenContext, ref tempPerkOption);
            GenNextUpgrade_Lvls(subController, gardenContext, ref tempLvlOption);

            if (tempPerkOption.IsNull() && tempLvlOption.IsNull())
            {
                gardenContext.Game.UpdateAutoUpgradeOption(AutoUpgradeType.None, null, 0, -1, IdleNum.zero);
                return;
            }

            IdleNum currency = gardenContext.Game.gardenResourceManager.Get(SpecType.Currency_Magic_COIN);

            // Example: perk 120, level 80. With 150 coins the perk is picked here; with 100 coins
            // the branch below compares 120 against 80 and picks the level.
            if (!tempPerkOption.IsNull() && currency>= tempPerkOption.cost)
            {
                // Pick Perk regardless since there is coin to spare
                gardenContext.Game.UpdateAutoUpgradeOption(tempPerkOption.upgradeType, tempPerkOption.floorId, tempPerkOption.perkType, tempPerkOption.tgtLvl, tempPerkOption.cost);
            }
            else
            {
                // A missing candidate counts as max_value so the other one wins; ties go to the
                // level option because the comparison is strict.
                IdleNum perkCost = tempPerkOption.IsNull() ? IdleNum.max_value : tempPerkOption.cost;
                IdleNum lvlCost = tempLvlOption.IsNull() ? IdleNum.max_value : tempLvlOption.cost;

                if (perkCost < lvlCost)
                {
                    // Perk is only affordable upgrade
                    gardenContext.Game.UpdateAutoUpgradeOption(tempPerkOption.upgradeType, tempPerkOption.floorId, tempPerkOption.perkType, tempPerkOption.tgtLvl, tempPerkOption.cost);
                }
                else
                {
                    // Level is cheaper or at least affordable upgrade
                    gardenContext.Game.UpdateAutoUpgradeOption(tempLvlOption.upgradeType, tempLvlOption.floorId, tempLvlOption.perkType, tempLvlOption.tgtLvl, tempLvlOption.cost);
                }
            }
        }

        /// <summary>
        /// Finds the cheapest next perk across the lounge's move-speed and max-coin perks and, for
        /// each unlocked crop floor, its harvest-speed, value and staff perks. Candidates are
        /// compared by their definitions' base cost; strict &lt; keeps the first one seen on ties,
        /// so lounge perks beat equal-priced crop perks and earlier crop floors beat later ones.
        /// </summary>
        public static void GenNextUpgrade_Perk(FloorAISubController subController, GardenLogicContext gContext, ref AutoUpgradeOption autoUpgradeOption)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
            Floor loungeFloor = gContext.Game.floorManager.GetFloor("LoungeFloorDef");

            IdleNum lowestCost = IdleNum.max_value;
            PerkDef optPerkDef = null;
            int optLvl = -1;
            string optFloorId = null;

            int perkDefIndex = GetNextPerkDefIndex(gardenTemplate.loungeFloorDef.perkDefsMvSpd, loungeFloor);
            if (perkDefIndex >= 0 && gardenTemplate.loungeFloorDef.perkDefsMvSpd[perkDefIndex].cost.dropCount< lowestCost)
            {
                optPerkDef = gardenTemplate.loungeFloorDef.perkDefsMvSpd[perkDefIndex];
                lowestCost = optPerkDef.cost.dropCount;
                // The next perk index doubles as the target level stored in the option.
                optLvl = perkDefIndex;
                optFloorId = "LoungeFloorDef";
            }
            perkDefIndex = GetNextPerkDefIndex(gardenTemplate.loungeFloorDef.perkDefMaxCoins, loungeFloor);
            if (perkDefIndex >= 0 && gardenTemplate.loungeFloorDef.perkDefMaxCoins[perkDefIndex].cost.dropCount < lowestCost)
            {
                optPerkDef = gardenTemplate.loungeFloorDef.perkDefMaxCoins[perkDefIndex];
                lowestCost = optPerkDef.cost.dropCount;
                optLvl = perkDefIndex;
                optFloorId = "LoungeFloorDef";
            }

            foreach (CropFloorDef tempCropFloorDef in gardenTemplate.cropFloorDefs)
            {
                if (gContext.Game.IsFloorUnlocked(tempCropFloorDef.defId))
                {
                    // loungeFloor is reused here to hold the crop floor being scanned.
                    loungeFloor = gContext.Game.floorManager.GetFloor(tempCropFloorDef.defId);
                    perkDefIndex = GetNextPerkDefIndex(tempCropFloorDef.perkDefsHarvestSpd, loungeFloor);
                    if (perkDefIndex >= 0 && tempCropFloorDef.perkDefsHarvestSpd[perkDefIndex].cost.dropCount < lowestCost)
                    {
                        optPerkDef = tempCropFloorDef.perkDefsHarvestSpd[perkDefIndex];
                        lowestCost = optPerkDef.cost.dropCount;
                        optLvl = perkDefIndex;
                        optFloorId = tempCropFloorDef.defId;
                    }
                    perkDefIndex = GetNextPerkDefIndex(tempCropFloorDef.perkDefsValue, loungeFloor);
                    if (perkDefIndex >= 0 && tempCropFloorDef.perkDefsValue[perkDefIndex].cost.dropCount < lowestCost)
                    {
                        optPerkDef = tempCropFloorDef.perkDefsValue[perkDefIndex];
                        lowestCost = optPerkDef.cost.dropCount;
                        optLvl = perkDefIndex;
                        optFloorId = tempCropFloorDef.defId;
                    }
                    perkDefIndex = GetNextPerkDefIndex(tempCropFloorDef.perkDefsStaff, loungeFloor);
                    if (perkDefIndex >= 0 && tempCropFloorDef.perkDefsStaff[perkDefIndex].cost.dropCount < lowestCost)
                    {
                        optPerkDef = tempCropFloorDef.perkDefsStaff[perkDefIndex];
                        lowestCost = optPerkDef.cost.dropCount;
                        optLvl = perkDefIndex;
                        optFloorId = tempCropFloorDef.defId; 
                    }
                }
            }

            if (optFloorId == null)
            {
                autoUpgradeOption.Clear();
                return;
            }

            // The stored cost is recomputed with difficulty from the floor, perk type and index,
            // so it can differ from the base cost used to choose.
            IdleNum cost = gContext.Game.GetPerkUpgradeCostWithDifficulty(optFloorId, optPerkDef.perk.specType, optLvl);
            autoUpgradeOption.Set(AutoUpgradeType.Perk, optPerkDef.perk.specType, optFloorId, optLvl, cost);
        }

        /// <summary>
        /// Picks the unlocked non-lounge floor whose next level has the lowest base cost and stores
        /// a Level option targeting its current level + 1.
        /// </summary>
        public static void GenNextUpgrade_Lvls(FloorAISubController subController, GardenLogicContext gContext, ref AutoUpgradeOption autoUpgradeOption)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
            int maxLvl = (int)gardenTemplate.gardenMaxLvlType;

            // Fetch from CropFloors and select the cheapest level up Floor to boost
            IdleNum lowestCost = IdleNum.max_value;
            int optIndex = -1;
            int optLvl = -1;
            for (int i = 1; i < gardenTemplate.GetNumFloors(); i++)
            {
                FloorDef tempFloorDef = gardenTemplate.GetFloorByIndex(i);
                if (gContext.Game.IsFloorUnlocked(tempFloorDef.defId))
                {
                    Floor tempFloor = gContext.Game.floorManager.GetFloor(tempFloorDef.defId);
                    // Only floors below maxLvl - 1 qualify, matching the cap in ConsumeCostToLvl,
                    // so the target never exceeds maxLvl - 1.
                    if (tempFloor.lvl < maxLvl - 1)  // Is not max level
                    {
                        IdleNum cost = tempFloorDef.GetBaseCostAtLvl(tempFloor.lvl);
                        // Strict < keeps the lower floor index on equal costs.
                        if (cost < lowestCost)
                        {
                            lowestCost = cost;
                            optIndex = i;
                            optLvl = tempFloor.lvl + 1;
                        }
                    }
                }
            }

            if (optIndex < 0)
            {
                autoUpgradeOption.Clear();
            }
            else
            {
                // The final cost is the base cost times the difficulty multiplier for the current
                // garden level, then passed through RoundBelow1K. Example: base 200 and multiplier
                // 1.5 give 300 before rounding.
                IdleNum cost = gContext.Game.CalcDifficultyCostMul(gContext.Game.gardenLvl);
                autoUpgradeOption.Set(AutoUpgradeType.Level, SpecType.None, gardenTemplate.GetFloorDefByIndex(optIndex).defId, optLvl, (lowestCost * cost).RoundBelow1K());
            }
        }

        /// <summary>
        /// Returns the index of the next perk to buy in perkDefs, or -1 when the array is null,
        /// empty or fully unlocked. The whole array is keyed by the spec type of its first entry.
        /// Example: with 5 defs, highest unlocked 2 gives 3, highest 4 gives -1, and -1 gives 0.
        /// </summary>
        public static int GetNextPerkDefIndex(PerkDef[] perkDefs, Floor floor)
        {
            if (perkDefs == null || perkDefs.Length == 0)
            {
                return -1;
            }

            int highestLvl = floor.GetPerkHighestUnlockedLvl(perkDefs[0].perk.specType.ToString());

            if (highestLvl >= perkDefs.Length - 1)
            {
                return -1;      // Max Level Reached
            }

            if (highestLvl < -1)
            {
                highestLvl = -1;    // in case there is some messed up index value
            }
            return highestLvl + 1; // If highestLvl == -1, next perk index is zero. -1+1 = 0
        }

        /// <summary>
        /// Reports whether the cached option still matches the game state, so callers keep it
        /// instead of regenerating. An empty or None option counts as valid while the first crop
        /// floor is locked, since nothing can be bought then.
        /// </summary>
        private static bool IsUpgradeValid(GardenGame game)
        {
            if (game.cachedAutoUpgradeOption.IsNull() || game.cachedAutoUpgradeOption.upgradeType == AutoUpgradeType.None)
            {
                FloorDef firstCropFloorDef = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).cropFloorDefs[0];
                if (!game.IsFloorUnlocked(firstCropFloorDef.defId))
                {
                    return true;    // No valid upgrades
                }
            }

            if (game.cachedAutoUpgradeOption.upgradeType == AutoUpgradeType.Level)
            {
                string floorId = game.cachedAutoUpgradeOption.floorId;
                // A level option is current only while the floor sits exactly one level below its
                // target.
                return game.floorManager.GetFloor(floorId).lvl + 1 == game.cachedAutoUpgradeOption.tgtLvl;
            }
            else if (game.cachedAutoUpgradeOption.upgradeType == AutoUpgradeType.Perk)
            {
                string floorId = game.cachedAutoUpgradeOption.floorId;
                // A perk option is current only while its target is exactly one above the highest
                // unlocked level of that perk on the floor.
                return game.floorManager.GetFloor(floorId).GetPerkHighestUnlockedLvl(game.cachedAutoUpgradeOption.perkType.ToString()) + 1 == game.cachedAutoUpgradeOption.tgtLvl;
            }

            // Reached by a None option once the first crop floor is unlocked, which makes the
            // caller generate a new option.
            return false;
        }

        /// <summary>
        /// Replaces the staff choices of an unlocked floor that has no gardener yet, but only after
        /// the ad completes; doneCallback receives true exactly when the ad completed.
        /// </summary>
        public static void WatchAdToRerollStaffChoice(FloorAISubController subController, LogicContext context, string floorId, Action<bool> doneCallback)
        {
            GardenLogicContext gardenContext = (GardenLogicContext)context;
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);
            FloorDef floorDef = gardenTemplate.GetFloorDefById(floorId);
            if (floorDef == null)
            {
                throw new UnityException("[FloorAISubControllerExt].WatchAdToRerollStaffChoice in " + gardenContext.Game.gardenTemplateId + " does not have floorDef: " + floorId);
            }
            Floor floor = gardenContext.Game.floorManager.GetFloor(floorDef.defId);

            if (!gardenContext.Game.IsFloorUnlocked(floorId))
            {
                throw new UnityException("[FloorAISubControllerExt].WatchAdToRerollStaffChoice in " + gardenContext.Game.gardenTemplateId + " you cannot reroll staff for locked floors: " + floorId);
            }

            if (!string.IsNullOrEmpty(floor.staffId))
            {
                throw new UnityException("[FloorAISubControllerExt].WatchAdToRerollStaffChoice in " + gardenContext.Game.gardenTemplateId + " " + floorId + " already has staff picked");
            }

            SkyAdsSubManager adsManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
            context.ai.WatchAd("GardenerReroll", state =>
            {
                if (state == AdViewState.Completed)
                {
                    // Regenerating also consumes the next character of the persisted epic/rare
                    // pattern and draws from the game's rng.
                    LootChoice[] lootChoices = GenFloorStaffChoice(subController, gardenContext, floorId);
                    gardenContext.Game.SetFloorStaffChoices(floorId, lootChoices);
                }
                doneCallback?.Invoke(state == AdViewState.Completed);
            }
            );
        }

        /// <summary>
        /// Unlocks a floor for its coin cost at the current garden level and immediately offers its
        /// gardener choices; coins are subtracted last by passing the negated cost.
        /// </summary>
        public static void ConsumeCostUnlockFloor(FloorAISubController subController, LogicContext context, string floorId)
        {
            GardenLogicContext gardenContext = (GardenLogicContext)context;
            if (GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId).GetFloorDefById(floorId) == null)
            {
                throw new UnityException("[FloorAISubControllerExt].ConsumeCostUnlockFloor in " + gardenContext.Game.gardenTemplateId + " does not have floorDef: " + floorId);
            }

            IdleNum cost = GardenGameExt.GetFloorUnlockCost(gardenContext.Game.gardenTemplateId, floorId, gardenContext.Game.gardenLvl);
            if (gardenContext.Game.GetResourceCount(SpecType.Currency_Magic_COIN) < cost)
            {
                throw new UnityException($"[FloorAISubControllerExt].ConsumeCostUnlockFloor in {gardenContext.Game.gardenTemplateId} insufficient cost {cost} to unlock {floorId}");
            }

            gardenContext.Game.UnlockFloorOnly(floorId);
            LootChoice[] lootChoices = GenFloorStaffChoice(subController, gardenContext, floorId);
            gardenContext.Game.SetFloorStaffChoices(floorId, lootChoices);
            gardenContext.Game.ModifyResourceCount(SpecType.Currency_Magic_COIN, IdleNum.zero - cost, AnalyticsSource.PurchaseAutoUpgrade, null);
        }

        /// <summary>
        /// Returns the next epic or rare slot from a persisted pattern and advances its index,
        /// building a fresh pattern once the stored one is missing or used up; the default index of
        /// int.MaxValue makes a missing index trigger this. Example: pattern "RERRE" yields R, E,
        /// R, R, E over five calls, and the sixth call starts a new pattern at index 0.
        /// </summary>
        private static char GenFloorStaffType(GardenLogicContext context)
        {
            string genStrPattern = context.Game.persistVarsManager.GetVar<string>(KEY_GARDENER_TYPES, null);
            int index = context.Game.persistVarsManager.GetVar(KEY_GARDENER_TYPES_INDEX, int.MaxValue);

            if (string.IsNullOrEmpty(genStrPattern) || index >= genStrPattern.Length)
            {
                genStrPattern = GenFloorStaffTypeString(context.Game.rng);
                index = 0;
            }

            char output = genStrPattern[index];
            index++;

            // Both values are saved on every call so the position is kept between calls, keeping
            // each run of five picks at two epic slots.
            context.Game.persistVarsManager.SetVar(KEY_GARDENER_TYPES, genStrPattern);
            context.Game.persistVarsManager.SetVar(KEY_GARDENER_TYPES_INDEX, index);

            return output;
        }

        /// <summary>
        /// Builds five slots, the first two epic and the rest rare, then shuffles them with the
        /// game's rng, so each pattern holds two epic and three rare slots in random order.
        /// </summary>
        private static string GenFloorStaffTypeString(Generator rng)
        {
            int numEpic = 2;

            int numArrLen = 5;

            char[] charArr = new char[numArrLen];

            for (int i = 0; i < charArr.Length; i++)
            {
                if (i < numEpic)
                {
                    charArr[i] = GARDENER_TYPE_EPIC;
                }
                else
                {
                    charArr[i] = GARDENER_TYPE_RARE;
                }
            }

            charArr = ArrayUtil.Shuffle(charArr, rng);

            string output = "";
            foreach (char c in charArr)
            {
                output += c;
            }

            return output;
        }

        /// <summary>
        /// Builds the two gardener choices for a floor: a free common gardener, and a rare or epic
        /// one whose cost options are gems or watching an ad. Staff already assigned to any floor
        /// are excluded.
        /// </summary>
        private static LootChoice[] GenFloorStaffChoice(FloorAISubController subController, GardenLogicContext context, string floorId)
        {
            List<string> staffTemplateIds = UnitTemplate.GetStaffUnitTemplateIds();
            List<UnitTemplate> tempCommonList = new List<UnitTemplate>();
            Dictionary<string, List<UnitTemplate>> tempRareDict = new Dictionary<string, List<UnitTemplate>>();
            Dictionary<string, List<UnitTemplate>> tempEpicDict = new Dictionary<string, List<UnitTemplate>>();
            HashSet<string> existingStaffIds_RuleOut = new HashSet<string>();
            foreach (KeyValuePair<string, Floor> floorEntry in context.Game.floorManager.floors)
            {
                if (!string.IsNullOrEmpty(floorEntry.Value.staffId))
                {
                    if (!existingStaffIds_RuleOut.Contains(floorEntry.Value.staffId))
                    {
                        existingStaffIds_RuleOut.Add(floorEntry.Value.staffId);
                    }
                }
            }
            foreach (string staffTemplateId in staffTemplateIds)
            {
                UnitTemplate temp = UnitTemplate.GetUnitById(staffTemplateId);
                if (existingStaffIds_RuleOut.Contains(temp.templateId))
                {
                    continue;   // This staff is already assigned to a Floor
                }
                if (temp is CommonStaffUnitTemplate)
                {
                    tempCommonList.Add(temp);
                }
                else if (temp is RareStaffUnitTemplate)
                {
                    // Rare and epic templates are grouped by runtime type name, so a group is
                    // picked uniformly first and then a unit within it; groups with many units are
                    // not favoured.
                    string printedName = temp.GetType().Name;
                    if (!tempRareDict.ContainsKey(printedName))
                    {
                        tempRareDict.Add(printedName, new List<UnitTemplate>());
                    }
                    tempRareDict[printedName].Add(temp);
                } else if (temp is EpicStaffUnitTemplate)
                {
                    string printedName = temp.GetType().Name;
                    if (!tempEpicDict.ContainsKey(printedName))
                    {
                        tempEpicDict.Add(printedName, new List<UnitTemplate>());
                    }
                    tempEpicDict[printedName].Add(temp);
                }
            }

            // Players at XP level 0 and level at most 1 are not offered the
            // MysteryGiftEpicUnitTemplate group.
            if (context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.XpLevel) == 0
                && context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.Level) <= 1)
            {
                tempEpicDict.Remove(nameof(MysteryGiftEpicUnitTemplate));
            }

            Dictionary<string, List<UnitTemplate>> typeDict = null;
            // GenFloorStaffType is evaluated first, so the pattern advances on every call, even
            // when no epic group is left and the rare groups are used instead.
            if (GenFloorStaffType(context) == GARDENER_TYPE_EPIC && tempEpicDict.Count > 0)
            {
                typeDict = tempEpicDict;
            }
            else
            {
                typeDict = tempRareDict;
            }

            // The loop below walks the keys in enumeration order and takes the one at position
            // randDictIndex. Example: with three keys and index 1, the first key leaves 0, the
            // second drops it to -1 and is chosen.
            int randDictIndex = context.Game.rng.Range(0, typeDict.Count);

            List<UnitTemplate> randUnitList = null;
            foreach (string key in typeDict.Keys)
            {
                randDictIndex--;
                if (randDictIndex < 0)
                {
                    randUnitList = typeDict[key];
                    break;
                }
            }

            UnitTemplate rareStaff = randUnitList[context.Game.rng.Range(0, randUnitList.Count)];
            UnitTemplate commonStaff = tempCommonList[context.Game.rng.Range(0, tempCommonList.Count)];

            // Choice 0 has null cost options and so is free; choice 1 carries two cost options
            // that ChooseGardener selects between by costIndex.
            return new LootChoice[]
            {
                new LootChoice(LootChest.ChestChooseGardener(floorId, commonStaff.templateId), (LootChest[])null),
                new LootChoice(LootChest.ChestChooseGardener(floorId, rareStaff.templateId), new LootChest[]
                {
                    LootChest.ChestGems(15),
                    LootChest.ChestWatchAd(1)
                })
            };
        }

        /// <summary>
        /// Confirms one of a floor's stored gardener choices. The floor must exist, be unlocked
        /// (lvl not negative) and have no gardener yet, and the choice must hold exactly one
        /// Choose_Gardener reward whose dropType becomes the staff id.
        /// </summary>
        public static void ChooseGardener(FloorAISubController subController, GardenLogicContext context, string floorId, int choiceIndex, int costIndex, Action<string> doneCallback)
        {
            Floor floor = context.Game.floorManager.GetFloor(floorId);
            if (floor == null)
            {
                throw new UnityException("[FloorAISubControllerExt].ChooseGardener Floor not found: " + floorId);
            }
            if (floor.lvl < 0)
            {
                throw new UnityException("[FloorAISubControllerExt].ChooseGardener floor must be unlocked: " + floorId);
            }
            if (!string.IsNullOrEmpty(floor.staffId))
            {
                throw new UnityException("[FloorAISubControllerExt].ChooseGardener floor gardener has already been picked");
            }

            LootChoice[] lootChoices = floor.staffChoice;
            if (lootChoices == null || choiceIndex < 0 || choiceIndex >= lootChoices.Length)
            {
                throw new UnityException("[FloorAISubControllerExt].ChooseGardener invalid choiceIndex: " + choiceIndex);
            }

            LootChoice targetChoice = lootChoices[choiceIndex];
            if (targetChoice.rewards.Length != 1)
            {
                throw new UnityException("[FloorAISubControllerExt].ChooseGardener expected rewards to only be 1: " + targetChoice.rewards.Length);
            }
            if (targetChoice.rewards[0].specType != SpecType.Choose_Gardener)
            {
                throw new UnityException("[FloorAISubControllerExt].ChooseGardener expected specType to be Choose_Gardener: " + targetChoice.rewards[0].specType);
            }

            // Choices without cost options, such as the common choice built by
            // GenFloorStaffChoice, leave cost null and take the direct path below.
            LootChest cost = null;  // Default to free
            if (targetChoice.costOptions != null && targetChoice.costOptions.Length > 0)
            {
                cost = targetChoice.costOptions[costIndex];
            }

            // Applies the pick: one more staff member, the chosen staff id, cleared choices, an
            // event and a stat, and doneCallback gets null to signal success. A FreeWithWatchAd
            // cost is skipped here because completing the ad is what triggers this action.
            Action confirmAction = () =>
            {
                floor.staffCount++;
                floor.staffId = targetChoice.rewards[0].dropType;
                floor.staffChoice = null;

                context.Game.ModelEventFloorChoosenGardener?.Invoke(EventDataPool.instance.GetModelEventFloorChoosenGardenerData(floorId, floor.staffId));
                context.Game.ModifyPlayerStatInt(PlayerStat.TimesChoosenStaff, 1);
                doneCallback?.Invoke(null);

                if (cost?.specType != SpecType.FreeWithWatchAd)
                {
                    context.Game.ConsumeCost(cost, AnalyticsSource.ChooseGardener);
                }
            };

            // For the ad cost, the pick is applied only when the ad completes; otherwise
            // doneCallback receives the ad state's name and the floor is left unchanged.
            if (cost?.specType == SpecType.FreeWithWatchAd)
            {
                SkyAdsSubManager adsManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                context.ai.WatchAd("FloorChooseGardener", state =>
                {
                    if (state == AdViewState.Completed)
                    {
                        confirmAction();
                    }
                    else
                    {
                        doneCallback(state.ToString());
                    }
                });
            }
            else
            {
                if (!context.Game.IsHaveEnough(cost))
                {
                    throw new UnityException("[FloorAISubControllerExt].ChooseGardener Insufficient Cost: " + cost?.ToString());
                }
                confirmAction();
            }
        }

        /// <summary>
        /// Spawns crates for gardeners not yet earned, then the gardener units themselves.
        /// </summary>
        public static void SpawnGardeners(FloorAISubController subController, GardenLogicContext context, string floorId)
        {
            SpawnCratesOnly(subController, context, floorId);
            SpawnGardenersOnly(subController, context, floorId);
        }

        /// <summary>
        /// In gardener-box mode, places one crate per missing gardener, each holding loot that adds
        /// one gardener to this floor. Example: 4 expected gardeners, staffCount 1 and no crates
        /// yet give crates at PlacementStaff1, PlacementStaff2 and PlacementStaff3.
        /// </summary>
        private static void SpawnCratesOnly(FloorAISubController subController, GardenLogicContext context, string floorId)
        {
            if (!ConfigUtilExt.IsAdMon_GardenerBox())
            {
                return;
            }

            Floor floor = context.Game.floorManager.GetFloor(floorId);
            int expectedGardeners = context.Game.CalcNumGardenersForFloor(floorId);
            int numGardenersRemaining = expectedGardeners - floor.staffCount;

            GardenTemplate garden = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            FloorDef floorDef = garden.GetFloorDefById(floorId);
            FloorView floorView = context.View.GetSubView<GardenSubView>().GardenView.GetFloorView(floor.floorId);
            while (true)
            {
                // The loop ends once the floor's crate count reaches the missing count, which
                // relies on Create adding the new crate to that count; crates already present are
                // counted, so repeated calls do not add extra ones.
                int numCratesSoFar = floor.itemsManager.Count(nameof(CrateItemTemplate));
                if (numCratesSoFar >= numGardenersRemaining)
                {
                    break;
                }

                // Slots after the earned gardeners are used, so a crate never takes a placement
                // index below staffCount.
                int staffIndex = floor.staffCount+ numCratesSoFar;
                string placementId = string.Format("PlacementStaff{0}", staffIndex);
                PlacementPt placement = floorView.GetPlacementPoint(placementId);

                Item createdItem = floor.itemsManager.Create(nameof(CrateItemTemplate), null, LootChest.ChestAddGardenerCount(floor.floorId, 1));
                PlacementSettings placementSettings = placement.ToPlacementSettings();

                floor.ModelEventItemDropped?.Invoke(EventDataPool.instance.GetModelEventItemDroppedData(floor.floorId, placementSettings, createdItem.instanceId));
            }
        }

        /// <summary>
        /// Creates gardener units from the current unit count up to the expected number, so
        /// existing units are kept and only the shortfall is added, each at the placement for its
        /// index.
        /// </summary>
        private static void SpawnGardenersOnly(FloorAISubController subController, GardenLogicContext context, string floorId)
        {
            Floor floor = context.Game.floorManager.GetFloor(floorId);

            int expectedGardeners = 0;
            // In gardener-box mode only gardeners already earned from crates are spawned;
            // otherwise the floor gets its full calculated count.
            if (ConfigUtilExt.IsAdMon_GardenerBox())
            {
                expectedGardeners = floor.staffCount;
            }
            else
            {
                expectedGardeners = context.Game.CalcNumGardenersForFloor(floorId);
            }

            GardenTemplate garden = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            FloorDef floorDef = garden.GetFloorDefById(floorId);
            string staffId = floor.staffId;
            for (int i = floor.unitsManager.GetNumUnits(); i < expectedGardeners; i++)
            {
                context.Ai.CreateNewStaff(floorId, staffId, floorDef.GetStaffPlacementId(i));
            }
        }

    }
}
