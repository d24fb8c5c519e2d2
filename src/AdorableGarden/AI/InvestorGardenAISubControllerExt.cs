/*
 * Spawns and settles the garden's timed visitors. Once the player reaches the unlock point, a
 * countdown on the sub-controller summons an investor at the investor placement. A festival or pet
 * event that wins its chance roll summons a special guest instead. Between investors, move-speed
 * and harvest-speed boost units are spawned whenever their persisted cooldown timers have run out.
 * All state lives outside this class: unit ids, the countdown and no-use counters on the
 * sub-controller, the two IdleTimer cooldowns in persisted vars, and the timers on the two shared
 * meta perks. Claims pay by ad or by gems and then grant loot or equip a perk. Dialog-open and
 * dismiss calls only set the status field of the unit's state.
 */
using System;
using UnityEngine;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.AdorableGarden.Loot;
using Miraren.Ads;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Holds only constants; every method reads and writes the InvestorGardenAISubController it is
    /// given, plus the game's persisted vars, player stats and meta perks.
    /// </summary>
    public static class InvestorGardenAISubControllerExt
    {
        /// <summary>
        /// Seconds between investor spawns in normal play. It is also the unit that scales the
        /// cooldown after a boost goes unused.
        /// </summary>
        private const float INVESTOR_CD = 60f;

        /// <summary>
        /// Gem price for a gem claim, whether of an investor reward or of either speed boost.
        /// </summary>
        public const int CLAIM_GEM_COST = 25;

        /// <summary>
        /// Gem claims pass this to the claim continuation. It doubles the investor chest count, and
        /// it becomes the stored multiplier for a speed boost, where an ad gives 1.75.
        /// </summary>
        public const int GEM_CLAIM_MUL = 2;

        /// <summary>
        /// The admin fast-investor flag shortens the countdown to 5 seconds; otherwise it is
        /// INVESTOR_CD.
        /// </summary>
        private static float GetInvestorCD()
        {
            if(InvestorGardenAISubController.GetAdminIsFastInvestor())
                return 5f;

            return INVESTOR_CD;
        }

        /// <summary>
        /// Persisted var keys under which each boost's spawn cooldown IdleTimer is kept.
        /// </summary>
        public const string PERSIST_VAR_HARVEST_BOOST_CD = "AD_BOOST_HARVEST_SPD_CD";
        public const string PERSIST_VAR_MVSPD_BOOST_CD = "AD_BOOST_MVSPD_CD";
        
        /// <summary>
        /// Seconds added to a boost's remaining perk time when its unit leaves after a claim. It is
        /// also the length given to freshly created cooldown timers.
        /// </summary>
        public const long HARVEST_BOOST_CD = 120L;
        public const long MV_SPD_BOOST_CD = 120L;

        /// <summary>
        /// Resets the investor countdown and creates either cooldown timer that is not saved yet.
        /// This lets the boost step and SetMinCDForBoost read both keys with GetVar; timers already
        /// saved are left as they are.
        /// </summary>
        public static void Initialize(InvestorGardenAISubController subController, LogicContext context)
        {
            subController.secTillInvestor = GetInvestorCD();

            //Legacy Support
            GardenLogicContext gContext = context as GardenLogicContext;
            if(gContext.Game.persistVarsManager.IsHasVar<IdleTimer>(PERSIST_VAR_HARVEST_BOOST_CD) == false)
            {
                // A new timer is set to end 120 seconds after the current server time.
                long serverTimeUtc = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                gContext.Game.persistVarsManager.SetVar(PERSIST_VAR_HARVEST_BOOST_CD, 
                    IdleTimer.Create(serverTimeUtc + MV_SPD_BOOST_CD, MV_SPD_BOOST_CD));
            }

            if(gContext.Game.persistVarsManager.IsHasVar<IdleTimer>(PERSIST_VAR_MVSPD_BOOST_CD) == false)
            {
                long serverTimeUtc = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                gContext.Game.persistVarsManager.SetVar(PERSIST_VAR_MVSPD_BOOST_CD, 
                    IdleTimer.Create(serverTimeUtc + MV_SPD_BOOST_CD, MV_SPD_BOOST_CD));
            }
        }


        /// <summary>
        /// Reports the progress point that unlocks the investor as main chapter, sub chapter and
        /// quest index. The default is sub chapter 2 with quest index -1, which any quest index of
        /// -1 or more passes. The retention config moves the point to quest 6 of chapter 0, sub
        /// chapter 0.
        /// </summary>
        public static void GetInvestorUnlocksAt(out int tgtMainChap, out int tgtSubChap, out int tgtQuestIndex)
        {
            tgtMainChap = 0;
            tgtSubChap = 2;
            tgtQuestIndex = -1;

            if(ConfigUtilExt.IsRetention1_BigLvls())
            {
                tgtMainChap = 0;
                tgtSubChap = 0;
                tgtQuestIndex = 6;
            }
        }

        /// <summary>
        /// Compares current progress with the unlock point field by field: main chapter first, then
        /// sub chapter, then quest index. Example with unlock (0,2,-1): (1,0,0) and (0,3,0) pass on
        /// the higher field, (0,2,5) passes because 5 &gt;= -1, and (0,1,9) fails.
        /// </summary>
        public static bool IsInvestorUnlocked(GardenLogicContext gContext)
        {
            int unlockMainChap;
            int unlockSubChap;
            int unlockQuestIndex;
            GetInvestorUnlocksAt(out unlockMainChap, out unlockSubChap, out unlockQuestIndex);

            int currMainChap = gContext.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CurrentMainChapStage);
            int currSubChap = gContext.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CurrentSubChapStage);
            // The quest index comes from a delegate on the game rather than from a player stat.
            int currQuestIndex = gContext.game.GetQuestIndex.Invoke();

            bool bHasRightMainChap = false;
            if(currMainChap > unlockMainChap)
            {
                bHasRightMainChap = true;
            }
            else if(currMainChap == unlockMainChap)
            {
                if(currSubChap > unlockSubChap)
                {
                    bHasRightMainChap = true;
                }
                else if(currSubChap == unlockSubChap)
                {
                    if(currQuestIndex >= unlockQuestIndex)
                    {
                        bHasRightMainChap = true;
                    }
                }
            }
            return bHasRightMainChap;
        }

        /// <summary>
        /// Periodic entry point; nothing spawns before the unlock. The investor step runs first, so
        /// an investor id it sets is already visible to the boost step, which returns when that id
        /// is above zero.
        /// </summary>
        public static void OnUpdateFourFPS(InvestorGardenAISubController subController, LogicContext context, float deltaTime)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            
            //Check Investor Unlock
            if(IsInvestorUnlocked(gContext) == false)
                return;

            OnUpdateFourFPS_Investor(subController, gContext, deltaTime);
            OnUpdateFourFPS_OtherBoosts(subController, gContext, deltaTime);
        }
        
        /// <summary>
        /// A live boost unit blocks the investor entirely, so the countdown does not advance while
        /// a boost is out.
        /// </summary>
        public static void OnUpdateFourFPS_Investor(InvestorGardenAISubController subController, GardenLogicContext gContext, float deltaTime)
        {
            if(subController.harvestSpdUnitInstanceId > 0L || subController.mvSpdUnitInstanceId > 0L)
                return;

            //investor is in garden
            if(subController.investorInstanceId >= 0L)
            {
                // A non-negative id means an investor was spawned. When its unit can no longer be
                // found, the id goes back to -1 and the countdown restarts.
                Unit investor = (Unit)gContext.game.GetUnit(subController.investorInstanceId);
                if(investor == null)
                {
                    //investor is despawned
                    subController.investorInstanceId = -1;
                    subController.secTillInvestor = GetInvestorCD();
                }

                // Returns whether or not the investor is still present, so the countdown only runs
                // while there is no investor.
                return;
            }

            //Check garden has already unlocked lounges
            if(GardenGameExt.IsHaveFloorUnlocked(gContext.Game) == false)
                return;

            //Waiting till investor cd
            subController.secTillInvestor -= deltaTime;
            // The countdown is reduced before the pause check, so it keeps falling during a pause.
            // The investor then appears on the first unpaused tick once the countdown is at or
            // below zero.
            if(subController.secTillInvestor > 0)
                return;

            //Do not Spawn investor when paused
            if(gContext.Ai.IsPauseLocked)
                return;


            //Create Investor / Festival Summon
            subController.investorInstanceId = SummonInvestorOrSpecialGuest(gContext);

            // Vibrates the device on a spawn only when the player's vibrate setting is on.
            if(gContext.Game.settingsManager.isVibrate)
                Handheld.Vibrate();
            
            // Both the current festival controller and the current pet event controller, when
            // present, are told the new unit id, whichever kind of unit was summoned.
            FestivalController curFestivalController = FestivalController.GetCurFestivalController(gContext.game);
            if(curFestivalController != null)
                curFestivalController.OnSpecialGuestSummoned(gContext, subController.investorInstanceId);
            
            PetEventController curPetEventController = PetEventController.GetCurPetEventController(gContext.game);
            if(curPetEventController != null)
                curPetEventController.OnSpecialGuestSummoned(gContext, subController.investorInstanceId);
        }

        /// <summary>
        /// The festival roll comes first and the pet roll only if it fails; if neither wins, a
        /// plain investor is created. The returned unit instance id becomes investorInstanceId.
        /// </summary>
        private static long SummonInvestorOrSpecialGuest(GardenLogicContext gContext)
        {
            if(IsSummonFestivalSpecialGuest(gContext))
            {
                // The def and controller are fetched again here; IsSummonFestivalSpecialGuest has
                // already checked both for null.
                var def = FestivalDef.GetById(gContext.game.festivalManager.eventId);
                var controller = FestivalController.GetFestivalController(def.eventType);
                
                return gContext.CreateNewFestivalUnit(
                    "LoungeFloorDef",
                    controller.GetFestivalSpecialGuestTemplateId(),
                    LoungeFloorDef.GetInvestorPlacementId()
                );
            }
            else if(IsSummonPetSpecialGuest(gContext))
            {
                var def = PetEventDef.GetById(gContext.game.petEventManager.eventId);
                var controller = PetEventController.GetPetEventController(def.type);
                
                return gContext.CreateNewPetSpecialGuestUnit(
                    "LoungeFloorDef",
                    controller.GetSpecialGuestTemplateId(),
                    LoungeFloorDef.GetInvestorPlacementId()
                );
            }


            return gContext.Ai.CreateNewInvestor();
        }

        /// <summary>
        /// True only when the festival def exists and is active, its controller exists, its chance
        /// is above zero, and a roll in [0,1] is not above the chance. Example: with chance 0.25, a
        /// roll of 0.2 summons the guest and a roll of 0.3 does not.
        /// </summary>
        private static bool IsSummonFestivalSpecialGuest(GardenLogicContext gContext)
        {
            FestivalDef def = FestivalDef.GetById(gContext.game.festivalManager.eventId);
            if(def == null || def.IsActive() == false)
                return false;
            
            FestivalController controller = FestivalController.GetFestivalController(def.eventType);
            if(controller == null)
                return false;
            
            float chance = controller.GetSpecialGuestChance(gContext.game);
            if(chance <= 0f)
                return false;
            
            float r = gContext.game.rng.Range(0f, 1f);
            if(chance >= r)
                return true;

            return false;
        }

        /// <summary>
        /// Same gating as the festival roll, using the pet event def, its controller and its
        /// special-guest chance.
        /// </summary>
        private static bool IsSummonPetSpecialGuest(GardenLogicContext gContext)
        {
            PetEventDef def = PetEventDef.GetById(gContext.game.petEventManager.eventId);
            if(def == null || def.IsActive() == false)
                return false;
            
            PetEventController controller = PetEventController.GetPetEventController(def.type);
            if(controller == null)
                return false;
            
            float chance = controller.GetSpecialGuestChance(gContext.game);
            if(chance <= 0f)
                return false;
            
            float r = gContext.game.rng.Range(0f, 1f);
            if(chance >= r)
                return true;

            return false;
        }
        
        /// <summary>
        /// Builds the reward once and stores it on the investor's reward state, so every later call
        /// returns the same chest. ClaimInvestorReward reads that stored chest and rejects a claim
        /// when none exists. Throws if the investor is missing or not in its reward state.
        /// </summary>
        public static LootChest GetOrGenInvestorReward(InvestorGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            Unit investor = (Unit)gContext.game.GetUnit(subController.investorInstanceId);
            if(investor == null)
                throw new UnityException("[InvestorGardenAISubController].GetOrGenInvestorReward Invalid Investor!");

            if((investor.unitState is UnitStateInvestorReward) == false)
                throw new UnityException("[InvestorGardenAISubController].GetOrGenInvestorReward investor must be in investorReward state");

            UnitStateInvestorReward investorState = investor.unitState as UnitStateInvestorReward;
            if(investorState.cachedReward == null)
            {
                // The gem chance comes from a heart-level perk. A roll at or below it gives a
                // 6-gem chest, otherwise a gold chest. Example: chance 0.1 with roll 0.05 gives
                // gems; chance 0 always gives gold.
                float gemsChance = (float) (double)(gContext.Game.GetHeartLvlPerkValue(SpecType.HeartInvestorGemsChance_investorGemsChance));
                float r = gContext.game.rng.Range(0f, 1f);
                LootChest reward = null;
                if(gemsChance > 0f && r <= gemsChance)
                {

                    reward = LootChest.ChestGems(6);
                }
                else
                {

                    reward = GenInvestorGoldReward(subController, gContext);
                }
                investorState.cachedReward = reward;
            }

            return investorState.cachedReward;
        }

        /// <summary>
        /// Adds up, over unlocked floors only, each floor's crop harvest value times a factor from
        /// the table. Index 0 is skipped, and floor N uses entry N-1, clamped to the last entry.
        /// Example with the default table: floors 1 and 2 with harvest values 100 and 200 give
        /// 100*30 + 200*15 = 6000; floor 3 uses 11.25, and floor 12 and above use 2.
        /// </summary>
        public static IdleNum CalcBaseGoldReward(GardenLogicContext gContext)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
            IdleNum gardenValue = IdleNum.zero;
            
            float[] divValueArr = new float[]
            {
                30f,
                15f,
                15f * 0.75f,
                15f * 0.5f,
                6.25f,
                5f,
                4f,
                3.5f,
                3f,
                2.5f,
                2.25f,
                2f,
            };

            // The better-investor config swaps in a table with the same first two factors and
            // larger ones after them. For example, floor 4 uses 11 instead of 7.5.
            if(ConfigUtilExt.GetIsBetterInvestor())
            {
                divValueArr = new float[]
                {
                    30f,
                    15f,
                    15f * 0.8f,
                    11f,
                    10f,
                    9f,
                    8f,
                    7f,
                    6f,
                    5.5f,
                    5f,
                    4.5f,
                };
            }
            
            for(int floorIndex = 1; floorIndex < gardenTemplate.GetNumFloors(); floorIndex++)
            {
                var floorDef = gardenTemplate.GetFloorByIndex(floorIndex);
                if(gContext.Game.IsFloorUnlocked(floorDef.defId) == false)
                    continue;

                IdleNum harvestValue = gContext.Game.GetCropHarvestValue(floorDef.defId);
                // Clamping keeps gardens with more floors than table entries in bounds by reusing
                // the last factor.
                int divValueIndex = Mathf.Min(floorIndex - 1, divValueArr.Length - 1);
                IdleNum lit = harvestValue * (double) divValueArr[divValueIndex];

                gardenValue += lit;
            }
            return gardenValue;
        }
        
        /// <summary>
        /// Gold reward is the base sum times the PriceMul idle stat times the heart gold-boost
        /// perk, then rounded by RoundBelow1K. Example: base 6000, PriceMul 2 and boost 1.5 give
        /// 18000 before rounding.
        /// </summary>
        public static LootChest GenInvestorGoldReward(InvestorGardenAISubController subController, GardenLogicContext gContext)
        {
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
            IdleNum gardenValue = CalcBaseGoldReward(gContext) * gContext.Game.idleStatsManager.GetOrAdd(IdleStatsType.PriceMul).GetValue();

            IdleNum goldBoost = gContext.Game.GetHeartLvlPerkValue(SpecType.HeartInvestorGoldBoost_investorGoldBoost);
            return LootChest.ChestGold(IdleNumUtil.RoundBelow1K(gardenValue * goldBoost));
        }

        /// <summary>
        /// A negative claimState rejects the claim, 2 pays with gems, and any other value plays an
        /// ad. doneCallback receives either an error string with a null chest, or null with the
        /// chest that was granted.
        /// </summary>
        public static void ClaimInvestorReward(InvestorGardenAISubController subController, LogicContext context, int claimState, Action<string, LootChest> doneCallback)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            Unit unit = context.game.GetUnit(subController.investorInstanceId);
            if(unit == null)
            {
                doneCallback("Invalid Unit", null);
                return;
            }

            if(claimState < 0)
            {
                doneCallback("No Claim", null);
                return;
            }

            UnitStateInvestorReward unitState = unit.unitState as UnitStateInvestorReward;
            if(unitState == null || unitState.cachedReward == null)
            {
                doneCallback("Invalid State", null);
                return;
            }

            // Builds a new chest from the cached one and scales its count by the multiplier before
            // granting it. Example: a cached 18000 gold becomes 36000 for a gem claim and stays
            // 18000 for an ad. It then marks the state finished, reapplies it to the unit, and
            // calls back before counting the claim in player stats.
            Action<float> OnContinue = (mul) =>
            {
                //Grant Reward
                LootChest rewardLootChest = new LootChest(unitState.cachedReward);
                rewardLootChest.dropCount *= new IdleNum((double) mul);
                gContext.Game.GrantLoot(rewardLootChest, AnalyticsSource.InvestorReward);
                unitState.status = (int)UnitStateInvestorReward.EnumStatus.ClaimBuyAcquireGoldFinish;
                unit.SetUnitState(unitState);

                doneCallback(null, rewardLootChest);

                gContext.game.ModifyPlayerStatInt(PlayerStat.SpawnedInvestorBonusGoldCount, 1);
            };

            // When the gem check fails, possibly after opening the store, the claim stops before
            // any gems are charged. Otherwise the gems are consumed before the reward is granted.
            if(claimState == 2)
            {
                //Gem purchase
                if(ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.game, context.view, LootChest.ChestGems(CLAIM_GEM_COST)) == false)
                {
                    doneCallback("Insufficient Cost", null);
                    return;
                }

                ((GardenGame) context.game).ConsumeCost(LootChest.ChestGems(CLAIM_GEM_COST), AnalyticsSource.InvestorGemPurchase);
                OnContinue(GEM_CLAIM_MUL);
            }
            else
            {
                MetaManager.instance.GetSubManager<SkyAdsSubManager>();

                // The ad result arrives through a callback, so the reward is granted only after
                // the ad finishes.
                context.ai.WatchAd("Investor", (state) =>
                {
                    // A failed ad grants nothing and leaves the investor state as is.
                    if(state != AdViewState.Success)
                    {
                        doneCallback("Ad view failed", null);
                        return;
                    }

                    OnContinue(1);
                });
            }

        }

        /// <summary>
        /// Marks the investor's reward state as visible in a dialog; it does nothing if the unit is
        /// missing or in another state.
        /// </summary>
        public static void OnInvestorClaimDialogOpen(InvestorGardenAISubController subController, LogicContext context)
        {
            Unit investor = context.game.GetUnit(subController.investorInstanceId);
            if(investor == null)
                return;

            UnitStateInvestorReward investorUnitState = investor.unitState as UnitStateInvestorReward;
            if(investorUnitState != null)
            {
                investorUnitState.status = (int) UnitStateInvestorReward.EnumStatus.DialogCanSee;
            }
        }

        /// <summary>
        /// Sets the investor's reward state to Dismiss. It does not clear investorInstanceId, which
        /// is reset by the investor step once the unit can no longer be found.
        /// </summary>
        public static void DismissInvestor(InvestorGardenAISubController subController, LogicContext context)
        {
            Unit investor = context.game.GetUnit(subController.investorInstanceId);
            if(investor == null)
                return;

            UnitStateInvestorReward investorUnitState = investor.unitState as UnitStateInvestorReward;
            if(investorUnitState != null)
            {
                investorUnitState.status = (int) UnitStateInvestorReward.EnumStatus.Dismiss;
            }
        }

        /// <summary>
        /// Runs only under the watch-ad-boosts config, outside a pause and with no investor. It
        /// tracks at most one boost unit at a time and checks move-speed before harvest-speed.
        /// </summary>
        public static void OnUpdateFourFPS_OtherBoosts(InvestorGardenAISubController subController, GardenLogicContext gContext, float deltaTime)
        {
            if(ConfigUtilExt.IsMonetize1_WatchAdMoreBoosts() == false)
                return;

            if(gContext.Ai.IsPauseLocked)
                return;

            if(subController.investorInstanceId > 0L)
                return;

            // When the tracked unit is gone, its id is cleared and the next cooldown is chosen
            // from the shared perk's remaining time. No time left means the boost went unclaimed.
            // Time left means it was claimed.
            if(subController.mvSpdUnitInstanceId > 0)
            {
                //mv spd is spawned, but missing from the garden

                Unit mvSpdOnScreen = (Unit) gContext.game.GetUnit(subController.mvSpdUnitInstanceId);
                if(mvSpdOnScreen == null)
                {
                    subController.mvSpdUnitInstanceId = -1L;

                    {
                        float minCd = GetPerkSecLeft("WatchAdMvSpdSharedPerkTemplate", gContext);
                        if(minCd <= 0)
                        {
                            //User dismissed the boost!
                            subController.mvSpdNoUseCount++;

                            // Each unused boost lengthens the cooldown: (count/2 + 1.5) minutes,
                            // capped at 6 minutes. Example: count 1 gives 120 s, count 3 gives 180
                            // s, and count 9 or more gives 360 s.
                            float cd = Mathf.Min(subController.mvSpdNoUseCount / 2.0f + 1.5f, 6f) * INVESTOR_CD;
                            SetMinCDForBoost(PERSIST_VAR_MVSPD_BOOST_CD, cd, gContext);
                        }
                        else
                        {
                            subController.mvSpdNoUseCount = 0;

                            // A claimed boost resets the no-use count and waits out its remaining
                            // perk time plus 120 s. Example: 180 s left gives 300 s.
                            minCd += MV_SPD_BOOST_CD;
                            SetMinCDForBoost(PERSIST_VAR_MVSPD_BOOST_CD, minCd, gContext);
                        }
                    }
                }
                // Returns after the cleanup, so a new boost can only spawn on a later tick.
                return;
            }
            else if(subController.harvestSpdUnitInstanceId > 0L)
            {
                //harvest spd is spawned, but missing from the garden
                Unit harvestSpdOnScreen = (Unit) gContext.game.GetUnit(subController.harvestSpdUnitInstanceId);
                if(harvestSpdOnScreen == null)
                {
                    subController.harvestSpdUnitInstanceId = -1L;

                    {
                        float minCd = GetPerkSecLeft("WatchAdHarvestSpdSharedPerkTemplate", gContext);
                        if(minCd <= 0)
                        {
                            //User dismissed the boost!
                            subController.harvestSpdNoUseCount++;

                            // Same escalating cooldown as move-speed, driven by the harvest-speed
                            // no-use counter.
                            float cd = Mathf.Min(subController.harvestSpdNoUseCount / 2.0f + 1.5f, 6f) * INVESTOR_CD;
                            SetMinCDForBoost(PERSIST_VAR_HARVEST_BOOST_CD, cd, gContext);
                        }
                        else
                        {
                            subController.harvestSpdNoUseCount = 0;

                            // Remaining harvest perk time plus 120 s, with the no-use count reset.
                            minCd += HARVEST_BOOST_CD;
                            SetMinCDForBoost(PERSIST_VAR_HARVEST_BOOST_CD, minCd, gContext);
                        }
                    }
                }

                return;
            }
            
            //No Investor and No Boost is spawned
            IdleTimer harvestSpdCooldown = gContext.Game.persistVarsManager.GetVar<IdleTimer>(PERSIST_VAR_HARVEST_BOOST_CD);
            IdleTimer mvSpdCooldown = gContext.Game.persistVarsManager.GetVar<IdleTimer>(PERSIST_VAR_MVSPD_BOOST_CD);
            double playerActiveSec = gContext.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalActiveSecPlayed);

            float investorCd = GetInvestorCD();
            // The window is zero to one full investor cooldown. With a 60 s cooldown, a countdown
            // of 30 s lets a boost spawn but a countdown of -0.2 s does not.
            float minSpawnCounter = investorCd * 0.0f;
            float maxSpawnCounter = investorCd * 1f;

            //Favour MvSpd over Harvest
            if(mvSpdCooldown.GetSecLeftWithActiveSecPlayed(playerActiveSec) <= 0
                && (minSpawnCounter <= subController.secTillInvestor && subController.secTillInvestor <= maxSpawnCounter))
            {
                // When both cooldowns have ended, move-speed wins. The new boost unit then blocks
                // the investor step until the unit is gone.
                subController.mvSpdUnitInstanceId = gContext.CreateNewBoostUnit("LoungeFloorDef", "MvSpdBoostUnitTemplate", LoungeFloorDef.GetInvestorPlacementId());
            }
            else if(harvestSpdCooldown.GetSecLeftWithActiveSecPlayed(playerActiveSec) <= 0
                && (minSpawnCounter <= subController.secTillInvestor && subController.secTillInvestor <= maxSpawnCounter))
            {
                subController.harvestSpdUnitInstanceId = gContext.CreateNewBoostUnit("LoungeFloorDef", "HarvestSpdBoostUnitTemplate", LoungeFloorDef.GetInvestorPlacementId());
            }
        }

        /// <summary>
        /// Only ever lengthens a cooldown. The timer is replaced when its remaining time is below
        /// minCd, and minCd is cut to whole seconds for the end time. Example: 50 s left and minCd
        /// 120 gives a new 120 s timer; 200 s left keeps the old timer.
        /// </summary>
        public static void SetMinCDForBoost(string persistVarsKey, float minCd, GardenLogicContext gContext)
        {
            IdleTimer boostCooldown = gContext.Game.persistVarsManager.GetVar<IdleTimer>(persistVarsKey);
            double playerActiveSec = gContext.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalActiveSecPlayed);
            if(boostCooldown.GetSecLeftWithActiveSecPlayed(playerActiveSec) < minCd)
            {
                long serverTimeUtc = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                gContext.Game.persistVarsManager.SetVar(persistVarsKey, 
                    IdleTimer.Create(serverTimeUtc + (long) minCd, minCd));
            }
        }

        /// <summary>
        /// Returns the seconds left on the perk's unlockTillIdleTimer, or 0 when the perk or timer
        /// is absent. The boost step uses this to tell a claimed boost from an unclaimed one.
        /// </summary>
        public static float GetPerkSecLeft(string perkId, GardenLogicContext gContext)
        {
            Perk perkMvSpd = gContext.game.metaPerksManager.GetOrAddPerk(perkId);
            float attackCd = 0f;
            if(perkMvSpd != null)
            {
                IdleTimer attackCdIdleTimer = perkMvSpd.GetVar<IdleTimer>("unlockTillIdleTimer");
                if(attackCdIdleTimer != null)
                    attackCd = attackCdIdleTimer.GetSecLeftWithActiveSecPlayed(gContext.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalActiveSecPlayed));
            }
            return attackCd;
        }

        /// <summary>
        /// claimState 1 plays an ad for a 1.75 multiplier and 2 pays gems for GEM_CLAIM_MUL. A
        /// negative value or any other value reports "No Claim".
        /// </summary>
        public static void ClaimMvSpdBoost(InvestorGardenAISubController subController, LogicContext context, int claimState, Action<string> doneCallback)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            Unit unit = context.game.GetUnit(subController.mvSpdUnitInstanceId);
            if(unit == null)
            {
                doneCallback("No Boost Unit");
                return;
            }

            if(claimState < 0)
            {
                doneCallback("No Claim");
                return;
            }

            UnitStateBoostMvSpd unitState = unit.unitState as UnitStateBoostMvSpd;
            if(unitState == null)
            {
                doneCallback("Invalid State");
                return;
            }

            Action<float> OnContinue = (mvSpdMul) =>
            {
                Perk perkMvSpd = gContext.game.metaPerksManager.GetOrAddPerk("WatchAdMvSpdSharedPerkTemplate");
                float attackCd = 0f;
                if(perkMvSpd != null)
                {
                    IdleTimer attackCdIdleTimer = perkMvSpd.GetVar<IdleTimer>("unlockTillIdleTimer");
                    if(attackCdIdleTimer != null)
                        attackCd = attackCdIdleTimer.GetSecLeftWithActiveSecPlayed(gContext.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalActiveSecPlayed));
                }

                // Clamping at zero, adding 180 and capping at 180 makes the timer 180 s whatever
                // was left. Example: 50 s left gives 230, then 180.
                float boostDuration = 180f;
                attackCd = Mathf.Max(0f, attackCd);
                attackCd += boostDuration;
                attackCd = Mathf.Min(attackCd, boostDuration * 1.0f);

                long serverTimeUtc = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                // Equips the shared perk with its end timer and speed multiplier. The boost step
                // later reads this timer through GetPerkSecLeft.
                gContext.Game.UpdateMetaPerk("WatchAdMvSpdSharedPerkTemplate", PerkStatus.Equipped, 0,
                    KeyValueGeneric.Create("unlockTillIdleTimer", IdleTimer.Create(serverTimeUtc + (long) attackCd, attackCd)),
                    KeyValueGeneric.Create("BOOST_MV_SPEED_MUL", mvSpdMul)
                );
                
                gContext.game.ModifyPlayerStatInt(PlayerStat.SpawnedMvSpdBoostCount, 1);
                // The status is changed on the existing state object, and the callback then
                // reports success with a null error.
                unitState.status = (int)UnitStateBoostMvSpd.EnumStatus.ClaimFinish;
                doneCallback(null);
            };

            if(claimState == 1)
            {
                //Watch Ad
                gContext.Ai.ShowAd("AdMvSpd", (state) =>
                {
                    if(state != AdViewState.Success)
                    {
                        doneCallback("Ad view failed");
                        return;
                    }

                    OnContinue(1.75f);
                });
            }
            else if(claimState == 2)
            {
                //Gem purchase
                if(ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.game, context.view, LootChest.ChestGems(CLAIM_GEM_COST)) == false)
                {
                    doneCallback("Insufficient Cost");
                    return;
                }

                ((GardenGame) context.game).ConsumeCost(LootChest.ChestGems(CLAIM_GEM_COST), AnalyticsSource.MvSpdGemPurchase);
                OnContinue(GEM_CLAIM_MUL);
            }
            else
            {
                doneCallback("No Claim");
            }
        }

        /// <summary>
        /// Same flow as the move-speed claim but for the harvest-speed unit, perk and multiplier
        /// key.
        /// </summary>
        public static void ClaimHarvestSpdBoost(InvestorGardenAISubController subController, LogicContext context, int claimState, Action<string> doneCallback)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            Unit unit = context.game.GetUnit(subController.harvestSpdUnitInstanceId);
            if(unit == null)
            {
                doneCallback("No Boost Unit");
                return;
            }

            if(claimState < 0)
            {
                doneCallback("No Claim");
                return;
            }

            UnitStateBoostHarvestSpd unitState = unit.unitState as UnitStateBoostHarvestSpd;
            if(unitState == null)
            {
                doneCallback("Invalid State");
                return;
            }

            Action<float> OnContinue = (harvestSpdMul) =>
            {
                Perk perkHarvestSpd = gContext.game.metaPerksManager.GetOrAddPerk("WatchAdHarvestSpdSharedPerkTemplate");
                float attackCd = 0f;
                if(perkHarvestSpd != null)
                {
                    IdleTimer attackCdIdleTimer = perkHarvestSpd.GetVar<IdleTimer>("unlockTillIdleTimer");
                    if(attackCdIdleTimer != null)
                        attackCd = attackCdIdleTimer.GetSecLeftWithActiveSecPlayed(gContext.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.TotalActiveSecPlayed));
                }

                // Same clamp, add and cap as the move-speed claim, so the harvest perk timer also
                // ends up at 180 s.
                float boostDuration = 180f;
                attackCd = Mathf.Max(0f, attackCd);
                attackCd += boostDuration;
                attackCd = Mathf.Min(attackCd, boostDuration * 1.0f);

                long serverTimeUtc = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                gContext.Game.UpdateMetaPerk("WatchAdHarvestSpdSharedPerkTemplate", PerkStatus.Equipped, 0,
                    KeyValueGeneric.Create("unlockTillIdleTimer", IdleTimer.Create(serverTimeUtc + (long) attackCd, attackCd)),
                    KeyValueGeneric.Create("HARVEST_SPD_MUL", harvestSpdMul)
                );
                
                gContext.game.ModifyPlayerStatInt(PlayerStat.SpawnedHarvestSpdBoostCount, 1);

                unitState.status = (int)UnitStateBoostHarvestSpd.EnumStatus.ClaimFinish;
                doneCallback(null);
            };

            if(claimState == 1)
            {
                //Watch Ad
                gContext.Ai.ShowAd("AdHarvestSpd", (state) =>
                {
                    if(state != AdViewState.Success)
                    {
                        doneCallback("Ad view failed");
                        return;
                    }

                    OnContinue(1.75f);
                });
            }
            else if(claimState == 2)
            {
                //Gem purchase
                if(ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(context.game, context.view, LootChest.ChestGems(CLAIM_GEM_COST)) == false)
                {
                    doneCallback("Insufficient Cost");
                    return;
                }

                ((GardenGame) context.game).ConsumeCost(LootChest.ChestGems(CLAIM_GEM_COST), AnalyticsSource.HarvestSpdGemPurchase);
                // Gems are consumed before the continuation equips the perk with multiplier 2.
                OnContinue(GEM_CLAIM_MUL);
            }
            else
            {
                doneCallback("No Claim");
            }
        }


        /// <summary>
        /// Marks the state of the matching boost unit as visible in a dialog. A missing unit or a
        /// state of the wrong type is ignored.
        /// </summary>
        public static void OnBoostDialogOpen(InvestorGardenAISubController subController, LogicContext context, BoostConfirmDialog.BoostType boostType)
        {
            if(boostType == BoostConfirmDialog.BoostType.MvSpdBoost)
            {
                Unit mvSpdOnScreen = (Unit) context.game.GetUnit(subController.mvSpdUnitInstanceId);
                UnitStateBoostMvSpd boostMvSpdUnitState = (mvSpdOnScreen != null) ? (mvSpdOnScreen.unitState as UnitStateBoostMvSpd) : null;
                if(boostMvSpdUnitState != null)
                {
                    boostMvSpdUnitState.status = (int)UnitStateBoostMvSpd.EnumStatus.DialogCanSee;
                }
            }
            else if(boostType == BoostConfirmDialog.BoostType.HarvestSpdBoost)
            {
                Unit harvestSpdOnScreen = (Unit) context.game.GetUnit(subController.harvestSpdUnitInstanceId);
                UnitStateBoostHarvestSpd boostHarvestSpdUnitState = (harvestSpdOnScreen != null) ? (harvestSpdOnScreen.unitState as UnitStateBoostHarvestSpd) : null;
                if(boostHarvestSpdUnitState != null)
                {
                    boostHarvestSpdUnitState.status = (int)UnitStateBoostHarvestSpd.EnumStatus.DialogCanSee;
                }
            }
        }

        /// <summary>
        /// Sets the move-speed unit's state to Dismiss. The id stays set until the boost step finds
        /// the unit gone and applies the escalating cooldown.
        /// </summary>
        public static void DismissMvSpdBoost(InvestorGardenAISubController subController, LogicContext context)
        {
            Unit mvSpdOnScreen = (Unit) context.game.GetUnit(subController.mvSpdUnitInstanceId);
            if(mvSpdOnScreen == null)
                return;

            UnitStateBoostMvSpd boostMvSpdUnitState = mvSpdOnScreen.unitState as UnitStateBoostMvSpd;
            if(boostMvSpdUnitState != null)
            {
                boostMvSpdUnitState.status = (int)UnitStateBoostMvSpd.EnumStatus.Dismiss;
            }
        }

        /// <summary>
        /// Harvest-speed counterpart of DismissMvSpdBoost; the id is cleared later by the boost
        /// step.
        /// </summary>
        public static void DismissHarvestSpdBoost(InvestorGardenAISubController subController, LogicContext context)
        {
            Unit harvestSpdOnScreen = (Unit) context.game.GetUnit(subController.harvestSpdUnitInstanceId);
            if(harvestSpdOnScreen == null)
                return;

            UnitStateBoostHarvestSpd boostHarvestSpdUnitState = harvestSpdOnScreen.unitState as UnitStateBoostHarvestSpd;
            if(boostHarvestSpdUnitState != null)
            {
                boostHarvestSpdUnitState.status = (int)UnitStateBoostHarvestSpd.EnumStatus.Dismiss;
            }
        }
    }
}
