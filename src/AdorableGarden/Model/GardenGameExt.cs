/*
 * Static helpers on GardenGame that compute garden economy values and apply state changes: floor
 * unlock and level costs, crop harvest time and value, unit speed, loot grants and cost deduction,
 * item boxes, prestige rewards, quests, gear crafting checks and daily time windows. Static
 * definitions come from GardenTemplate.GetGardenTemplateById(game.gardenTemplateId), and per-floor
 * state comes from game.floorManager. A floor counts as unlocked once its lvl is 0 or more, and
 * UnlockFloorOnly moves it there from -1. Mutating methods change the model first and then raise
 * the matching ModelEvent through EventDataPool, so listeners read the new state. PostInitialize
 * runs after loading: it tops up starting coins, replays owned perks and unlocked floor perks as
 * events, and clears the cached perk-upgrade lists that GetManualPerkList rebuilds lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.Numeric;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.AdorableGarden.Model {

    /// <summary>
    /// Holds no per-game state of its own: everything is read from or written to the GardenGame
    /// passed in, including the cached perk-upgrade lists.
    /// </summary>
    public static class GardenGameExt {

        /// <summary>
        /// Weight on the part of an outfit's effect gained from levelling when GetOutfitStats
        /// combines outfits multiplicatively; an outfit worth 0.1 at level 0 and 0.3 now
        /// contributes a factor of 1 + 0.1 + 0.2 × 0.5 = 1.2.
        /// </summary>
        public const double OUTFIT_MULT_LEVEL_GAIN_SCALE = 0.5;

        /// <summary>
        /// Ascending display-level thresholds (raw lvl + 1) at which each crop star is earned;
        /// GetCropStars walks it, and past the last entry one more star comes every 100 levels.
        /// </summary>
        private static int[] cropLvlToStars = new int[] { 10, 25, 50, 75, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600 };

        /// <summary>
        /// Brings listeners and caches in line with freshly loaded data. Apart from the possible
        /// coin top-up and Floor.PostInit, it only raises events and clears caches.
        /// </summary>
        public static void PostInitialize(GardenGame gardenGame) {
            EnsureFirstCropUnlockAffordable(gardenGame);

            // Perk ids are copied into a list first, so handlers invoked inside the loop can add
            // or remove perks without invalidating the dictionary enumeration.
            List<string> keys = new List<string>(gardenGame.metaPerksManager.perks.Keys);
            foreach (string key in keys) {
                Perk p = gardenGame.metaPerksManager.GetPerk(key);
                if (p.status == PerkStatus.OWNED) {
                    // Owned perks are announced as a LOCKED to OWNED transition, so listeners that
                    // react only to status changes apply their effects at startup.
                    gardenGame.ModelEventPerkStatusChanged?.Invoke(EventDataPool.instance.GetModelEventPerkStatusChangedData(p.perkId, PerkStatus.LOCKED, p.status));
                }
            }

            // Clearing both caches makes GetManualPerkList rebuild its sorted list from the
            // current unlock state on its next call.
            gardenGame.perkUpgradeOptionsAvailable = null;
            gardenGame.perkUpgradeOptionsShort = null;

            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
            // Floors are visited in template order; a floor without perk definitions or without a
            // Floor instance in floorManager is skipped.
            for (int i = 0; i < gt.GetNumFloors(); i++) {
                FloorDef fd = gt.GetFloorByIndex(i);
                Floor f = gardenGame.floorManager.GetFloor(fd.defId);
                if (fd.GetAllPerkDefs() != null && f != null) {
                    f.PostInit();
                }
            }

            // force update manual perks
            for (int i = 0; i < gt.GetNumFloors(); i++) {
                FloorDef fd = gt.GetFloorByIndex(i);
                Floor f = gardenGame.floorManager.GetFloor(fd.defId);
                if (fd.GetAllPerkDefs() != null && f != null) {
                    if (f.perksUnlocked != null) {
                        foreach (KeyValuePair<string, List<int>> perkList in f.perksUnlocked) {
                            // Keys are SpecType names held as strings, matching the
                            // perkType.ToString() keys this class passes to IsPerkUnlockedManual
                            // and SetPerkUnlockedManual.
                            SpecType type = Miraren.Util.EnumUtil.ParseEnum<SpecType>(perkList.Key);
                            foreach (int index in perkList.Value) {
                                // Each unlocked index is replayed with -1 as the previous value,
                                // the same shape FloorLvlUpPerkOnly_Manual raises, so views
                                // rebuild perk state as if each upgrade had just happened.
                                gardenGame.ModelEventFloorPerkLvlUp?.Invoke(EventDataPool.instance.GetModelEventFloorPerkLvlData(f.floorId, type, -1, index));
                            }
                        }
                    }
                }
            }

            return;
        }

    	/// <summary>
    	/// Makes sure a player with no unlocked floor past index 0 can pay for the floor at index
    	/// 1. It does nothing when the config check at the top is off.
    	/// </summary>
    	public static void EnsureFirstCropUnlockAffordable(GardenGame game)
    	{
			if(!ConfigUtilExt.IsOctober2026_OutfitMult())
			{
				return;
			}

			if(IsHaveFloorUnlocked(game))
			{
				return;
			}

			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
			// Index 1 is taken as the first crop floor, because index 0 is the lounge that
			// IsHaveFloorUnlocked skips.
			FloorDef firstCropFloorDef = gardenTemplate.GetFloorByIndex(1);
			IdleNum cost = GetFloorUnlockCost(game.gardenTemplateId, firstCropFloorDef.defId, game.gardenLvl);
			IdleNum coins = game.GetResourceCount(SpecType.TOKEN_CURRENCY);
			if(coins < cost)
			{
				// Raises the balance to one above the cost. Coins 40 and cost 100 add 61, leaving
				// 101, so a coins < cost check now passes.
				game.ModifyResourceCount(SpecType.TOKEN_CURRENCY, (cost + IdleNum.one) - coins);
			}
    	}

        //<summary> The garden gets harder as we keep progressing. This starves the player from coins as the cost of crops go up.</summary>
        public static IdleNum CalcDifficultyCostMul(this int gardenLvl) {
			// Every floor unlock, floor level and perk cost in this class is scaled by this value
			// at game.gardenLvl.
			IdleNum difficultyCostMul = DifficultyCostCurve.GetMul(gardenLvl);
        	return difficultyCostMul;
        }

		/// <summary>
		/// Searches only the avatars at indices 0 and 1 for one whose pet matches this unit's
		/// template id. A pet then moves at its avatar's speed, computed by GetMoveSpeed on the
		/// avatar's unit. Returns -1 when neither avatar owns the pet.
		/// </summary>
		private static float GetPetMoveSpeed(GardenGame game, Miraren.AdorableGarden.Model.Unit unit)
		{
			string pairedLayoutTemplateId = null;
			for(int i = 0; i < 2; i++)
			{
				Avatar currentAvatar = game.avatarManager.GetByIndex(i);
				string petTemplateId = currentAvatar.GetPet();
				if(petTemplateId == unit.templateId)
				{
					pairedLayoutTemplateId = currentAvatar.templateId;
					break;
				}
			}

			if(string.IsNullOrEmpty(pairedLayoutTemplateId))
			{
				return -1;
			}

			// The avatar template id is resolved to its unit instance id and then to the Unit,
			// because GetMoveSpeed needs that unit's own movespeed and moveState.
			long unitInstanceId = game.GetUnitIdByTemplateId(pairedLayoutTemplateId);
			Miraren.AdorableGarden.Model.Unit pairedLayout = game.GetUnit(unitInstanceId);
			return GetMoveSpeed(game, pairedLayout);
		}


        /// <summary>
        /// The result is the unit's movespeed times five factors: lounge perk product, 1 + base
        /// percent, 1 + summed gear and outfit percent, 1 + race additive percent, and the race
        /// aligned multiplier. Example: movespeed 2, perks 1.1, base 0.2, boost 0.3, race 0 and
        /// race mul 1 give 2 × 1.1 × 1.2 × 1.3 = 3.432.
        /// </summary>
        public static float GetMoveSpeed(GardenGame game, Miraren.AdorableGarden.Model.Unit unit)
        {
			UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unit.templateId);

			float speed = 1;
			LoungeFloorDef loungeFloorDef = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).loungeFloorDef;
			Model.Floor loungeFloor = game.floorManager.GetFloor(loungeFloorDef.defId);
			// Each lounge move-speed perk is identified by its position in perkDefsMvSpd; every
			// unlocked one multiplies in its dropCount, so two unlocked perks of 1.1 give 1.21.
			for(int i = 0; i < loungeFloorDef.perkDefsMvSpd.Length; i++)
			{
				bool isPerkUnlocked = loungeFloor.IsPerkUnlockedManual(loungeFloorDef.perkDefsMvSpd[i].perk.specType.ToString(), i);
				if(isPerkUnlocked)
				{
					speed *= (float) (double) (loungeFloorDef.perkDefsMvSpd[i].perk.dropCount);
				}
			}

			// The base bonus is kept as the fraction above 1, so a staff base speed of 1.25
			// becomes 0.25; units that are neither staff nor avatar keep 0.
			float basePercentSpeed = 0;
			if(unitTemplate is StaffUnitTemplate)
			{
				basePercentSpeed = Miraren.Util.UnitUtil.GetUnitBaseMoveSpeed(unit) - 1;
			}
			else if(unitTemplate is AvatarUnitTemplate)
			{
				basePercentSpeed = (float) (double) (game.GetHeartLvlPerkValue(SpecType.AVATAR_MOVE_SPEED)) - 1;
			}

			IdleNum percentSpeedBoost = IdleNum.zero;
			// With no moveState, the work-speed family of gear and outfit stats is summed; with a
			// moveState, the move-speed family is used. Each gear value is a multiplier with 1
			// subtracted, so bonuses add: two +20% gears give +40%, not ×1.44.
			if(unit.moveState == null)
			{
				if(unitTemplate is AvatarUnitTemplate)
				{
					int avatarIndex = Miraren.Util.UnitUtil.GetAvatarIndexFromTemplateId(unitTemplate.templateId);
					// Avatar gear is looked up by the avatar's index, parsed from its template id,
					// so each avatar gets only its own gear bonus.
					IdleNum avatarWorkerSpeed = GearUtil.GetGearPerkValueByAvatar(game, SpecType.GEAR_AVATAR_WORKSPD, null, avatarIndex) - IdleNum.one;
					IdleNum workerWorkerSpeed = GearUtil.GetGearPerkValue(game, SpecType.GEAR_GLOBAL_SPEED, nameof(StaffCategory.Worker)) - IdleNum.one;
					int playerLvl = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAP);
					// Avatar outfit lookups pass the player's main chapter as dropLvl, while the
					// staff outfit lookups below pass the staff template id and -1.
					IdleNum avatarOutfitSpeed = game.GetOutfitStats(SpecType.OUTFIT_AVATAR_WORK_SPD, null, playerLvl);
					percentSpeedBoost += avatarWorkerSpeed;
					percentSpeedBoost += workerWorkerSpeed;
					percentSpeedBoost += avatarOutfitSpeed;
				}

				if(unitTemplate is StaffUnitTemplate)
				{
                    StaffUnitTemplate staffTemplate = (StaffUnitTemplate) unitTemplate;
                    IdleNum workerGearSpeed = GearUtil.GetGearPerkValue(game, SpecType.GEAR_GLOBAL_SPEED, nameof(StaffCategory.Worker)) - IdleNum.one;
					// The category-specific bonus uses the staff category name as dropType and is
					// added alongside the Worker-wide bonus.
					IdleNum undergroundGearSpeed = GearUtil.GetGearPerkValue(game, SpecType.GEAR_GLOBAL_SPEED, staffTemplate.category.ToString()) - IdleNum.one;
					IdleNum workerOutfitSpeed = game.GetOutfitStats(SpecType.OUTFIT_STAFF_WORK_SPD, staffTemplate.templateId, -1);
					percentSpeedBoost += workerGearSpeed;
					percentSpeedBoost += undergroundGearSpeed;
					percentSpeedBoost += workerOutfitSpeed;
				}

			}
			else
			{
	    		if(unitTemplate is AvatarUnitTemplate)
	    		{
					int avatarIndex = Miraren.Util.UnitUtil.GetAvatarIndexFromTemplateId(unitTemplate.templateId);
	    			IdleNum avatarMoveSpeed = GearUtil.GetGearPerkValueByAvatar(game, SpecType.GEAR_AVATAR_MOVESPD, null, avatarIndex) - IdleNum.one;
					IdleNum walkboostGearSpeed = GearUtil.GetGearPerkValue(game, SpecType.GEAR_GLOBAL_MOVESPD, null) - IdleNum.one;
					int playerLvl = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAP);
					IdleNum avatarOutfitSpeed = game.GetOutfitStats(SpecType.OUTFIT_AVATAR_MV_SPD, null, playerLvl);
					percentSpeedBoost += avatarMoveSpeed;
					percentSpeedBoost += walkboostGearSpeed;
					percentSpeedBoost += avatarOutfitSpeed;
	    		}
				else if(unitTemplate is StaffUnitTemplate)
				{
					IdleNum walkboostGearSpeed = GearUtil.GetGearPerkValue(game, SpecType.GEAR_GLOBAL_MOVESPD, null) - IdleNum.one;
                    StaffUnitTemplate staffTemplate = (StaffUnitTemplate) unitTemplate;
                    IdleNum workerMoveSpeed = GearUtil.GetGearPerkValue(game, SpecType.GEAR_GLOBAL_MOVESPD, staffTemplate.category.ToString()) - IdleNum.one;
					percentSpeedBoost += walkboostGearSpeed;
					percentSpeedBoost += workerMoveSpeed;
					IdleNum workerOutfitSpeed = game.GetOutfitStats(SpecType.OUTFIT_STAFF_MV_SPD, unitTemplate.templateId, -1);
					percentSpeedBoost += workerOutfitSpeed;
				}
            }

            // The race aligned multiplier comes from an idle stat created on first access by
            // GetOrAdd; it scales the whole result instead of joining the percent sum.
            IdleNum raceMul = game.idleStatsManager.GetOrAdd((IdleStatsType.RACE_TOKEN_MOVE_SPEED_ALIGNED_MUL)).GetValue();

            IdleNum raceMoveMul = RaceGardenAISubControllerExt.GetRaceMoveSpeedAdditiveMul(game, unitTemplate);

			// The product is built in IdleNum and double and cast to float only at the end.
			float result = (float) (double) unit.movespeed.GetValue() * (float) (double) ((double) speed * (IdleNum.one + (double) basePercentSpeed) * (IdleNum.one + percentSpeedBoost) * (IdleNum.one + raceMoveMul) * raceMul);

            return result;
        }

        /// <summary>
        /// Returns true at the first of three checks that passes: an Investor001UnitTemplate unit
        /// exists, the lounge MamaBearItemBox is at or over capacity, or a floor after index 0 can
        /// be unlocked now with its coin cost included.
        /// </summary>
        public static bool IsHaveAlert(GardenGame game) {
            // some investors are guarantee message source
            if (game.GetUnitIdByTemplateId("Investor001UnitTemplate") > 0) {
                return true;
            }

            string loungeFloorId = "LoungeFloorDef";
            Model.Floor loungeFloor = game.floorManager.GetFloor(loungeFloorId);
            ItemBox mamaBearItemBox = loungeFloor.itemBoxManager.GetOrAddItemBox("MamaBearItemBox");
            int numMBItemCap = game.GetItemBoxCapacity("MamaBearItemBox");
            // A negative capacity skips the fullness check, so such a box never raises the alert
            // through this path.
            if (numMBItemCap >= 0 && mamaBearItemBox.numItems >= numMBItemCap) {
                return true;
            }

            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            int numFloors = gardenTemplate.GetNumFloors();
            for (int i = 1; i < numFloors; i++) {
                FloorDef floorDef = gardenTemplate.GetFloorDefByIndex(i);
                if (IsCanUnlockFloor(game, floorDef.defId, true)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums display levels (lvl + 1) over every non-lounge floor. A missing Floor counts as lvl
        /// -1 and adds 0. Example: crop floors at lvl 4, lvl 0 and lvl -1 give 5 + 1 + 0 = 6.
        /// </summary>
        public static int GetCurrentTotalCropsLevel(GardenGame game) {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            int numFloors = gardenTemplate.GetNumFloors();
            int totalCropsLevel = 0;
            for (int i = 0; i < numFloors; i++) {
                FloorDef floorDef = gardenTemplate.GetFloorDefByIndex(i);
                if (floorDef is LoungeFloorDef) {
                    continue;
                }

                Floor floor = game.floorManager.GetFloor(floorDef.defId);
                int floorLvl = floor == null ? -1 : floor.lvl;

                totalCropsLevel += floorLvl + 1;
            }
            return totalCropsLevel;
        }

        /// <summary> Unit is the actual level. For UI, display one higher as base lvl is 0 </summary>
        public static int GetCurrentMaxTotalCropsLevel(GardenGame game) {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            int numFloors = gardenTemplate.GetNumFloors();
            // One floor is left out of the count, the same number as the lounge that
            // GetCurrentTotalCropsLevel skips. The max-level enum's int value is the per-floor
            // cap, so 6 floors with a cap value of 50 give 250.
            return (numFloors - 1) * (int) gardenTemplate.gardenMaxLvlType;
        }

        public static long GetMaxAFKRewardsSec(PlayerStatsManager playerStatsManager) {
            // A base of 10800 seconds is scaled by the AFK_TIME_HOURS heart-level perk value and
            // truncated; a value of 1.5 gives 16200.
            long maxAfkRewards = 10800;
            IdleNum bonus = GardenGame.GetHeartLvlPerkValue(playerStatsManager, SpecType.AFK_TIME_HOURS);

            return (long)((double)maxAfkRewards * (double) bonus);
        }

        /// <summary>
        /// Returns float.MaxValue for an id that is not a crop floor or for a floor still locked,
        /// so such crops compare as the slowest.
        /// </summary>
        public static float GetCropHarvestSec(GardenGame gardenGame, string cropTemplateId) {
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
            Floor floor = gardenGame.floorManager.GetFloor(cropTemplateId);
            CropFloorDef floorDef = gt.GetFloorDefById(cropTemplateId) as CropFloorDef;
            if (floorDef == null) {
                return float.MaxValue;
            }

            bool isFloorUnlocked = gardenGame.IsFloorUnlocked(cropTemplateId);
            if (!isFloorUnlocked) {
                return float.MaxValue;
            }

            // Starts from baseHarvestSec and multiplies in each unlocked harvest-speed perk's
            // dropCount: base 10 with unlocked perks of 0.9 and 0.8 gives 7.2 seconds.
            float harvestSec = floorDef.baseHarvestSec;
            if (floorDef.perkDefsHarvestSpd != null) {
                for (int i = 0; i < floorDef.perkDefsHarvestSpd.Length; i++) {
                    bool isPerkUnlocked = floor.IsPerkUnlockedManual(floorDef.perkDefsHarvestSpd[i].perk.specType.ToString(), i);
                    if (isPerkUnlocked) {
                        harvestSec *= (float) floorDef.perkDefsHarvestSpd[i].perk.dropCount.Standard();
                    }
                }
            }
            return harvestSec;
        }

        /// <summary>
        /// Compares the display level floorLvlRaw + 1 with cropLvlToStars and returns the raw
        /// levels at which the current star was reached and the next one will be. Raw 29 → display
        /// 30 passes 10 and 25 but not 50: 2 stars, last 24, next 49. Raw 749 → display 750 is 150
        /// past 600: 15 stars, last 699, next 799.
        /// </summary>
        public static void GetCropStars(int floorLvlRaw, out int stars, out int lastStarLvlRaw, out int nextStarLvlRaw) {
            int floorLvl = floorLvlRaw + 1;
            if (floorLvl >= cropLvlToStars[cropLvlToStars.Length - 1]) {
                int floorLvlBeyond = (floorLvl - cropLvlToStars[cropLvlToStars.Length - 1]) / 100;
                stars = cropLvlToStars.Length + floorLvlBeyond;

                nextStarLvlRaw  = cropLvlToStars[cropLvlToStars.Length - 1] + (floorLvlBeyond + 1) * 100 - 1;
                lastStarLvlRaw  = cropLvlToStars[cropLvlToStars.Length - 1] + (floorLvlBeyond + 0) * 100 - 1;
            } else {
                // Below the last threshold the loop always breaks, so stars ends as the index of
                // the first threshold above the display level; lastStarLvlRaw starts at 1, so a
                // crop with no star yet reports raw 0.
                stars = -1;
                lastStarLvlRaw = 1;
                nextStarLvlRaw = int.MaxValue;
                for (int i = 0; i < cropLvlToStars.Length; i++) {
                    nextStarLvlRaw = cropLvlToStars[i];
                    if (floorLvl < cropLvlToStars[i]) {
                        stars = i;
                        break;
                    }
                    lastStarLvlRaw = cropLvlToStars[i];
                }

                // Both bounds are shifted from display levels back to raw levels.
                lastStarLvlRaw = lastStarLvlRaw - 1;
                nextStarLvlRaw = nextStarLvlRaw - 1;
            }
        }

        public static IdleNum GetCropStarMul(int floorLvlRaw) {
            IdleNum starMul = IdleNum.one;
            int stars;
            int lastStarLvlRaw;
            int nextStarLvlRaw;
            GetCropStars(floorLvlRaw, out stars, out lastStarLvlRaw, out nextStarLvlRaw);
            // Each star doubles the value: 0 stars give 1, 2 stars give 4, 15 stars give 32768.
            starMul = Miraren.Util.IdleNumUtil.Pow(new IdleNum(2D), stars);
            return starMul;
        }

        /// <summary>
        /// Returns zero for a missing or locked floor; otherwise prices the crop at its current
        /// level through GetCropHarvestValueByLvl.
        /// </summary>
        public static IdleNum GetCropHarvestValue(GardenGame gardenGame, string cropTemplateId) {
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
            FloorDef floorDef = gt.GetFloorDefById(cropTemplateId);
            Floor floor = gardenGame.floorManager.GetFloor(cropTemplateId);
            if (floor == null || floor.lvl < 0) {
                return IdleNum.zero;
            }

            return GetCropHarvestValueByLvl(gardenGame, cropTemplateId, floor.lvl);
        }

        /// <summary>
        /// Value is valueCoeff × powBase^lvl × 2^stars × the product of unlocked value-perk
        /// dropCounts, doubled under the easier-coins config, then rounded by RoundBelow1K.
        /// Example: coeff 5, powBase 1.1 and lvl 9 (display 10, one star) with no perks give 5 ×
        /// 2.358 × 2 ≈ 23.6 before rounding.
        /// </summary>
        public static IdleNum GetCropHarvestValueByLvl(GardenGame gardenGame, string cropTemplateId, int curLvl) {
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
            CropFloorDef floorDef = gt.GetFloorDefById(cropTemplateId) as CropFloorDef;
            Floor floor = gardenGame.floorManager.GetFloor(cropTemplateId);

            if (curLvl < 0) {
                return IdleNum.zero;
            }

            // A config flag swaps in valuePowBaseAlt; because it is raised to the level, a small
            // difference in the base grows large at high levels.
            IdleNum powBase = ConfigUtilExt.IsAdMon2_EasierStage4() ? floorDef.valuePowBaseAlt : floorDef.valuePowBase;
            int currentLevel = curLvl;
            IdleNum baseGold = floorDef.valueCoeff * Miraren.Util.IdleNumUtil.Pow(powBase, currentLevel);
            IdleNum perkMul = IdleNum.one;
            for (int i = 0; i < floorDef.perkDefsValue.Length; i++) {
                bool isPerkUnlocked = floor.IsPerkUnlockedManual(floorDef.perkDefsValue[i].perk.specType.ToString(), i);
                if (isPerkUnlocked) {
                    perkMul *= floorDef.perkDefsValue[i].perk.dropCount;
                }
            }

            IdleNum starMul = GetCropStarMul(curLvl);

            // The easier-coins doubling is applied after stars and perks, as the last factor.
            IdleNum priceAdjustMul = IdleNum.one;
            if (ConfigUtilExt.GetIsEasierCoins()) {
                priceAdjustMul = new IdleNum(2D);
            }

            return (baseGold * starMul * perkMul * priceAdjustMul).RoundBelow1K();
        }

        /// <summary> Calls the appropriate function to check how much the player has of a specific loot chest </summary>
        public static IdleNum GetPlayerOwnCount(GardenGame game, LootChest chest) {
            IdleNum ownCount = IdleNum.zero;

            // BaseGameExt handles the shared spec types; any exception from it falls through to
            // the garden cases below, chosen by chest.specType.
            try {
                ownCount = BaseGameExt.GetPlayerOwnCount(game, chest);
            } catch {
                if (chest.specType == SpecType.BATTLEPASS_UNIT) {
                    ownCount = IdleNum.zero;
                    BattlePassDef def = BattlePassDef.GetById(game.battlePassManager.battlePassId);
                    // A battle-pass unit counts as one owned only while the current pass is active
                    // and the premium level is above 0.
                    if (def?.IsActive() == true && game.battlePassManager.GetPremiumLvl(true) > 0) {
                        ownCount = IdleNum.one;
                    }
                } else if (chest.specType == SpecType.BATTLEPASS_PACK) {
                    ownCount = IdleNum.zero;
                } else if (chest.specType == SpecType.LootBox) {
                    // The player holds loot boxes as the keys that open them.
                    ownCount = IdleNum.zero;
                    // Every loot-box key type whose KeyToLootboxTemplateId equals the chest's
                    // dropType is added in, so several key types for one box are summed.
                    foreach (SpecType keyType in SpecTypeExt.GetLootBoxTypes()) {
                        if (keyType.KeyToLootboxTemplateId() == chest.dropType) {
                            ownCount += game.GetResourceCount(keyType);
                        }
                    }
                } else if (chest.specType == SpecType.MERGE_ITEM) {
                    // The player holds merge items on the event's board and in its queue, where a granted one goes.
                    ownCount = new IdleNum(game.mergeEventManager.board.GetAll().Count(item => item.templateId == chest.dropType) + game.mergeEventManager.queuedItems.Count(id => id == chest.dropType));
                } else {
                    // Unknown types are logged and counted as zero, not rethrown.
                    global::SkyDebug.LogError($"[BaseGameExt].GetPlayerOwnCount Unsupported spec type: {chest.specType}");
                }
            }

            return ownCount;
        }

        /// <summary> Calls the appropriate function to check whether the player has enough of a specific requirement type </summary>
        public static bool IsHaveEnough(GardenGame game, LootChest chest) {
            // A null requirement counts as met.
            if (chest == null) {
                return true;
            }

            // Every crop floor must exist and have a display level (lvl + 1) of at least dropLvl;
            // one missing or too-low crop floor fails the requirement.
            if (SpecType.QUEST_REQUIREMENT == chest.specType) {
				GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
				int numFloors = gardenTemplate.GetNumFloors();
				for (int i = 0; i < numFloors; i++) {
					FloorDef floorDef = gardenTemplate.GetFloorDefByIndex(i);
					if (floorDef is CropFloorDef) {
						Floor floor = game.floorManager.GetFloor(floorDef.defId);
						if (floor == null || floor.lvl + 1 < chest.dropLvl) {
							return false;
						}
					}
				}
				return true;
            } else if (SpecType.PRESTIGE_QUEST_COMPLETED == chest.specType) {
                return game.questManager.questsCompleted >= chest.dropLvl;
            } else if (SpecType.PRESTIGE_CHAP_SUBCHAP == chest.specType) {
                int playerSelectedMainChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAP);
                int playerSelectedSubChap = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SUB_CHAP);
                int tgtMainChap = System.Convert.ToInt32(chest.prop1);
                int tgtSubchap = System.Convert.ToInt32(chest.prop2);

                // (main, sub) chapters are compared in order: main 2 sub 0 meets a target of 1/5,
                // while main 1 sub 4 does not.
                return playerSelectedMainChap > tgtMainChap || (playerSelectedMainChap == tgtMainChap && playerSelectedSubChap >= tgtSubchap);
            } else if (SpecType.CROP_LEVEL_TOTAL == chest.specType) {
                // The required total is capped at the garden's reachable maximum, so a requirement
                // of 300 on a garden whose maximum is 250 needs only 250.
                int cappedReqTotalLvl = Mathf.Min(GetCurrentMaxTotalCropsLevel(game), (int) chest.dropLvl);
                return GetCurrentTotalCropsLevel(game) >= cappedReqTotalLvl;
            } else if (SpecType.GARDEN_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.GARDEN_CURRENCY_LAST) {
                return game.gardenResourceManager.Get(chest.specType) >= chest.dropCount;
            } else if (SpecType.META_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.META_CURRENCY_LAST) {
                return game.metaResourceManager.Get(chest.specType) >= chest.dropCount;
            }
            return BaseGameExt.IsHaveEnough(game, chest);
        }

        /// <summary> Deducts the cost of a specific requirement type from the player's resources </summary>
        public static void ConsumeCost(GardenGame game, LootChest chest, AnalyticsSource src = AnalyticsSource.NULL, string secondaryContext = null) {
            if (chest == null) {
                return;
            }

            // Affordability is checked before any change, so an unaffordable cost throws with all
            // balances untouched. Each supported family is deducted by passing the negated amount,
            // with the analytics source, to ModifyResourceCount.
            if (!game.IsHaveEnough(chest)) {
                throw new UnityException("[GardenGameExt].ConsumeCost insufficient resources: " + chest);
            }

            if (SpecType.GARDEN_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.GARDEN_CURRENCY_LAST) {
                game.ModifyResourceCount(chest.specType, IdleNum.zero - chest.dropCount, src, secondaryContext);
            } else if (SpecType.META_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.META_CURRENCY_LAST) {
                game.ModifyResourceCount(chest.specType, IdleNum.zero - chest.dropCount, src, secondaryContext);
            } else if (SpecTypeExt.IsMergeCurrency(chest.specType)) {
                game.ModifyResourceCount(chest.specType, IdleNum.zero - chest.dropCount, src, secondaryContext);
            } else {
                // Any other spec type throws here, even if the affordability check accepted it.
                throw new UnityException("[GardenGameExt].ConsumeCost unsupported specType: " + chest.specType);
            }
        }

        /// <summary>
        /// Applies one reward chest by its spec type; null chests are ignored and unsupported types
        /// throw. Counts that must be whole (energy, decor, shards, battle-pass points, pet food)
        /// go through IdleNumUtil.RoundToInt.
        /// </summary>
        public static void GrantLoot(GardenGame game, LootChest chest, AnalyticsSource src = AnalyticsSource.NULL, string secondaryContext = null) {
            if (chest == null) {
                return;
            }

            if (SpecType.FLOOR_STAFF == chest.specType) {
                Floor floor = game.floorManager.GetFloor(chest.dropType);
                // For FLOOR_STAFF, dropType is a floor id and dropLvl, not dropCount, is the
                // number of staff added.
                floor.staffCount += (int) chest.dropLvl;
                floor.ModelEventStaffCountChanged?.Invoke(EventDataPool.instance.GetModelEventStaffCountChangedData(floor.floorId));
            } else if (SpecType.GARDEN_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.GARDEN_CURRENCY_LAST) {
                game.ModifyResourceCount(chest.specType, chest.dropCount, src, secondaryContext);
            } else if (SpecType.META_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.META_CURRENCY_LAST) {
                game.ModifyResourceCount(chest.specType, chest.dropCount, src, secondaryContext);
            } else if (SpecType.PERK_FIRST < chest.specType && chest.specType < SpecType.PERK_LAST) {
                // Perk rewards mark the perk OWNED at level dropLvl through UpdateMetaPerk, which
                // raises ModelEventPerkStatusChanged when anything changed.
                game.UpdateMetaPerk(chest.dropType, PerkStatus.OWNED, (int) chest.dropLvl);
            } else if (chest.specType == SpecType.MERGE_ENERGY) {
                game.mergeEventManager.ModifyEnergy(Miraren.Util.IdleNumUtil.RoundToInt(chest.dropCount));
            } else if (SpecType.MERGE_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.MERGE_CURRENCY_LAST) {
                game.ModifyResourceCount(chest.specType, chest.dropCount, src, secondaryContext);
            } else if (SpecType.OUTFIT_DECOR == chest.specType) {
                game.ModifyHouseDecorOwnedCount(chest.dropType, Miraren.Util.IdleNumUtil.RoundToInt(chest.dropCount));
            } else if (SpecType.OUTFIT_SHARD == chest.specType) {
                game.ModifyOutfitShardCount(chest.dropType, Miraren.Util.IdleNumUtil.RoundToInt(chest.dropCount));
            } else if (SpecType.WORKSHOP_CURRENCY_FIRST < chest.specType && chest.specType < SpecType.WORKSHOP_CURRENCY_LAST) {
                game.ModifyResourceCount(chest.specType, chest.dropCount, src, secondaryContext);
            } else if (SpecType.HOUSE_SKIN == chest.specType) {
				HouseGameExt.UnlockSkin(game, chest.dropType);
			} else if (chest.specType == SpecType.BATTLEPASS_POINT) {
				game.BattlePassModifyPoints(Miraren.Util.IdleNumUtil.RoundToInt(chest.dropCount), null);
				return;
            } else if (SpecType.MERGE_ITEM == chest.specType) {
                game.mergeEventManager.QueueAddItem(chest.dropType);
            } else if (SpecType.PET_FOOD == chest.specType) {
                game.petEventManager.ModPetFood(Miraren.Util.IdleNumUtil.RoundToInt(chest.dropCount));
            } else if (SpecType.BATTLEPASS_PACK == chest.specType || SpecType.BATTLEPASS_UNIT == chest.specType) {
				// do nothing!!!
			} else {
                throw new UnityException("[GardenGameExt].GrantLoot unsupported specType: " + chest.specType);
            }
        }

        // other functions

        public static bool IsHaveFloorUnlocked(GardenGame game) {
            // True when any floor after index 0 is unlocked; EnsureFirstCropUnlockAffordable tops
            // up coins only on a false result.
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            int numFloors = gardenTemplate.GetNumFloors();
            // skip base lounge floor
            for (int i = 1; i < numFloors; i++) {
                FloorDef floorDef = gardenTemplate.GetFloorDefByIndex(i);
                if (game.IsFloorUnlocked(floorDef.defId)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary> Utility to get the current cost of unlocking a specific type of floor based on the game's difficulty and the relevant garden template. There is no such
        /// thing for floor upgrade costs as they are defined by the floor, and they are only dependent on the floor's current level.</summary>
        public static IdleNum GetFloorUnlockCost(string gardenTemplateId, string floorId, int gardenLvl) {
            // An id not in the template throws here, while GetFloorLvlUpCost returns zero for the
            // same case.
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(gardenTemplateId).GetFloorDefById(floorId);
            if (floorDef == null) {
                throw new UnityException("[GardenGameExt].GetUnlockCost in " + gardenTemplateId + " does not have floorDef: " + floorId);
            }

            IdleNum difficultyCostMul = CalcDifficultyCostMul(gardenLvl);

            IdleNum cost = floorDef.GetUnlockCost(difficultyCostMul);

            return cost;
        }

        /// <summary>
        /// Unlocked means a Floor exists with lvl 0 or higher.
        /// </summary>
        public static bool IsFloorUnlocked(GardenGame game, string floorId) {
            Floor floor = game.floorManager.GetFloor(floorId);
            if (floor == null) {
            	return false;
            }
            return floor.lvl >= 0;
        }

        /// <summary>
        /// Checks in order: not already unlocked, then the previous-floor requirement, then the
        /// coin balance when checkCost is set. With manual upgrades off, the floor at index 3 needs
        /// index 2 unlocked, while the floor at index 1 passes because index 0 is the lounge.
        /// </summary>
        public static bool IsCanUnlockFloor(GardenGame game, string floorId, bool checkCost) {
            if (IsFloorUnlocked(game, floorId)) {
                return false;
            }

            bool isPassedPrevReq = true;
			// With the manual-upgrade config on, floors may be unlocked in any order.
			if(Miraren.Util.Config.ConfigUtilExt.IsUpgradeManual())
			{
				isPassedPrevReq = true;
			}
			else
			{
				GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
				int index = gardenTemplate.GetFloorIndex(floorId);
				FloorDef prevFloor = gardenTemplate.GetFloorByIndex(index - 1);
				// A null previous floor is treated like the lounge and sets no prerequisite.
				if(prevFloor == null || prevFloor is LoungeFloorDef)
				{
					isPassedPrevReq = true;
				}
				else
				{
					isPassedPrevReq = IsFloorUnlocked(game, prevFloor.defId);
				}
			}

            if (!isPassedPrevReq) {
                     return false;
            }

            if (checkCost) {
                // Cost is the difficulty-scaled GetFloorUnlockCost at the current garden level;
                // holding exactly the cost is enough.
                IdleNum cost = GetFloorUnlockCost(game.gardenTemplateId, floorId, game.gardenLvl);
                if (game.GetResourceCount(SpecType.TOKEN_CURRENCY) < cost) {
                    isPassedPrevReq = false;
                }
            }

            return isPassedPrevReq;
        }

        /// <summary>
        /// Moves a locked floor to lvl 0 and raises ModelEventFloorLvlUp from -1 to 0, throwing if
        /// it is already unlocked. No currency is deducted here; a caller that charges for the
        /// unlock must do so itself.
        /// </summary>
        public static void UnlockFloorOnly(GardenGame game, string floorId) {
            if (IsFloorUnlocked(game, floorId)) {
                throw new UnityException("[GardenGameExt].UnlockFloorOnly floor is already unlocked " + game.gardenTemplateId + " floorId: " + floorId);
            }

            Floor floor = game.floorManager.GetFloor(floorId);
            floor.lvl = 0;

            game.ModelEventFloorLvlUp?.Invoke(EventDataPool.instance.GetModelEventFloorLvlUpData(floorId, -1, 0, null));
        }

        /// <summary>
        /// Writes the target level directly, so it can skip several levels. It throws when the
        /// floor is locked or the target reaches the template's max-level value; with a cap value
        /// of 50 the highest raw level is 49. No cost is charged and no event is raised here.
        /// </summary>
        public static void FloorLvlUpOnly(GardenGame game, string floorId, int tgtNewLvl) {
            if (!IsFloorUnlocked(game, floorId)) {
                throw new UnityException("[GardenGameExt].FloorLvlUpOnly in " + game.gardenTemplateId + " floor: " + floorId + " is not yet unlocked");
            }

            Floor floor = game.floorManager.GetFloor(floorId);
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            if (tgtNewLvl >= (int) gt.gardenMaxLvlType) {
                throw new UnityException($"[GardenGameExt].FloorLvlUpOnly in {game.gardenTemplateId} floor: {floorId} floorLvl {floor.lvl} is already max");
            }

            int oldLvl = floor.lvl;
            floor.lvl = tgtNewLvl;
        }

        /// <summary>
        /// Builds star-up rewards as separate one-unit chests. First comes one gem plus one per
        /// race bonus gem, or a single honey under either of two config flags. Then one race-point
        /// chest per point while a live event is active and the race is unlocked, then one
        /// merge-energy chest per energy bonus. Example: 2 bonus gems, 3 points and no energy give
        /// 3 gem chests and 3 race-point chests.
        /// </summary>
        public static LootChest[] GetFloorStarUpReward(GardenGame game, int newStarLvl) {
			List<LootChest> reward = new List<LootChest>();

			bool useHoneyBonusReward = ConfigUtilExt.IsJune2026_LessFreeGems() || ConfigUtilExt.IsAugust2026_ManyToLowGems();
			if(!useHoneyBonusReward)
			{
	            LootChest onceStarBonusGems = LootChest.ChestGems(1);
	            reward.Add(onceStarBonusGems);

				int numExtraGemStars = RaceGardenAISubControllerExt.GetRaceBonusGemsPerStar(game);
				for(int i = 0; i < numExtraGemStars; i++)
				{
					LootChest rewardGems = LootChest.ChestGems(1);
					reward.Add(rewardGems);
				}
			}
			else
			{
	            LootChest onceStarBonusHoney = LootChest.ChestHoney(1);
	            reward.Add(onceStarBonusHoney);
			}

			if(LiveEventDef.GetActive() != null && RaceGardenAISubControllerExt.IsRaceUnlocked(game))
			{
				int numRacePointsStars = RaceGardenAISubControllerExt.GetRacePointsOnStarUp(game);
				for(int i = 0; i < numRacePointsStars; i++)
				{
					reward.Add(LootChest.ChestRacePoints(1));
				}
			}

			int energyBonusStars = MergeHouseAISubControllerExt.GetEnergyOnStarUp(game);
			if(energyBonusStars > 0)
			{
				for(int i = 0; i < energyBonusStars; i++)
				{
					reward.Add(LootChest.ChestMergeEnergy(1));
				}
			}

			return reward.ToArray();
		}

        /// <summary>
        /// Marks perk index tgtIndex of the given type as unlocked on the floor and raises
        /// ModelEventFloorPerkLvlUp with -1 as the old value. Throws on a missing floor def or an
        /// index past the perk defs of that type; it does not check earlier indices and charges no
        /// cost.
        /// </summary>
        public static void FloorLvlUpPerkOnly_Manual(GardenGame game, string floorId, SpecType perkType, int tgtIndex) {
            Floor floor = game.floorManager.GetFloor(floorId);
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            FloorDef fd = gt.GetFloorDefById(floorId);
            if (fd == null) {
                throw new UnityException("[GardenGameExt].FloorLvlUpPerkOnly in " + game.gardenTemplateId + " floorDef not found: " + floorId);
            }

            PerkDef[] perkTypeDefs = fd.GetPerkDefBySpecType(perkType);
            if (tgtIndex >= perkTypeDefs.Length) {
                throw new UnityException($"[GardenGameExt].FloorLvlUpPerkOnly in {game.gardenTemplateId} with floorId: {floorId} tgtNewLvl: {tgtIndex} exceeds max lvl");
            }

            floor.SetPerkUnlockedManual(perkType.ToString(), tgtIndex);

            game.ModelEventFloorPerkLvlUp?.Invoke(EventDataPool.instance.GetModelEventFloorPerkLvlData(floorId, perkType, -1, tgtIndex));
        }

        // utilities
        public static int CalcNumGardenersForFloor(GardenGame game, string floorId) {
           GardenTemplate gt = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
           if (gt == null) {
               return 0;
           }

           FloorDef fd = gt.GetFloorDefById(floorId);
           if (fd == null) {
               return 0;
           }

           if (fd is LoungeFloorDef) { // there's no room for other gardeners
               return 0;
           }

           if (!game.IsFloorUnlocked(floorId)) {
               return 0;
           }

           Floor floor = game.floorManager.GetFloor(floorId);
           if (floor.staffId == null) {
               return 0; // not unlocked
           }

           int numGardeners = 1; // default is one gardener per crop
		   PerkDef[] assignPerkDef = fd.GetPerkDefBySpecType(SpecType.STAFF_MAX_CAP);
           for (int i = 0; i < assignPerkDef.Length; i++) {
               bool isPerkUnlocked = floor.IsPerkUnlockedManual(assignPerkDef[i].perk.specType.ToString(), i);
               if (isPerkUnlocked) {
                   numGardeners += Miraren.Util.IdleNumUtil.RoundToInt(assignPerkDef[i].perk.dropCount);
               }
           }

           return numGardeners;
        }

        /// <summary>
        /// Counts every unlocked floor in the template, including the lounge at index 0 when it is
        /// unlocked, unlike GetCurrentTotalCropsLevel, which skips lounge floors.
        /// </summary>
        public static int CalcNumFloorsUnlocked(GardenGame game) {
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
            int numFloors = gt.GetNumFloors();
            int numFloorsUnlocked = 0;
            for (int i = 0; i < numFloors; i++) {
                FloorDef fd = gt.GetFloorByIndex(i);
                bool unlocked = IsFloorUnlocked(game, fd.defId);
                if (unlocked) {
                    numFloorsUnlocked++;
                }
            }
            return numFloorsUnlocked;
        }

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array show on the floor.
        /// </summary>
        public static void SetFloorStaffChoices(GardenGame game, string floorId, LootChoice[] staffChoices) {
            Floor f = game.floorManager.GetFloor(floorId);
            f.staffChoice = staffChoices;
            game.ModelEventFloorStaffChoicesChanged?.Invoke(EventDataPool.instance.GetModelEventFloorStaffChoicesChangedData(floorId, staffChoices));
        }

        /// <summary>
        /// Cost of the next single level from the floor's current lvl; a missing floor costs zero.
        /// </summary>
        public static IdleNum GetFloorLvlUpCost(GardenGame game, string floorId) {
            Floor floor = game.floorManager.GetFloor(floorId);
            if (floor == null) {
                return IdleNum.zero;
            }
            return GetFloorLvlUpCost(game, floorId, floor.lvl, 1);
        }

        // NOTE: this function completely ignores the status of the floor (i.e. supports floors that have NOT been unlocked)
        public static IdleNum GetFloorLvlUpCost(GardenGame game, string floorId, int floorLvl, int lvlDelta) {
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorDefById(floorId);
            if (floorDef == null) {
                return IdleNum.zero;
            }
            IdleNum costSum = IdleNum.zero;
            // Each level's base cost is scaled by difficulty and rounded before summing, so
            // floorLvl 3 with lvlDelta 2 adds the rounded costs at levels 3 and 4; a lvlDelta of 0
            // or less returns zero.
            for (int i = 0; i < lvlDelta; i++) {
                IdleNum baseCost = floorDef.GetBaseCostAtLvl(floorLvl + i);
                IdleNum difficultyCostMul = CalcDifficultyCostMul(game.gardenLvl);
                IdleNum cost = (baseCost * difficultyCostMul).RoundBelow1K();
                costSum += cost;
            }
            return costSum;
        }

        /// <summary>
        /// An out-of-range level returns IdleNum.max_value, which no balance reaches and which
        /// sorts after every real cost.
        /// </summary>
        public static IdleNum GetPerkUpgradeCostWithDifficulty(GardenGame game, string floorId, SpecType perkSpecType, int tgtLvl) {
            IdleNum difficultyCostMul = CalcDifficultyCostMul(game.gardenLvl);
            PerkDef[] perkDefs = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorDefById(floorId).GetPerkDefBySpecType(perkSpecType);
            if (tgtLvl < 0 || tgtLvl >= perkDefs.Length) {
                return IdleNum.max_value;
            }
            // The perk's cost dropCount is scaled by the same garden-level difficulty multiplier
            // as floor costs and then rounded.
            IdleNum cost = (perkDefs[tgtLvl].cost.dropCount * difficultyCostMul).RoundBelow1K();
            return cost;
        }

        /// <summary>
        /// Creates the perk when missing, taking its previous state as LOCKED at level -1. It then
        /// writes status, level and custom vars, and raises ModelEventPerkStatusChanged only if
        /// status, level or a var changed. The event carries old and new status only, so a
        /// level-only change is reported with equal statuses.
        /// </summary>
        public static void UpdateMetaPerk(GardenGame game, string perkId, PerkStatus status, int lvl, params KeyValueGeneric[] customVars) {
            PerkStatus oldStatus = PerkStatus.LOCKED;
            int oldLvl = -1;
            Miraren.AdorableGarden.Template.PerkTemplate perkTemplate = Miraren.AdorableGarden.Template.PerkTemplate.GetTemplateById(perkId);
            PerksManager perksManager = game.metaPerksManager;
            Perk perk = perksManager.GetPerk(perkId);
            if (perk != null) {
                oldStatus = perk.status;
                oldLvl = perk.lvl;
            } else {
                perk = perksManager.GetOrAddPerk(perkId);
            }
            perk.status = status;
            perk.lvl = lvl;

            bool shouldNotify = false;
            if (customVars != null) {
                foreach (KeyValueGeneric pair in customVars) {
                    // A var counts as changed when the perk has no var table, lacks the key, or
                    // holds a value that the object != operator reports as different; every var is
                    // written either way.
                    if (perk.customVars == null || !perk.customVars.ContainsKey(pair.key) || perk.customVars[pair.key] != (object) pair.value) {
                        shouldNotify = true;
                    }
                    perk.SetVar(pair.key, pair.value);
                }
            }

            if (oldStatus != status || shouldNotify || oldLvl != lvl) {
                game.ModelEventPerkStatusChanged?.Invoke(EventDataPool.instance.GetModelEventPerkStatusChangedData(perkId, oldStatus, status));
            }
        }

        /// <summary>
        /// Two caches live on GardenGame. perkUpgradeOptionsAvailable holds every manual perk not
        /// yet unlocked, across the lounge and all crop floors, sorted by ascending cost, and
        /// perkUpgradeOptionsShort holds its first 35 entries. Each list is rebuilt only while it
        /// is null, so results reflect unlocks and costs as of the last rebuild.
        /// </summary>
        public static List<AutoUpgradeOption> GetManualPerkList(GardenGame game) {
            if (game.perkUpgradeOptionsAvailable == null) {
                List<AutoUpgradeOption> result = new List<AutoUpgradeOption>();
                GardenTemplate gt = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
                Floor floor = game.floorManager.GetFloor("LoungeFloorDef");

                GenManualPerkListByPerk(game, floor, gt.loungeFloorDef.perkDefsMvSpd, result);

                GenManualPerkListByPerk(game, floor, gt.loungeFloorDef.perkDefMaxCoins, result);

                foreach (CropFloorDef cfd in gt.cropFloorDefs) {
                    floor = game.floorManager.GetFloor(cfd.defId);

                    GenManualPerkListByPerk(game, floor, cfd.perkDefsHarvestSpd, result);

                    GenManualPerkListByPerk(game, floor, cfd.perkDefsValue, result);

                    GenManualPerkListByPerk(game, floor, cfd.perkDefsStaff, result);
                }

                // sort by lowest cost
                result.Sort((AutoUpgradeOption opt1, AutoUpgradeOption opt2) =>
                {
                    IdleNum diff = opt1.cost - opt2.cost;
                    if (diff < IdleNum.zero) {
                        return -1;
                    } else if (diff > IdleNum.zero) {
                        return 1;
                    } else {
                        return 0;
                    }
                });

                game.perkUpgradeOptionsAvailable = result;
            }

            if (game.perkUpgradeOptionsShort == null) {
                // Take(35) yields the whole list when it has fewer entries.
                game.perkUpgradeOptionsShort = new List<AutoUpgradeOption>(game.perkUpgradeOptionsAvailable.Take(35));
            }

            return game.perkUpgradeOptionsShort;
        }

        /// <summary>
        /// Adds one option for each perk def whose index is not yet unlocked on the floor; the
        /// index is also the target level for the cost lookup and the upgrade. Null or empty arrays
        /// add nothing.
        /// </summary>
        private static void GenManualPerkListByPerk(GardenGame game, Floor floor, PerkDef[] perkDefs, List<AutoUpgradeOption> toAdd) {
            if (perkDefs == null || perkDefs.Length == 0) {
                return;
            }

            for (int perkDefIndex = 0; perkDefIndex < perkDefs.Length; perkDefIndex++) {
                if (floor.IsPerkUnlockedManual(perkDefs[perkDefIndex].perk.specType.ToString(), perkDefIndex)) {
                    continue;
                }

                IdleNum cost = GetPerkUpgradeCostWithDifficulty(game, floor.floorId, perkDefs[perkDefIndex].perk.specType, perkDefIndex);
                AutoUpgradeOption option;
                option = default(AutoUpgradeOption);
                option.Set(AutoUpgradeType.MANUAL_LVL_UP, perkDefs[perkDefIndex].perk.specType, floor.floorId, perkDefIndex, cost);
                // Name and description are turned into strings when the option is built and kept
                // as strings in the cached list.
                option.name = (string) new StringParamLoc(perkDefs[perkDefIndex].term);
                option.des = (string) PerkUtil.GetGardenPerkDescription(floor.floorId, perkDefs[perkDefIndex].perk);
                toAdd.Add(option);
            }
        }

        /// <summary>
        /// Searches the game-level items first, then each floor's items in floorManager's order,
        /// and returns the first match or null.
        /// </summary>
        public static Item GetItem(GardenGame game, long itemInstanceId) {
            Item item = game.itemsManager.Get(itemInstanceId);
            if (item != null) {
                return item;
            }

            foreach (KeyValuePair<string, Floor> floorPair in game.floorManager.floors) {
                item = floorPair.Value.itemsManager.Get(itemInstanceId);
                if (item != null) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the floor whose item manager holds the item and grants the item's chest, if any,
        /// with the IDLE_SPAWN source. It then removes the item and raises ModelEventItemRemoved
        /// with it. Only floor item managers are searched here.
        /// </summary>
        public static void PickupItem(GardenGame game, long itemInstanceId) {
            Floor floor = null;
            Item item = null;

            foreach (KeyValuePair<string, Floor> floorPair in game.floorManager.floors) {
                item = floorPair.Value.itemsManager.Get(itemInstanceId);
                if (item != null) {
                    floor = floorPair.Value;
                    break;
                }
            }

            // Loot is granted before removal, so listeners to the removal event see the reward
            // already applied.
            if (item.chest != null) {
                GrantLoot(game, item.chest, AnalyticsSource.IDLE_SPAWN);
            }

            floor.itemsManager.RemoveItem(itemInstanceId);

            game.ModelEventItemRemoved?.Invoke(EventDataPool.instance.GetModelEventItemRemovedData(item));

            return;
        }

        /// <summary>
        /// Creates one item at toRoomPos that carries both finalReward and originalReward. It then
        /// raises ModelEventItemBoxOverflow with the start world position and the floor's item box
        /// id, and returns the new instance id.
        /// </summary>
        public static long DropItemBoxOverflow(GardenGame game, string itemTemplateId, string floorId, Vector2 fromWorldPos, Vector2 toRoomPos, LootChest finalReward, LootChest originalReward) {
            Item item = CreateItem(game, itemTemplateId, floorId, toRoomPos, finalReward, originalReward);
            if (item == null) {
                throw new UnityException("[GardenGameExt].DropItemBoxOverflow Error creating item: " + itemTemplateId);
            }

            string itemBoxId = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorDefById(floorId).itemBoxDef.itemBoxId;
            game.ModelEventItemBoxOverflow?.Invoke(EventDataPool.instance.GetModelEventItemBoxOverflowData(floorId, fromWorldPos, itemBoxId, item.instanceId));

            return item.instanceId;
        }

        public static List<long> DropItemBoxMulti(GardenGame game, string itemTemplateId, string floorId, LootChest reward, LootChest originalReward, Vector3 fromWorldPos, List<Vector2> toRoomPosList) {
            if (toRoomPosList == null || toRoomPosList.Count == 0) {
                throw new UnityException("[GardenGameExt].DropItemBoxMulti No target positions provided");
            }

            List<long> result = new List<long>();
            // Only the first item carries reward, so picking up all of them grants it once; every
            // item shares originalReward. Positions pass Vector2 → Vector3 → Vector2 implicitly,
            // which keeps x and y.
            for (int i = 0; i < toRoomPosList.Count; i++) {
                Vector3 toRoomPos = toRoomPosList[i];
                LootChest itemReward = (i == 0) ? reward : null;
                Item item = CreateItem(game, itemTemplateId, floorId, toRoomPos, itemReward, originalReward);
                if (item == null) {
                    // An item that comes back null is left out, so the result can be shorter than
                    // toRoomPosList while the event still receives every position.
                    continue;
                }

                result.Add(item.instanceId);
            }

            string itemBoxId = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId).GetFloorDefById(floorId).itemBoxDef.itemBoxId;
            game.ModelEventItemBoxMultiDrop?.Invoke(EventDataPool.instance.GetModelEventItemBoxMultiDropData(floorId, itemBoxId, result, fromWorldPos, toRoomPosList));

            return result;
        }

        /// <summary>
        /// Capacity is startCapacity plus the dropLvl, not dropCount, of each unlocked
        /// ITEM_BOX_MAX_CAP perk on the floor that owns the box; start 10 with two unlocked perks
        /// of 5 gives 20.
        /// </summary>
        public static int GetItemBoxCapacity(GardenGame gardenGame, string itemBoxId) {
            FloorDef floorDef = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId).GetFloorDefByItemBoxId(itemBoxId);
            int capacity = floorDef.itemBoxDef.startCapacity;
            Floor floor = gardenGame.floorManager.GetFloor(floorDef.defId);

            PerkDef[] itemBoxCapDefs = floorDef.GetPerkDefBySpecType(SpecType.ITEM_BOX_MAX_CAP);
            for (int i = 0; i < itemBoxCapDefs.Length; i++) {
                bool isPerkUnlocked = floor.IsPerkUnlockedManual(itemBoxCapDefs[i].perk.specType.ToString(), i);
                if (isPerkUnlocked) {
                    capacity += (int) itemBoxCapDefs[i].perk.dropLvl;
                }
            }
            return capacity;
        }

        /// <summary>
        /// Replaces the box totals with the given absolute values instead of adding to them, and
        /// reports old and new counts and values with the source position.
        /// </summary>
        public static void UpdateItemBox(GardenGame gardenGame, string floorId, string itemBoxId, int totalNumCoins, IdleNum totalItemValue, Vector2 fromWorldPos) {
            Floor floor = gardenGame.floorManager.GetFloor(floorId);
            ItemBox itemBox = floor.itemBoxManager.GetOrAddItemBox(itemBoxId);

            int oldTotalNumCoins = itemBox.numItems;
            IdleNum oldTotalItemValue = itemBox.totalItemValue;
            itemBox.numItems = totalNumCoins;
            itemBox.totalItemValue = totalItemValue;

            gardenGame.ModelEventItemBoxUpdated?.Invoke(EventDataPool.instance.GetModelEventItemBoxUpdatedData(itemBoxId, oldTotalNumCoins, totalNumCoins, oldTotalItemValue, totalItemValue, fromWorldPos));
        }

        /// <summary>
        /// Pays out totalItemValue as gold through GrantLoot, then empties the box through
        /// UpdateItemBox with zero totals and Vector2.zero; a box worth 0 or less is left
        /// unchanged.
        /// </summary>
        public static void ClaimItemBox(GardenGame gardenGame, string floorId, string itemBoxId) {
            Floor floor = gardenGame.floorManager.GetFloor(floorId);
            ItemBox itemBox = floor.itemBoxManager.GetOrAddItemBox(itemBoxId);

            if ((double) itemBox.totalItemValue <= 0) {
                return;
            }

            LootChest loot = LootChest.ChestGold(itemBox.totalItemValue);
            GrantLoot(gardenGame, loot, AnalyticsSource.IDLE_SPAWN);

            UpdateItemBox(gardenGame, floorId, itemBoxId, 0, IdleNum.zero, Vector2.zero);
        }

        /// <summary>
        /// Throws on an unknown floor or item template; the new item is placed at roomPos on that
        /// floor.
        /// </summary>
        private static Item CreateItem(GardenGame game, string itemTemplateId, string floorId, Vector2 roomPos, LootChest reward, LootChest originalReward) {
            Floor floor = game.floorManager.GetFloor(floorId);
            if (floor == null) {
                throw new UnityException("[GardenGameExt].DropItem Floor not found: " + floorId);
            }

            ItemTemplate itemTemplate = ItemTemplate.GetItemById(itemTemplateId);
            if (itemTemplate == null) {
                throw new UnityException("[GardenGameExt].DropItem itemTemplate not found: " + itemTemplateId);
            }

            Item item = floor.itemsManager.Create(itemTemplateId, null, reward, originalReward);
            item.pos = roomPos;
            return item;
        }

        /// <summary>
        /// Requires as many completed quests as there are cached quests, or zero when none are
        /// cached.
        /// </summary>
        public static LootChest GetPretigeRequirement(GardenGame gardenGame) {
            int questsToComplete = 0;
            if (gardenGame.cachedQuests != null) {
                questsToComplete = gardenGame.cachedQuests.Length;
            }
            return LootChest.ChestQuestCompleted(questsToComplete);
        }

        /// <summary>
        /// Prestige costs zero gold.
        /// </summary>
        public static LootChest GetPrestigeCost(GardenGame gardenGame) {
            return LootChest.ChestGold(IdleNum.zero);
        }

        /// <summary>
        /// Gem and key counts depend on the garden's max-level type, with smaller gem counts when
        /// manual upgrades are on; an unlisted type throws. Example: LVL_100 with manual upgrades
        /// off gives 40 gems and 3 keys; at main chapter 1 the many-to-low-gems config adds 15, for
        /// one gem chest of 55.
        /// </summary>
        public static LootChest[] GetPrestigeRewards(GardenGame gardenGame) {
            GardenTemplate gt = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
            int gemCount = 0;
            int keyCount = 1;
            switch (gt.gardenMaxLvlType) {
                case GardenTemplate.GardenMaxLvlType.LVL_25:
                    gemCount = ConfigUtilExt.IsUpgradeManual() ? 5 : 10;
                    keyCount = 1;
                    break;
                case GardenTemplate.GardenMaxLvlType.LVL_50:
                    gemCount = ConfigUtilExt.IsUpgradeManual() ? 12 : 20;
                    keyCount = 2;
                    break;
                case GardenTemplate.GardenMaxLvlType.LVL_75:
                    gemCount = ConfigUtilExt.IsUpgradeManual() ? 12 : 25;
                    keyCount = 2;
                    break;
                case GardenTemplate.GardenMaxLvlType.LVL_100:
                    gemCount = ConfigUtilExt.IsUpgradeManual() ? 20 : 40;
                    keyCount = 3;
                    break;
                case GardenTemplate.GardenMaxLvlType.LVL_150:
                    gemCount = ConfigUtilExt.IsUpgradeManual() ? 20 : 50;
                    keyCount = 3;
                    break;
                case GardenTemplate.GardenMaxLvlType.LVL_250:
                    gemCount = ConfigUtilExt.IsUpgradeManual() ? 25 : 80;
                    keyCount = 5;
                    break;
                default:
                    throw new UnityException("[GardenGameExt].GetPrestigeRewards Unsupported gardenMaxLvlType:" + gt.gardenMaxLvlType);
            }

            int chapter = gardenGame.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAP);
            int subchapter = gardenGame.playerStatsManager.GetPlayerStat<int>(PlayerStat.SUB_CHAP);
            // Chapter 0, subchapter 0 gets gems but no small keys; the large-key branch below
            // still applies when its config is on.
            if (chapter == 0 && subchapter == 0) { // no keys for first chapter
                keyCount = 0;
            }

			List<LootChest> rewards = new List<LootChest>() { LootChest.ChestGems(gemCount) };
			// At most one key chest is added: the large outfit key replaces the keyCount-based
			// small keys, and the small keys are outfit or regular depending on another config.
			if(ConfigUtilExt.IsRetention1_BigLvls())
			{
				rewards.Add(LootChest.ChestLootboxKeyOutfitLarge(1));
			}
			else if(keyCount > 0)
			{
				if(ConfigUtilExt.IsGear_Outfit())
				{
					rewards.Add(LootChest.ChestLootboxKeyOutfitSmall(keyCount));
				}
				else
				{
					rewards.Add(LootChest.ChestLootBoxKeySmall(keyCount));
				}
			}

			if(ConfigUtilExt.IsAugust2026_ManyToLowGems())
			{
				int bonusGems = GetManyToLowGemsPrestigeBonus(gardenGame);
				LootChest gemChest = null;
				// Bonus gems are merged into an existing CASH_CURRENCY chest when there is one, so
				// the rewards keep a single gem entry.
				foreach(LootChest reward in rewards)
				{
					if(reward.specType == SpecType.CASH_CURRENCY)
					{
						gemChest = reward;
						break;
					}
				}

				if(gemChest != null)
				{
					gemChest.dropCount += (double) bonusGems;
				}
				else
				{
					rewards.Add(LootChest.ChestGems(bonusGems));
				}
			}

			return rewards.ToArray();
        }

		/// <summary>
		/// Prestige gem bonus by main chapter index, from 25 for chapter 0 down to 5 for chapter 3;
		/// later chapters get nothing.
		/// </summary>
		private static readonly int[] CHAPTER_COMPENSATION_GEMS = new int[] {
			25,
			15,
			10,
			5
		};

		/// <summary>
		/// Returns 0 when the config is off or when the main chapter is negative or past the table.
		/// </summary>
		private static int GetManyToLowGemsPrestigeBonus(GardenGame gardenGame)
		{
			if(!ConfigUtilExt.IsAugust2026_ManyToLowGems())
			{
				return 0;
			}

			int playerSelectedMainChap = gardenGame.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAP);
			if(playerSelectedMainChap < 0 || playerSelectedMainChap >= CHAPTER_COMPENSATION_GEMS.Length)
			{
				return 0;
			}

			return CHAPTER_COMPENSATION_GEMS[playerSelectedMainChap];
		}

        /// <summary>
        /// Clamps the stored subchapter into the chapter's range: with 5 subchapters, 7 becomes 4
        /// and -1 becomes 0.
        /// </summary>
        public static int GetCurrentSubChapter(GardenGame gardenGame) {
            int playerSelectedMainChap = gardenGame.playerStatsManager.GetPlayerStat<int>(PlayerStat.MAIN_CHAP);
            int playerSelectedSubChap = gardenGame.playerStatsManager.GetPlayerStat<int>(PlayerStat.SUB_CHAP);
            ChapterTemplate chapterTemplate = ChapterTemplate.GetChapterByIndex(playerSelectedMainChap);

            int curSubChap = Mathf.Clamp(playerSelectedSubChap, 0, chapterTemplate.GetNumSubChaps() - 1);
            return curSubChap;
        }

        public static bool IsCanPrestige(GardenGame gardenGame) {
            //check if we're waiting for some resources
            LootChest req = GetPretigeRequirement(gardenGame);
            // The requirement is checked first; the zero gold cost is checked only if the
            // requirement passes.
            bool isReqReached = IsHaveEnough(gardenGame, req);
            if (!isReqReached) {
                return false;
            }

            LootChest cost = GetPrestigeCost(gardenGame);
            bool isEnoughResources = IsHaveEnough(gardenGame, cost);

            return isEnoughResources;
        }

        // task component

        public static void SetNewQuest(GardenGame gardenGame, Quest newQuest) {
            // The start time uses the server-adjusted clock; a null quest clears the current one
            // and still raises ModelEventQuestNew.
            double serverTimeAdjustedNow = gardenGame.playerStatsManager.GetPlayerStat<double>(PlayerStat.SERVER_TIME_ADJUSTED_NOW);
            gardenGame.questManager.quest = newQuest;
            if(gardenGame.questManager.quest != null)
            {
                gardenGame.questManager.quest.startAt = serverTimeAdjustedNow;
            }
            gardenGame.ModelEventQuestNew?.Invoke(EventDataPool.instance.GetModelEventQuestNewData());
        }

        public static void UpdateQuestProgress(GardenGame gardenGame, IdleNum newProgress) {
            if (gardenGame.questManager.quest == null) {
                return;
            }

            IdleNum oldProgress = gardenGame.questManager.quest.curProgress;
            gardenGame.questManager.quest.curProgress = newProgress;
            // Progress is always stored, but the event fires only when the value changes.
            if (oldProgress != newProgress) {
                gardenGame.ModelEventQuestProgressUpdated?.Invoke(EventDataPool.instance.GetModelEventQuestProgressUpdatedData(oldProgress, newProgress));
            }
        }

        /// <summary>
        /// Checks that each recipe entry can be filled by a distinct, unequipped gear of that
        /// template, without reserving anything; a recipe that lists one template twice needs two
        /// such gears. Throws if the blueprint, its gear template or its recipe is missing or
        /// empty.
        /// </summary>
        public static bool IsCanCraftBlueprint(GardenGame gardenGame, long blueprintGid) {
            Blueprint blueprint = gardenGame.gearManager.GetBlueprint(blueprintGid);
            if (blueprint == null) {
                global::SkyDebug.Log("[GardenGameExt].IsCanCraftBlueprint Failed to find blueprint  with targetGid: " + blueprintGid);
                throw new UnityException("[GardenGameExt].IsCanCraftBlueprint Failed to find blueprint. See Logs for Details");
            }

            GearTemplate targetGearTemplate = GearTemplate.GetById(blueprint.templateId);
            if (targetGearTemplate == null) {
                global::SkyDebug.Log("[GardenGameExt].IsCanCraftBlueprint Failed to find gearTemplate  with templateId: " + blueprint.templateId);
                throw new UnityException("[GardenGameExt].IsCanCraftBlueprint Failed to find gearTemplate. See Logs for Details");
            }

            if (targetGearTemplate.recipe == null || targetGearTemplate.recipe.Length == 0) {
                global::SkyDebug.Log("[GardenGameExt].IsCanCraftBlueprint Failed blueprint has no recipe: " + blueprint.templateId);
                throw new UnityException("[GardenGameExt].IsCanCraftBlueprint Invalid blueprint. See Logs for Details");
            }

            List<long> feederInstanceIds = new List<long>();
            for (int i = 0; i < targetGearTemplate.recipe.Length; i++) {
                string feederTemplateId = targetGearTemplate.recipe[i];
                GearTemplate feederGearTemplate = GearTemplate.GetById(feederTemplateId);
                if (feederGearTemplate == null) {
                    global::SkyDebug.LogWarning("[GardenGameExt].IsCanCraftBlueprint Could not find recipe item: " + feederTemplateId);
                    throw new UnityException("[GardenGameExt].IsCanCraftBlueprint Could not find recipe. See Logs for Details");
                }

                List<long> gearIds = gardenGame.gearManager.GetGearsByTemplateId(feederTemplateId);
                // Candidates are ordered by ascending XP value, so the gear with the least XP is
                // taken first.
                gearIds.Sort((long gid1, long gid2) => {
                    Gear a = gardenGame.gearManager.GetGear(gid1);
                    Gear b = gardenGame.gearManager.GetGear(gid2);

                    IdleNum aXP = feederGearTemplate.GetGearXpValue(a.lvl, a.xp);
                    IdleNum bXP = feederGearTemplate.GetGearXpValue(b.lvl, b.xp);

                    IdleNum diff = aXP - bXP;

                    if ((double) diff < 0) {
                        return -1;
                    } else if ((double) diff > 0) {
                        return 1;
                    } else {
                        return 0;
                    }
                });

                long seriesToUse = -1;
                foreach (long gearId in gearIds) {
                    // Gears already chosen for earlier recipe entries are skipped, so repeated
                    // entries need separate instances.
                    if (feederInstanceIds.Contains(gearId)) {
                        continue;
                    }

                    if (gardenGame.IsGearEquipped(gearId)) {
                        continue;
                    }

                    seriesToUse = gearId;
                    break;
                }

                // With no candidate the value stays -1; an id of 0 or below is also treated as
                // none found.
                if (seriesToUse <= 0) {
                    return false;
                }

                feederInstanceIds.Add(seriesToUse);
            }

            return true;
        }

        /// <summary>
        /// If the last reset was less than SECONDS_PER_DAY ago, the next one is
        /// ServerTimeSubManager.startOfDayInLA plus a day. Otherwise it is the last reset plus a
        /// day, a time already passed.
        /// </summary>
        public static long GetNextDailyStoreResetAt(BaseGame gardenGame) {
            long resetAt = gardenGame.storeManager.lastDailyPurchaseResetAt;
            long serverTimeNow = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            long nextResetAt = 0;
            if (serverTimeNow - resetAt < IdleGameUtil.SECONDS_PER_DAY) {
                DateTimeOffset dateTimeOffset = ServerTimeSubManager.startOfDayInLA;
                nextResetAt = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds() + IdleGameUtil.SECONDS_PER_DAY;
            } else {
                nextResetAt = resetAt + IdleGameUtil.SECONDS_PER_DAY;
            }

            return nextResetAt;
        }

        /// <summary>
        /// Sums the effect of each owned outfit (template present, lvl 0 or higher) for the spec
        /// type. For OUTFIT_CUR_PERK_MULT with the config flag on, each outfit contributes a factor
        /// of 1 + base + levelGain × 0.5 and the product minus 1 is returned. Example: factors 1.2
        /// (base 0.1, now 0.3) and 1.2 (flat 0.2) give 0.44, where summing gives 0.5.
        /// </summary>
        public static IdleNum GetOutfitStats(GardenGame game, SpecType specType, string dropType, int dropLvl) {
			bool isOutfitMultOn = specType == SpecType.OUTFIT_CUR_PERK_MULT &&  ConfigUtilExt.IsOctober2026_OutfitMult();
            IdleNum stats = IdleNum.zero;
            double outfitMultResult = 1;
            foreach (KeyValuePair<string, Outfit> outfitPair in game.outfitManager.outfits) {
                Outfit outfit = outfitPair.Value;
                OutfitTemplate outfitTemplate = OutfitTemplate.GetById(outfit.templateId);
                if (outfitTemplate != null && outfit.lvl >= 0) {
                    IdleNum outfitMul = outfitTemplate.GetEfxMul(outfit.lvl, specType, dropType, dropLvl);
                    stats += outfitMul;

                    if(isOutfitMultOn)
                    {
                      // The level-0 effect is the base, and only the part above it is scaled down.
                      double outfitBase = (double) outfitTemplate.GetEfxMul(0, specType, dropType, dropLvl);
                      double levelGain = ((double) outfitMul) - outfitBase;
                      outfitMultResult *= (1 + outfitBase + levelGain * OUTFIT_MULT_LEVEL_GAIN_SCALE);
                    }
                }
            }
            if(isOutfitMultOn)
            {
              return new IdleNum(outfitMultResult - 1);
            }
            return stats;
        }

		/// <summary>
		/// Seconds left in a one-day window after taskGeneratedAt, or 0 once a full day has passed;
		/// with an 86400-second day, 72000 elapsed leaves 14400.
		/// </summary>
		public static long BattlePassGetSecTillTaskRefresh(GardenGame game)
		{
			long taskGeneratedAt = game.battlePassManager.taskGeneratedAt;
			long nowServerTimeInSec = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
			long timeSinceLastUpdate = nowServerTimeInSec - taskGeneratedAt;
			if(timeSinceLastUpdate >= IdleGameUtil.SECONDS_PER_DAY)
			{
				return 0;
			}
			else
			{
				return MathUtil.Max(IdleGameUtil.SECONDS_PER_DAY - timeSinceLastUpdate, 0);
			}
		}

		/// <summary>
		/// Forwards to liveEventManager and then raises ModelEventRaceJournalUpdated with the
		/// current event id; RemoveJournalEntries below follows the same order.
		/// </summary>
		public static void AddNewRaceEntry(GardenGame game, int pts, int mainChap, int subChap, int floorIndex, int floorLvl) {
			game.liveEventManager.AddNewRaceEntry(pts, mainChap, subChap, floorIndex, floorLvl);
			game.ModelEventRaceJournalUpdated?.Invoke(EventDataPool.instance.GetModelEventRaceJournalUpdatedData(game.liveEventManager.eventId));
		}

		public static void RemoveJournalEntries(GardenGame game, ulong[] toRemove) {
			game.liveEventManager.RemoveJournalEntries(toRemove);
			game.ModelEventRaceJournalUpdated?.Invoke(EventDataPool.instance.GetModelEventRaceJournalUpdatedData(game.liveEventManager.eventId));
		}
    }
}
