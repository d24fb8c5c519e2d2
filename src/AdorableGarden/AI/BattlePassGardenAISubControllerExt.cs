/*
 * Runs the garden's season pass as static helpers that take the sub-controller and a LogicContext
 * cast to GardenLogicContext, and that read and write game.battlePassManager. A tick at four
 * frames per second does three things in order. It first matches the stored season id to the
 * active BattlePassDef, resetting progress when a new season starts. It then regenerates the daily
 * task list once per reset day, and finally spawns the elite guest. Purchases, gem tier unlocks
 * and tier claims throw UnityException when a check fails, and each track's tiers must be claimed
 * strictly in order. An ended season with unclaimed tiers keeps its id until
 * ClaimExpiredBattlePassRewards pays them out and clears it, which lets the next tick start the
 * new season.
 */
using System;
using System.Collections.Generic;
using RandomUtil;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    
    public static class BattlePassGardenAISubControllerExt
    {
        /// <summary>
        /// Seconds the invited elite guest stays: HandleBattlePassGuestInvite sets the invite timer
        /// to now plus this value.
        /// </summary>
        public const int INV_BATTLE_PASS_GUEST_SEC = 240;
        /// <summary>
        /// Seconds before another elite guest invite is allowed, added to the current server time
        /// in HandleBattlePassGuestInvite.
        /// </summary>
        public const int INV_BATTLE_PASS_GUEST_CD = 1800; 

        /// <summary>
        /// Only tasks at list indices below this receive progress in OnModelEventPlayerStatUpdated;
        /// later entries are skipped.
        /// </summary>
        public const int MAX_DISPLAYED_TASK = 3; 

        #region Update With New Data
        
        public static void OnUpdateFourFPS(BattlePassGardenAISubController subController, LogicContext context, float deltaTime)
        {
            // The season check must run first, because a new season sets taskGeneratedAt to 0,
            // which makes the task update below regenerate tasks in this same tick.
            OnUpdateFourFPS_CheckNew(subController, context);
            // Runs after the season check, so a freshly started season gets its task list in this
            // tick.
            UpdateFourFPS_UpdateTask(subController, context);
            // Runs after the season check, so the guest lookup sees the current season id.
            OnUpdateFourFPS_SpawnGuest(context as GardenLogicContext);
        }

        /// <summary>
        /// The legendary gardener of the elite pass comes to the garden while the pass offers it and it is not there.
        /// </summary>
        static void OnUpdateFourFPS_SpawnGuest(GardenLogicContext gContext)
        {
            // A null id means no guest is offered.
            string guestId = gContext.Game.GetAvailableLegendaryGardeners();
            // A unit id below zero means no unit from this template exists yet, so the guest is
            // created at most once while one is present.
            if (guestId != null && gContext.Game.GetUnitIdByTemplateId(guestId) < 0)
            {
                gContext.Ai.CreateNewBattlePassSpecialGuest(guestId, LoungeFloorDef.GetExitPlacementId());
            }
        }

        /// <summary>
        /// Keeps battlePassId pointing at a usable season and resets all pass state when moving to
        /// a new one; does nothing until the pass is unlocked.
        /// </summary>
        static void OnUpdateFourFPS_CheckNew(BattlePassGardenAISubController subController, LogicContext context)
        {
            var gContext = context as GardenLogicContext;
            if (!IsBattlePassUnlocked(gContext.Game)) return;
            
            // old is the season the player is stored in; new is whichever season BattlePassDef
            // reports as active now, and either may be null.
            var oldSeasonData = BattlePassDef.GetById(gContext.Game.battlePassManager.battlePassId);
            var newSeasonData = BattlePassDef.GetActive();

            if (oldSeasonData != null)
            {
                // A different season with different group flags can replace a still-active stored
                // season. In that case only the id is switched and progress, claims and premium
                // level are kept.
                if (newSeasonData != null && oldSeasonData.id != newSeasonData.id &&
                    oldSeasonData.grpFlags != newSeasonData.grpFlags && oldSeasonData.IsActive())
                {
                    gContext.Game.battlePassManager.battlePassId = newSeasonData.id;
                    return;
                }
                
                // The stored season is still running, so nothing changes.
                if (oldSeasonData.IsActive()) return;

                // An ended season with unclaimed tiers blocks the reset. The player keeps that id
                // until ClaimExpiredBattlePassRewards clears it.
                if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() >= oldSeasonData.startAt &&
                    IsHaveExpiredBattlePassRewardsToClaim(gContext.Game))
                    return;
            }
            
            // active season does not exists or have already claimed past season rewards; just start new season
            if (newSeasonData == null) return;
            
            // Reset path: reached when there is no stored season, or when the stored season ended
            // with nothing left to claim. Claim counters go to -1 so tier 0 is the next claim on
            // both tracks.
            gContext.Game.battlePassManager.battlePassId = newSeasonData.id;
            gContext.Game.battlePassManager.wasEventOpened = false;
            gContext.Game.battlePassManager.freeClaimed = -1;
            gContext.Game.battlePassManager.premClaimed = -1;
            gContext.Game.battlePassManager.premiumLvl = 0;
            // Zero makes the next task update see a huge elapsed time and regenerate tasks
            // immediately.
            gContext.Game.battlePassManager.taskGeneratedAt = 0;
            // Subtracts the current total so the new season starts at exactly zero points.
            gContext.Game.BattlePassModifyPoints(-gContext.Game.battlePassManager.GetBattlePassPoints(false), null);
            gContext.Game.battlePassManager.isEliteClaimed = false;
        }

        /// <summary>
        /// Pays out every tier an ended season earned but the player never claimed, then forgets
        /// that season. Returns null when there is nothing to pay.
        /// </summary>
        public static List<LootResult> ClaimExpiredBattlePassRewards(LogicContext context)
        {
            var gContext = context as GardenLogicContext;
            if (!IsHaveExpiredBattlePassRewardsToClaim(gContext.Game)) return null;
            
            var lootChests = GetExpiredBattlePassRewardsToClaim(gContext.Game);
            // Guards the null returned by GetExpiredBattlePassRewardsToClaim when no expired
            // rewards remain.
            if (lootChests == null) return null;

            List<LootResult> lootResults = new();
            foreach (var lootChest in lootChests)
            {
                // Lootbox rewards are opened one at a time: dropCount 3 yields three results, each
                // a copy of the chest with dropCount one, paired with the chests that opening
                // produced. GrantLoot is not called in this branch.
                if (lootChest.specType == SpecType.OpenLootbox)
                {
                    var lbSubController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                    for (int i = 0; i < lootChest.dropCount; i++)
                    {
                        LootChest[] chests = lbSubController.OpenLootboxOnly(lootChest.dropType);
                        var chest = new LootChest(lootChest);
                        chest.dropCount = IdleNum.one;
                        lootResults.Add(new LootResult(chest, chests));
                    }
                }
                else
                {
                    // Any other reward is granted directly and reported as-is.
                    gContext.Game.GrantLoot(lootChest, AnalyticsSource.battle_pass_expired_rewards);
                    lootResults.Add(new LootResult(lootChest));
                }
            }

            // Clearing the id lets the next OnUpdateFourFPS_CheckNew take the reset path into the
            // active season.
            gContext.Game.battlePassManager.battlePassId = null;
            return lootResults;
        }

        /// <summary>
        /// Tutorial level above zero or player level above two unlocks the pass. Level exactly two
        /// with tutorial level zero unlocks once crop floors reach half their maximum total level.
        /// Every other case stays locked.
        /// </summary>
        public static bool IsBattlePassUnlocked(GardenGame game)
        {
            int completedTutorialsCount = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.TutorialLevel);
            int playerLevel = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PlayerLevel);

            if (completedTutorialsCount > 0 || playerLevel > 2) return true;
            if (completedTutorialsCount == 0 && playerLevel == 2)
            {
                var gardenTemplate = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
                // Maximum total is the garden's max level times the number of crop floors, for
                // example 5 × 4 = 20, which needs a total of 10. The halving uses integer
                // division, so a maximum of 15 needs 7.
                int maxCropTotalLvl = (int)gardenTemplate.gardenMaxLvlType * gardenTemplate.cropFloorDefs.Length;
                
                int totalCropLvl = 0;
                for (int i = 0; i < gardenTemplate.cropFloorDefs.Length; i++)
                {
                    // A crop floor not yet present counts as level 1.
                    totalCropLvl += game.floorManager.GetFloor(gardenTemplate.cropFloorDefs[i].defId)?.lvl ?? 1;
                }

                return totalCropLvl >= maxCropTotalLvl / 2;
            }

            return false;
        }

        /// <summary>
        /// Inclusive window check against serverTimeNow, used by the purchase, gem unlock and claim
        /// paths.
        /// </summary>
        static bool IsActive(BattlePassDef battlePassSeasonData)
        {
            long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            return battlePassSeasonData.startAt <= nowUnix && nowUnix <= battlePassSeasonData.endAt;
        }
        
        #endregion Update With New Data

        #region Purchases, Rewards, and Unlocks
        /// <summary>
        /// Starts a store purchase of the regular or elite pass for the current season. It does not
        /// set the premium level; HandleIAPPurchase does that when given a matching product id.
        /// </summary>
        public static void Purchase(BattlePassGardenAISubController subController, LogicContext context, bool isElite)
        {
            // Ticks once first so battlePassId reflects any season change before the checks below
            // read it.
            subController.OnUpdateFourFPS(0f);

            var gContext = context as GardenLogicContext;
            if (gContext.Game.battlePassManager.battlePassId == null)
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} null battlePassId");

            var seasonData = BattlePassDef.GetById(gContext.Game.battlePassManager.battlePassId);
            if (seasonData == null)
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} invalid seasonData: {gContext.Game.battlePassManager.battlePassId}");
            long nowUnix = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            if (!IsActive(seasonData))
            {
                SkyDebug.Log($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} Season is not active: {gContext.Game.battlePassManager.battlePassId} nowUnix: {nowUnix} startAt: {seasonData.startAt} endAt: {seasonData.endAt}");
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} season is not active");
            }

            // One pass per season: any premium level already set blocks a second purchase,
            // including an upgrade from regular to elite.
            if (gContext.Game.battlePassManager.GetPremiumLvl(true) > 0)
            {
                SkyDebug.Log($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} Already Purchased: {gContext.Game.battlePassManager.GetPremiumLvl(true)} SeasonId: {gContext.Game.battlePassManager.battlePassId}");
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} Already Purchased");
            }

            // Each pass chest carries two product ids in prop1 and prop2, and empty ones are
            // skipped. A confirmed product matching either pass means a purchase is still waiting
            // to be handled, so a new one is refused.
            var template = SkyStoreTemplate.GetTemplate();
            var battlePassLow = template.battlePassLow.ToLootChest();
            var battlePassHigh = template.battlePassHigh.ToLootChest();
            var passCandidates = new HashSet<string>();
            if (!string.IsNullOrEmpty(battlePassLow.prop1)) passCandidates.Add(battlePassLow.prop1);
            if (!string.IsNullOrEmpty(battlePassLow.prop2)) passCandidates.Add(battlePassLow.prop2);
            if (!string.IsNullOrEmpty(battlePassHigh.prop1)) passCandidates.Add(battlePassHigh.prop1);
            if (!string.IsNullOrEmpty(battlePassHigh.prop2)) passCandidates.Add(battlePassHigh.prop2);
            foreach (var p in gContext.Game.storeManager.confirmedProductIds)
            {
                if (passCandidates.Contains(p))
                    throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(Purchase)} Already Purchased And Needs To Process");
            }

            LootChest selected = battlePassLow;
            if (isElite) selected = battlePassHigh; 
            
            string product = null;
            // Android buys the prop2 product; every other platform buys prop1.
            if (Application.platform == RuntimePlatform.Android)
                product = selected.prop2;
            else
                product = selected.prop1;
            
            MetaManager.instance.GetSubManager<SkyStoreSubManager>().Purchase(product, (generalStorePurchaseResult) => 
            {
            });
        }

        /// <summary>
        /// Applies a completed store purchase. A product matching the regular pass gives premium
        /// level 1, and one matching the elite pass gives level 2. It returns false, changing
        /// nothing, when no season is stored or the product matches neither pass.
        /// </summary>
        public static bool HandleIAPPurchase(
            BattlePassGardenAISubController subController, LogicContext context, string productId)
        {
            var gContext = context as GardenLogicContext;

            var seasonData = BattlePassDef.GetById(gContext.Game.battlePassManager.battlePassId);
            if (seasonData == null) return false;

            // The regular pass is tested first, so a product id listed on both passes counts as
            // regular.
            int premiumLvl = 0;

            var battlePassHigh = SkyStoreTemplate.GetTemplate().battlePassHigh.ToLootChest();
            var battlePassLow = SkyStoreTemplate.GetTemplate().battlePassLow.ToLootChest();
            if (battlePassLow.prop1 == productId || battlePassLow.prop2 == productId)
                premiumLvl = 1;
            else if (battlePassHigh.prop1 == productId || battlePassHigh.prop2 == productId)
                premiumLvl = 2;

            if (premiumLvl <= 0) return false;
            
            // Overwrites the stored level rather than raising it.
            gContext.Game.battlePassManager.premiumLvl = premiumLvl;

            List<LootResult> rewards = new List<LootResult>();
            // The pass chest goes into the reported rewards only; GrantLoot is called here just
            // for the elite bonus items below.
            var lootChest = LootChest.ChestBattlePass((premiumLvl > 1));
             
            rewards.Add(new LootResult(lootChest));
            
            // Elite purchases grant every elitePassBonus item and list each one in the rewards
            // sent with the event.
            if (premiumLvl > 1)
            {
                foreach (var item in seasonData.elitePassBonus)
                {
                    gContext.Game.GrantLoot(item, AnalyticsSource.iap_elite_track);
                    rewards.Add(new LootResult(item));
                }
            }
            
            // The purchase count and event use the product id and season id, so listeners receive
            // what was bought along with the reward list.
            gContext.Game.storeManager.IncPurchaseCount(productId);
            gContext.game.ModelEventSkyStorePurchased?.Invoke(EventsData.EventDataPool.instance.
                GetModelEventSkyStorePurchasedData(gContext.Game.battlePassManager.battlePassId, rewards));
            
            return true;
        }

        /// <summary>
        /// Buys the next tier with the season's tierUnlockCost. Points are raised exactly to that
        /// tier's requirement, so later point gains continue from there.
        /// </summary>
        public static void UnlockTierWithGems(
            BattlePassGardenAISubController subController, LogicContext context, int tierIndex)
        {
            var gContext = context as GardenLogicContext;
            
            var seasonData = BattlePassDef.GetById(gContext.Game.battlePassManager.battlePassId);
            if (seasonData == null)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(UnlockTierWithGems)} Invalid battlePassId: {gContext.Game.battlePassManager.battlePassId}");
            if (!IsActive(seasonData))
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(UnlockTierWithGems)} BattlePass season not active: {gContext.Game.battlePassManager.battlePassId}");
            // The tier the current points reach; the requested tier must be the one right after
            // it.
            var currentTierIndex = seasonData.GetRewardIndexByPoints(gContext.Game.battlePassManager.GetBattlePassPoints(true));
            // Rejects indices past the last tier before the next-tier check can pass for them.
            if (tierIndex >= seasonData.rewardTiers.Length)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(UnlockTierWithGems)} Already at Max Tier: {currentTierIndex} vs {seasonData.rewardTiers.Length}");
            if (tierIndex != (currentTierIndex+1))
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(UnlockTierWithGems)} Should always be unlocking next tier: {currentTierIndex} vs {tierIndex}");
            if (!gContext.Game.IsHaveEnough(seasonData.tierUnlockCost))
                    throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(UnlockTierWithGems)} insufficient Resources: {seasonData.tierUnlockCost}");

            gContext.Game.ConsumeCost(seasonData.tierUnlockCost, AnalyticsSource.battle_pass_unlock_gems);

            // Example: 140 points and tier 3 needing 200 gives a delta of 60, leaving the player
            // at exactly 200.
            var delta = seasonData.rewardTiers[tierIndex].req - gContext.Game.battlePassManager.GetBattlePassPoints(true);
            gContext.Game.BattlePassModifyPoints(delta, "BattlePassUnlockTier");
        }

        /// <summary>
        /// Claims one tier on the free or premium track. The tier must already be reached by points
        /// and must be the next unclaimed tier on that track.
        /// </summary>
        public static void ClaimTierRewards(
            BattlePassGardenAISubController subController, LogicContext context, int tierIndex, bool isPremium)
        {
            var gContext = context as GardenLogicContext;
            
            var seasonData = BattlePassDef.GetById(gContext.Game.battlePassManager.battlePassId);
            if (seasonData == null)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(ClaimTierRewards)} Invalid battlePassId: {gContext.Game.battlePassManager.battlePassId}");
            if (!IsActive(seasonData))
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(ClaimTierRewards)} BattlePass season not active: {gContext.Game.battlePassManager.battlePassId}");
            // Premium claims need any premium level above zero, so regular and elite buyers both
            // qualify.
            if (isPremium && gContext.Game.battlePassManager.GetPremiumLvl(false) <= 0)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(ClaimTierRewards)} Trying to claim premium but I haven't bought premium");
            // Reaching a tier means the tier index from current points is at least tierIndex.
            if (seasonData.GetRewardIndexByPoints(gContext.Game.battlePassManager.GetBattlePassPoints(true)) < tierIndex)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(ClaimTierRewards)} Insufficient BattlePassPoints: {gContext.Game.battlePassManager.GetBattlePassPoints(true)} for Tier: {tierIndex}");

            // Claim counters hold the last claimed index, starting at -1, so the first valid claim
            // is tier 0 and tiers cannot be skipped or repeated.
            int nextTierIndex = gContext.Game.battlePassManager.GetFreeClaimed(true);
            if (isPremium) nextTierIndex = gContext.Game.battlePassManager.GetPremClaimed(true);
            if (tierIndex != nextTierIndex + 1)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(ClaimTierRewards)} must claim the previous tier first: {nextTierIndex} vs {tierIndex}");
            if (tierIndex >= seasonData.rewardTiers.Length)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(ClaimTierRewards)} tierIndex > rewardTiers: {tierIndex}");

            // The free item is the default and is swapped for the premium item on the premium
            // track.
            var reward = seasonData.rewardTiers[tierIndex].freeItem;
            if (isPremium)
                reward = seasonData.rewardTiers[tierIndex].premItem;
            
            //-- special handling for lootboxes
            List<LootResult> lootResults = new();
            // Lootboxes are opened once per dropCount, the same way as in
            // ClaimExpiredBattlePassRewards; other rewards are granted directly.
            if (reward.specType == SpecType.OpenLootbox)
            {
                var lbSubController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                for (int i = 0; i < reward.dropCount; i++)
                {
                    LootChest[] chests = lbSubController.OpenLootboxOnly(reward.dropType);
                    var chest = new LootChest(reward);
                    chest.dropCount = IdleNum.one;
                    lootResults.Add(new LootResult(chest, chests));
                }
            }
            else
            {
                gContext.Game.GrantLoot(reward, AnalyticsSource.battle_pass_rewards);
                lootResults.Add(new LootResult(reward));
            }

            // The counter advances only after the reward is paid. The analytics event is logged
            // for the free track only.
            if (!isPremium)
            {
                gContext.Game.battlePassManager.freeClaimed = gContext.Game.battlePassManager.GetFreeClaimed(true) + 1;
                SkyAnalyticsSubManager.LogCustomEvent("BattlePassRewardClaimed", new KeyValuePair<string, object>("battlePassId", seasonData.id), new KeyValuePair<string, object>("tier", gContext.Game.battlePassManager.GetFreeClaimed(true)));
            }
            else
            {
                gContext.Game.battlePassManager.premClaimed = gContext.Game.battlePassManager.GetPremClaimed(true) + 1;
            }

            gContext.Game.ModelEventBattlePassTierRewardsClaimed?.Invoke(EventsData.EventDataPool.instance.
                GetModelEventBattlePassTierRewardsClaimedData(tierIndex, isPremium, lootResults));
        }
        
        /// <summary>
        /// True when the stored season has ended and either track has claimable tiers: free always,
        /// premium only with a premium level. Example: points reach tier 4 with freeClaimed 2 gives
        /// true, leaving tiers 3 and 4 open.
        /// </summary>
        public static bool IsHaveExpiredBattlePassRewardsToClaim(GardenGame game)
        {
            var seasonData = BattlePassDef.GetById(game.battlePassManager.battlePassId);
            if (seasonData == null) return false;
            // A running season never counts as expired, so its rewards go through
            // ClaimTierRewards.
            if (seasonData.IsActive()) return false;
            
            int nowTotalPoints = game.battlePassManager.GetBattlePassPoints(false);

            // The expired-season path passes false to the point and counter getters, where the
            // active-season methods pass true.
            var rewardTierIndex = seasonData.GetRewardIndexByPoints(nowTotalPoints);
            
            if (game.battlePassManager.GetFreeClaimed(false) < rewardTierIndex) return true;
            if (game.battlePassManager.GetPremiumLvl(false) > 0)            
                if (game.battlePassManager.GetPremClaimed(false) < rewardTierIndex) return true;
            
            return false;
        }

        /// <summary>
        /// Lists the unclaimed items of an ended season, free track first, then premium when a
        /// premium level is held. It returns null under the same condition as
        /// IsHaveExpiredBattlePassRewardsToClaim.
        /// </summary>
        public static List<LootChest> GetExpiredBattlePassRewardsToClaim(GardenGame game)
        {
            if (!IsHaveExpiredBattlePassRewardsToClaim(game)) return null;
            
            List<LootChest> ret = new();
            
            var seasonData = BattlePassDef.GetById(game.battlePassManager.battlePassId);
            int nowTotalPoints = game.battlePassManager.GetBattlePassPoints(false);
            var rewardTierIndex = seasonData.GetRewardIndexByPoints(nowTotalPoints);
            // Inclusive range from the tier after the last claimed one up to the reached tier.
            // With freeClaimed -1 and reached tier 2, tiers 0, 1 and 2 are listed.
            for (int i = game.battlePassManager.GetFreeClaimed(false) + 1; i <= rewardTierIndex; i++)
            {
                ret.Add(seasonData.rewardTiers[i].freeItem);
            }

            if (game.battlePassManager.GetPremiumLvl(false) > 0)
            {
                // The premium track uses its own counter, so it can be behind or ahead of the free
                // track.
                for (int i = game.battlePassManager.GetPremClaimed(false) + 1; i <= rewardTierIndex; i++)
                {
                    ret.Add(seasonData.rewardTiers[i].premItem);
                }
            }
            
            return ret;
        }

        static void OpenUnlockCeremonyIfPurchaseIsSuccess(LogicContext context, bool isElite, bool isSuccess, Action doneCallback)
        {
        }

        /// <summary>
        /// Returns the dropType of the first UnlockBPGardens item in the elite bonus, but only
        /// while the stored season is active and the elite level (2 or higher) is held. Otherwise
        /// it returns null.
        /// </summary>
        public static string GetAvailableLegendaryGardeners(GardenGame game)
        {
            var seasonData = BattlePassDef.GetById(game.battlePassManager.battlePassId);
            if (seasonData == null || !seasonData.IsActive()) return null;
            
            if (game.battlePassManager.GetPremiumLvl(true) < 2) return null;

            // Only the first matching bonus item is used.
            foreach (var item in seasonData.elitePassBonus)
            {
                if (item.specType == SpecType.UnlockBPGardens)
                    return item.dropType;
            }

            return null;
        }
        #endregion Purchases and Rewards
        
        #region Battle Pass Task Generation & Completion
        /// <summary>
        /// Weights how likely taskType is to be picked next, given the tasks already in curQuests.
        /// Every path returns a positive number, so no type is ever fully excluded.
        /// </summary>
        static float GetBPTaskTypeScoreForNextQuest(
            GardenGame game, BPTaskType taskType, List<BPTask> curQuests, bool isAllowRepeats)
        {
            //NOTE: to reduce painful tasks, disallow consecutive repeats, score is very low
            if (curQuests.Count > 0 && curQuests[curQuests.Count-1].taskType == taskType) return 0.0001f;
            // Counts earlier uses of this type. The list passed in already starts with the
            // CompleteBPTask entry, which never matches a category type.
            int repeatCount = 0;
            foreach (var q in curQuests)
            {
                if (q.taskType != taskType) continue;
                repeatCount += 1;
            }
            // Unused types weigh 1. With repeats allowed, one earlier use weighs 0.01/2 = 0.005
            // and two weigh 0.0025. Without repeats, the weight is 0.0001.
            if (repeatCount <= 0) return 1f;
            
            //NOTE: only allow repeats if specified, and penalize score by 2^X
            if (isAllowRepeats) return 0.01f / Mathf.Pow(2, repeatCount);
            return 0.0001f;
        }

        /// <summary>
        /// The three task categories. Evergreen and boosters allow repeats when scored; progress
        /// does not. Every type listed here needs a case in GetQuestMinMaxCountByType, or task
        /// generation throws.
        /// </summary>
        static Dictionary<string, BPTaskType[]> categoryToTypes = new()
        {
            { "evergreen", new [] { BPTaskType.Coins, BPTaskType.BrainRushPlayed, BPTaskType.CoinsAppPurchases } },
            { "progress", new [] { BPTaskType.BrainRushWon, BPTaskType.TipTapPlayed, BPTaskType.FrogGame } },
            { "boosters", new [] { BPTaskType.PlayerXp, BPTaskType.ExtraFarming, BPTaskType.AutoGarden } },
        };
        
        /// <summary>
        /// Builds the weighted choice list for one category and the sum of its weights. An unknown
        /// category name throws through the dictionary lookup.
        /// </summary>
        static void GetEligibleNextQuestsByCategory(
            GardenGame game, string category, List<BPTask> curQuests, 
            out List<Tuple<BPTaskType, float>> chances, out float totalWeight)
        {
            var types = categoryToTypes[category];

            chances = new();
            totalWeight = 0f;

            foreach (var t in types)
            {
                // Repeats are allowed only for the evergreen and boosters categories.
                var w = GetBPTaskTypeScoreForNextQuest(game, t, curQuests, (category == "evergreen" || category == "boosters"));
                totalWeight += w;
                // The weight is added to the total before the skip, matching the skip inside the
                // weighted draw.
                if (w <= 0) continue;
                chances.Add(Tuple.Create(t, w));
            }
        }

        #region InPlaceShuffle Utils
        /// <summary>
        /// Hands out the items of setValues in order, starting at curIndex. Once the list is used
        /// up, it reshuffles, returns the first item and sets the next index to 1. Each full cycle
        /// therefore uses every item once before any repeats.
        /// </summary>
        static void GetRandomSetValueInPlaceShuffle<T>(
            List<T> setValues, int curIndex, Generator random,
            out int newIndex, out T value)
        {
            // Index at or past the end starts a new shuffled cycle.
            if (curIndex >= setValues.Count)
            {
                ArrayUtil.ShuffleList(setValues, random);
                value = setValues[0];
                newIndex = 1;
                return;
            }

            value = setValues[curIndex];
            newIndex = curIndex + 1;
        }
        #endregion InPlaceShuffle Utils
        #region Points Distribution

        /// <summary>
        /// Splits questPoints into task values from 1 to 4 that sum exactly to questPoints. Each
        /// round offers three shuffled candidates: two values of 1 or 2, plus a 3 or, at most once
        /// per call, a 4. Zero or negative input returns an empty list.
        /// </summary>
        static List<int> GenerateQuestPoints(int questPoints, Generator random)
        {
            var ret = new List<int>();

            int epicCount = 0;

            while (questPoints > 0)
            {
                var candidates = new List<int>();

                // Each of the two small candidates is 1 or 2 with even odds.
                for (int i = 0; i < 2; i++)
                {
                    if (random.Range(0f, 1f) <= 0.5f)
                        candidates.Add(1);
                    else
                        candidates.Add(2);
                }

                // About a one-in-three chance per round that the third candidate is 4 instead of
                // 3, while epicCount keeps it to one 4 per call.
                var diceValue = random.Range(0f, 1f);
                var value = 3;
                if (diceValue <= 0.33f && epicCount <= 0)
                {
                    value = 4;
                    epicCount += 1;
                }

                candidates.Add(value);
                // Shuffling decides the order in which this round's values are consumed.
                candidates = ArrayUtil.ShuffleList(candidates, random);

                // Example for 12: round [2,4,1] leaves 5; round [3,1,2] takes 3 and 1, and 2 is
                // not less than the remaining 1. The result is [2,4,1,3,1,1].
                for (int i = 0; i < candidates.Count; i++)
                {
                    // A candidate that meets or exceeds the remainder is replaced by the
                    // remainder, which ends the split at the exact total.
                    if (candidates[i] >= questPoints)
                    {
                        ret.Add(questPoints);
                        return ret;
                    }

                    ret.Add(candidates[i]);
                    questPoints -= candidates[i];
                }
            }

            return ret;
        }
        #endregion Points Distribution

        /// <summary>
        /// Rebuilds the task list when more than a day has passed since the stored reset time, or
        /// when that time lies in the future. It also runs right after a season reset sets it to 0.
        /// </summary>
        static void UpdateFourFPS_UpdateTask(BattlePassGardenAISubController subController, LogicContext context)
        {
            var gContext = context as GardenLogicContext;
            if (!IsBattlePassUnlocked(gContext.Game)) return;
            
            var nowTime = ServerTimeSubManager.serverTimeUtc;
            long deltaSeconds = nowTime.ToUnixTimeSeconds() - gContext.Game.battlePassManager.taskGeneratedAt;
            // A negative delta, where the stored time is ahead of now, also falls through and
            // regenerates.
            if (deltaSeconds <= 86400 && deltaSeconds >= 0) return;

            // The list always opens with a CompleteBPTask worth 30 points whose count already
            // equals its target. Then 12 points are split by GenerateQuestPoints into one task per
            // value.
            var newQuests = new List<BPTask>();
            
            //NOTE: params for task generator
            int taskPoints = 12; // post-free-task points to spend;
            
            //NOTE: generate the "complete x tasks" tasks first
            newQuests.Add(new BPTask
            {
                taskType = BPTaskType.CompleteBPTask, count = 1, target = 1,
                rewards = new []{LootChest.ChestBattlePassPts(30)},
                isRewardClaimed = false
            });
            
            //NOTE: re-used for shuffle sets/categories
            int evergreenInd = 0; int progressInd = 0; int categoryInd = 0; int questPointInd = 0;
                    
            //NOTE: randomly choose how to partition the daily points
            var questPointSet = GenerateQuestPoints(taskPoints, gContext.Game.rng);
            
            // true picks the evergreen side (evergreen or boosters) and false picks progress.
            // Point values are used in order through questPointInd.
            var categoryCands = new List<bool> { true, false };
            var evergreenCands = new List<string> { "evergreen", "boosters" };
            var progressCands = new List<string> { "progress" };
            
            //NOTE: shuffle the evergreen and progress sets
            evergreenCands = ArrayUtil.ShuffleList(evergreenCands, gContext.Game.rng);
            // With one progress category, the count test adds a second true. Each shuffled cycle
            // of three then picks the evergreen side twice and progress once.
            progressCands = ArrayUtil.ShuffleList(progressCands, gContext.Game.rng);
            
            //NOTE: Add additional evergreen candidate to sufficiently weigh the evergreen/progress sets
            if (progressCands.Count <= 2) categoryCands.Add(true);
            
            //NOTE: shuffle the two sets
            categoryCands = ArrayUtil.ShuffleList(categoryCands, gContext.Game.rng);
            
            //NOTE: update questPointSet one at a time
            for (int questInd = 0; questInd < 200 && questPointInd < questPointSet.Count; questInd++)
            {                
                // Coins is only a placeholder and is reassigned before use.
                var candType = BPTaskType.Coins; // just initialize it to something
                // Chooses the side for this task from the cycling category list.
                bool isQuestForEvergreen; GetRandomSetValueInPlaceShuffle(categoryCands, categoryInd, gContext.Game.rng, out categoryInd, out isQuestForEvergreen);
                string chosenCategory = null;
                
                //NOTE: only get valid tasks (and attribute weights are non-zero), otherwise try again
                List<Tuple<BPTaskType, float>> curCategoryCands = null; float curWeight = 0f;
                // Up to ten category tries. A try is kept when its weight is positive or the
                // category is evergreen; otherwise chosenCategory is cleared and no task is added
                // this round.
                for (int candCategoryAttemptInd = 0; candCategoryAttemptInd < 10; candCategoryAttemptInd++)
                {
                    if (isQuestForEvergreen)
                        GetRandomSetValueInPlaceShuffle(evergreenCands, evergreenInd, gContext.Game.rng, out evergreenInd, out chosenCategory);
                    else
                        GetRandomSetValueInPlaceShuffle(progressCands, progressInd, gContext.Game.rng, out progressInd, out chosenCategory);
                    
                    // Scores are computed against newQuests, so choices made earlier in this loop
                    // lower the weight of repeated types.
                    GetEligibleNextQuestsByCategory(gContext.Game, chosenCategory, newQuests, out curCategoryCands, out curWeight);
                    if (curWeight > 0f || chosenCategory == "evergreen") break; // NOTE: always allow evergreen
                    chosenCategory = null;
                }
                
                //NOTE: if we've actually found a valid (non-zero weight) task type, insert it
                if (chosenCategory != null)
                {
                    // Weighted draw: s is uniform in [0, total), and the first type whose running
                    // subtraction brings s to zero or below wins. Example weights 1, 0.0001, 1
                    // with s=1.3 give 0.3, then 0.2999, then -0.7, so the third type wins.
                    var s = gContext.Game.rng.Range(0f, curWeight);
                    candType = BPTaskType.Coins; // default value
                    foreach (var candPair in curCategoryCands)
                    {
                        if (candPair.Item2 <= 0) continue;
                        // If float rounding leaves s above zero after every type, the type stays
                        // Coins.
                        s -= candPair.Item2; // s: cumulative sum
                        if (s > 0f) continue;
                        candType = candPair.Item1;
                        break;
                    }
                    
                    //NOTE: okay, we've selected the task type, now generate the task and append it
                    var t = GenerateTask(gContext, candType, questPointSet[questPointInd]);
                    questPointInd += 1;
                    newQuests.Add(t);
                }
            }

            // The old list is cleared before the new tasks are added, so tasks never carry over
            // between days.
            gContext.Game.BattlePassClearTask();
            foreach (var q in newQuests)
            {
                gContext.Game.BattlePassAddTask(q);
            }
            // The stat grows by the number of tasks generated, including the CompleteBPTask entry.
            int generated = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.NumGeneratedBattlePasses);
            gContext.Game.SetPlayerStat(PlayerStat.NumGeneratedBattlePasses, generated + newQuests.Count);
            
            // Stores the most recent 07:00 reset rather than the current time, so the next rebuild
            // happens at the next 07:00 and not a day after this tick.
            DateTimeOffset nowTimeDto = ServerTimeSubManager.serverTimeNow;
            // Takes the calendar date of the server time and treats it as UTC midnight before
            // adding 7 hours.
            var nowDateDto = new DateTimeOffset(nowTimeDto.Date, TimeSpan.Zero);
            var resetTimeDto = nowDateDto.AddHours(7);
            var nowDelta = (nowTimeDto - resetTimeDto);
            // Moves the reset one day forward if it is over 24 hours behind, or one day back if it
            // is still ahead. Example: at 05:00 the 07:00 reset is 2 hours ahead, so the previous
            // day's 07:00 is stored, and a new list is built after 07:00 today.
            if (nowDelta.TotalHours > 24) resetTimeDto = resetTimeDto.AddHours(24);
            else if (nowDelta.TotalHours < 0) resetTimeDto = resetTimeDto.AddHours(-24);
            gContext.Game.battlePassManager.taskGeneratedAt = resetTimeDto.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Generates a randomized task object matching the prescribed type and point value.
        /// </summary>
        /// <param name="context">LogicContext calling this function</param>
        /// <param name="questType">Task type of the generated task.</param>
        /// <param name="questPoints">Value of task in BpPts, the target count is chosen by this value.</param>
        /// <returns>Corresponding BPTask instance.</returns>
        static BPTask GenerateTask(GardenLogicContext context, BPTaskType questType, int questPoints)
        {
            // The counts table has four entries, one per point value from 1 to 4, which is the
            // range GenerateQuestPoints produces.
            GetQuestMinMaxCountByType(questType, out var counts);
            // Example: Coins worth 3 points reads index 2, giving a target of 10.
            int pointsIndex = questPoints - 1;
            var target = counts[pointsIndex];
            
            // Every task pays the GetRewards chest plus 10 pass points per task point, so a
            // 3-point task pays 30 points.
            List<LootChest> rewards = new(){GetRewards(context, questPoints)};
            rewards.Add(LootChest.ChestBattlePassPts(10 * questPoints));

            var ret = new BPTask()
            {
                taskType = questType, count = 0, target = target, rewards = rewards.ToArray()
            };
            
            return ret;
        }

        /// <summary>
        /// Always one gem, whatever questPoints is.
        /// </summary>
        static LootChest GetRewards(GardenLogicContext gContext, int questPoints)
        {
            return LootChest.ChestGems(1);
        }

        /// <summary>
        /// Target counts per type, indexed by task point value minus one. Types not listed,
        /// including CompleteBPTask, throw.
        /// </summary>
        static void GetQuestMinMaxCountByType(BPTaskType questType, out int[] counts)
        {
            // The all-ones default is replaced by every listed case, and the default case throws.
            counts = new[] { 1, 1, 1, 1 };
            switch (questType)
            {
                case BPTaskType.Coins: counts = new [] { 1, 5, 10, 25 }; break;
                
                case BPTaskType.BrainRushPlayed: counts = new[] { 2, 3, 4, 6 }; break;
                case BPTaskType.BrainRushWon: counts = new[] { 1, 2, 3, 5 }; break;
                case BPTaskType.TipTapPlayed: counts = new[] { 1, 2, 2, 3 }; break;
                case BPTaskType.FrogGame: counts = new[] { 1, 2, 3, 4 }; break;
                
                case BPTaskType.PlayerXp: counts = new[] { 1, 2, 3, 5 }; break;
                case BPTaskType.ExtraFarming: counts = new[] { 1, 2, 3, 4 }; break;
                case BPTaskType.AutoGarden: counts = new[] { 1, 1, 2, 2 }; break;
                
                case BPTaskType.CoinsAppPurchases: counts = new[] { 3, 6, 10, 15 }; break;
                
                // Any type added to categoryToTypes must get a case here, or task generation
                // throws.
                default: throw new UnityException("QuestSubControllerExtension.GetQuestMinMaxCountByType Unsupported: " + questType.ToString());
            }
        }
        
        /// <summary>
        /// Pays out the first task of taskType once its count reaches its target and it has not
        /// been claimed. A missing, unfinished or already claimed task throws.
        /// </summary>
        public static void CompleteTask(BattlePassGardenAISubController subController, GardenLogicContext gContext, BPTaskType taskType)
        {
            if (gContext.Game.battlePassManager.tasks == null)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(CompleteTask)} tasks is null");

            // Only the first task of the given type is considered, even if the list holds more
            // than one.
            int taskIndex = -1;
            for (int i = 0; i < gContext.Game.battlePassManager.tasks.Count; i++)
            {
                if (gContext.Game.battlePassManager.tasks[i].taskType != taskType) continue;
                taskIndex = i;
                break;
            }
            
            if (taskIndex < 0)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(CompleteTask)} failed to find task of type: " + taskType.ToString());

            var task = gContext.Game.battlePassManager.tasks[taskIndex];
            if (task.count < task.target)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(CompleteTask)} Task not complete: " + taskType.ToString()
                                                           + " count: " + task.count.ToString() + " vs " + task.target.ToString());
            if (task.isRewardClaimed)
                throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(CompleteTask)} reward already claimed: " + taskType.ToString());
            // A task without rewards returns here, before it is marked completed or counted.
            if (task.rewards == null) return;

            // Rewards are granted before the task is marked completed.
            foreach (var reward in task.rewards)
            {
                gContext.Game.GrantLoot(reward, AnalyticsSource.bp_task);
            }
            
            // Marks the task completed and adds one to the NumCompletedBPTasks stat.
            gContext.Game.BattlePassTaskMarkAsCompleted(task.taskType);
            int numCompleted = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.NumCompletedBPTasks);
            gContext.Game.SetPlayerStat(PlayerStat.NumCompletedBPTasks, numCompleted + 1);
        }
        #endregion Battle Pass Task Generation & Completion

        #region Stats Event Handling
        /// <summary>
        /// Maps each task type to one player stat and adds the stat's increase to any matching
        /// task. Only the first MAX_DISPLAYED_TASK entries are updated.
        /// </summary>
        public static void OnModelEventPlayerStatUpdated(BattlePassGardenAISubController subController,
            LogicContext context, EventsData.ModelEventPlayerStatUpdatedData eventData)
        {
            var gContext = context as GardenLogicContext;
            if (gContext.Game.battlePassManager.tasks == null) return;

            for (int i = 0; i < gContext.Game.battlePassManager.tasks.Count; i++)
            {
                var task = gContext.Game.battlePassManager.tasks[i];
                if (task == null) continue;
                // With a generated list, index 0 is CompleteBPTask, so only two real tasks receive
                // stat progress.
                if (i >= MAX_DISPLAYED_TASK) continue;
                
                //NOTE: each task is linked to a specific PlayerStat.
                bool isApplicable = false;
                // CompleteBPTask reacts to no stat. Any type without a case throws, so new task
                // types need a case here.
                switch (task.taskType)
                {
                    //NOTE: taps during brain rush - incrementally
                    case BPTaskType.BrainRushPlayed: if (eventData.playerStat == PlayerStat.TapBrainRushLastLvl) isApplicable = true; break;
                    //NOTE: x successes, but incremental on change (not total) - incrementally
                    case BPTaskType.BrainRushWon: if (eventData.playerStat == PlayerStat.NumBrainRushCompletes) isApplicable = true; break;
                    case BPTaskType.Coins: if (eventData.playerStat == PlayerStat.CoinsCollected) isApplicable = true; break;
                    case BPTaskType.TipTapPlayed: if (eventData.playerStat == PlayerStat.TapTileTapPlayed) isApplicable = true; break;
                    case BPTaskType.FrogGame: if (eventData.playerStat == PlayerStat.TubeShooterPlayed) isApplicable = true; break; 
                    case BPTaskType.PlayerXp: if (eventData.playerStat == PlayerStat.PlayerXp) isApplicable = true; break;
                    case BPTaskType.ExtraFarming: if (eventData.playerStat == PlayerStat.TapGarden) isApplicable = true; break;
                    case BPTaskType.AutoGarden: if (eventData.playerStat == PlayerStat.ManualCollect) isApplicable = true; break;
                    case BPTaskType.CoinsAppPurchases: if (eventData.playerStat == PlayerStat.CashSpent) isApplicable = true; break;
                    case BPTaskType.CompleteBPTask: break;
                    default: throw new UnityException($"[{nameof(BattlePassGardenAISubControllerExt)}].{nameof(OnModelEventPlayerStatUpdated)} Unsupported Task Type");
                }

                if (isApplicable)
                {
                    // Progress is the increase only: CoinsCollected going from 120 to 150 adds 30,
                    // and any decrease adds 0. Both values are cast to int first.
                    var deltaValue = Mathf.Max(0, (int)eventData.newValue - (int)eventData.oldValue);
                    gContext.Game.BattlePassProgressTask(task.taskType, deltaValue);
                }
            }
        }
        #endregion Event Handling

        #region Invite Guest Helpers
        /// <summary>
        /// Invites the season's elite guest for an elite holder during an active season, and starts
        /// both the invite timer and the cooldown. Each failed check throws.
        /// </summary>
        public static void HandleBattlePassGuestInvite(BattlePassGardenAISubController subController, LogicContext context)
        {
            var gContext = context as GardenLogicContext;
            var seasonData = BattlePassDef.GetById(gContext.Game.battlePassManager.battlePassId);
            if (seasonData == null || !seasonData.IsActive())
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(HandleBattlePassGuestInvite)} No Active BattlePassDef");
            if (gContext.Game.battlePassManager.GetPremiumLvl(true) < 2)
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(HandleBattlePassGuestInvite)} Elite Pass not purchased");
            var eliteUnitTemplateId = seasonData.GetBattlePassEliteGuest();
            if (UnitTemplate.GetUnitById(eliteUnitTemplateId) == null)
                throw new UnityException($"[{nameof(BattlePassGardenAISubController)}].{nameof(HandleBattlePassGuestInvite)} Invalid Elite Unit Template Id");
            // Stores which guest was invited.
            gContext.Game.avatarManager.bpGuestId = eliteUnitTemplateId;
            long unixNow = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            // Example: now 1000 gives a cooldown ending at 2800.
            gContext.game.avatarManager.bpGuestInvCD = unixNow + INV_BATTLE_PASS_GUEST_CD;
            // The invite timer ends 240 seconds from now, at 1240 in the same example, and is
            // created with a length of 240 seconds.
            gContext.Game.avatarManager.invBPGuestUntil = IdleTimer.Create(
                unixNow + INV_BATTLE_PASS_GUEST_SEC, INV_BATTLE_PASS_GUEST_SEC);
        }
        #endregion Invite Guest Helpers
    }
}
