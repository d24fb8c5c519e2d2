/*
 * Runs the house-decorating game loop as static helpers over a shared HouseLogicContext. Its Game
 * holds model state such as the house manager, player stats and rng, while View and Ai supply
 * placement points, coroutines and unit dispatch. Initialize creates the player's own houses, and
 * GetOrGenHouseRequests stores a two-template offer. ChooseHouseRequest turns one offered template
 * into the active Request house, and CompleteHouseRequest later rewards, records and clears it
 * through a ceremony coroutine. The decor and pet helpers keep owned counts and used counts in
 * step while they create or remove instances. The default-decor helpers need placement points from
 * the HouseView, and they skip any copy whose point is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RandomUtil;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.Localize;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Logic for HouseGameAI
    /// </summary>
    public static class HouseGameAIExt
    {
        /// <summary>
        /// Creates a House for each room index that the house manager does not already hold, so
        /// running it again on loaded state leaves existing houses untouched. Room index 0 uses the
        /// story intro template when that config check passes, and every other index uses the
        /// standard player template.
        /// </summary>
        public static void Initialize(HouseLogicContext context)
        {
            List<OurHouseDef> defs = OurHouseDef.GetAll();
            // Marks only the first house created during this call as seen. If earlier houses
            // already existed, the flag goes to the first newly created one instead.
            bool first = true;
            
            foreach (OurHouseDef roomDef in defs)
            {
                if (roomDef == null)
                    continue;

                // The outer loop walks OurHouseDef entries as roomDef, and the inner loop walks
                // OurRoomDef entries as houseDef. The HouseType is built from the inner entry's
                // index.
                foreach (OurRoomDef houseDef in roomDef.roomDefs)
                {
                    if (houseDef == null)
                        continue;

                    HouseType houseType = HouseType.Ours(houseDef.index);
                    House house = context.Game.houseManager.GetHouse(houseType);
                    if (house == null)
                    {
                        string templateId;
                        if (houseDef.index == 0 && ConfigUtilExt.IsMay2025_Story())
                        {
                            templateId = "StoryIntroHouseTemplate";
                        }
                        else
                        {
                            templateId = "Player01HouseTemplate";
                        }   

                        house = new House(houseType, templateId);

                        context.Game.SetHouse(houseType, house);

                        if (first)
                        {
                            first = false;
                            house.isSeen = true;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Makes sure a request offer exists on the first update. The returned array is discarded,
        /// because what matters is that the offer is stored in the house manager.
        /// </summary>
        public static void FirstUpdate(HouseLogicContext context)
        {
            GetOrGenHouseRequests(context);
        }

        /// <summary>
        /// Forwards the frame delta to every AI sub controller, in list order.
        /// </summary>
        public static void OnUpdate(HouseLogicContext context, float deltaTime)
        {
            foreach (HouseAISubController aiSub in context.Ai.aiSubControllers)
            {
                aiSub.OnUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Returns null while a Request house is active, and returns the stored offer when it is
        /// non-empty. Otherwise it generates a new offer, stores it through SetHouseOptions and
        /// returns the array read back from the manager. An empty stored array counts as "no
        /// offer", so it is regenerated on the next call.
        /// </summary>
        public static string[] GetOrGenHouseRequests(HouseLogicContext context)
        {
            // There is an active house.
            if (context.Game.houseManager.GetHouse(HouseType.Request) != null)
                return null;
            
            // There is an active offer of house request templates.
            if (context.Game.houseManager.houseOptions != null && context.Game.houseManager.houseOptions.Length != 0)
                return context.Game.houseManager.houseOptions;
            
            // The first House Request we load will always be a Apartment (2 Apr 24)
            if (context.Game.houseManager.completedHouseCount.Count <= 0)
            {
                // When no house has been completed yet, the offer is always the two apartment
                // templates, with no weighting.
                HouseTemplate pinkAptHouseTemplate = HouseTemplate.GetById("AptPinkHouseTemplate");
                HouseTemplate blueAptHouseTemplate = HouseTemplate.GetById("AptBlueHouseTemplate");
                // Throws if either starting template is missing, rather than offering a single
                // option.
                if (pinkAptHouseTemplate == null || blueAptHouseTemplate == null)
                {
                    throw new UnityException("[HouseGameAIExt].GetOrGenHouseRequests failed to find starting houses!");
                }

                context.Game.SetHouseOptions(new []{pinkAptHouseTemplate.templateId, blueAptHouseTemplate.templateId});

                return context.Game.houseManager.houseOptions;
            }
            
            /* Determine weights for requests, decreasing exponentially for completed requests, 
             * and scaling the likelihood for requests with approxGardenLvl close to current. */
            List<double> weights = new List<double>();
            // The weights list runs parallel to houseTemplates, so index i in one matches index i
            // in the other, and GetRandomEntry's result indexes both.
            List<HouseTemplate> houseTemplates = HouseTemplate.GetAll();

            // The garden level defaults to 0 when the stat is absent, which puts every positive
            // approxGardenLvl in the "above level" branch.
            int gardenLvl = context.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenLevel, 0);
            double totalWeight = 0;

            for (int i = 0; i < houseTemplates.Count; ++i)
            {
                HouseTemplate houseTemplate = houseTemplates[i];
                double weight = 0;

                // A negative approxGardenLvl marks a template that is never offered as a request.
                // ChooseHouseRequest rejects the same templates.
                if (houseTemplate.approxGardenLvl < 0)
                {
                    weight = 0;
                }
                else if (context.Game.houseManager.completedHouseCount.ContainsKey(houseTemplate.templateId))
                {
                    // A completed template gets a tiny weight that is divided by 4 for each
                    // completion. For example, a template completed twice weighs 1e-5 / 16 =
                    // 6.25e-7, so repeats appear almost only when nothing unplayed is available.
                    weight = 1e-5;
                    weight /= Math.Pow(4, context.Game.houseManager.completedHouseCount[houseTemplate.templateId]);
                }
                else if (gardenLvl >= houseTemplate.approxGardenLvl)
                {
                    // Unplayed templates at or below the player's level weigh 1e5 * 2^diff, with
                    // diff clamped to 10. For example, gardenLvl 7 and approx 4 give diff 3 and a
                    // weight of 8e5, and any gap of 10 or more caps at 1.024e8, so older unplayed
                    // templates outrank ones that match the current level.
                    int diff = Mathf.Clamp(gardenLvl - houseTemplate.approxGardenLvl, 0, 10);
                    weight = 1e5 * Math.Pow(2, diff);
                }
                else
                {
                    // Templates above the player's level weigh 10 / 3^diff. One level above gives
                    // about 3.33 and five levels above gives 10/243, about 0.041. The lower clamp
                    // of 1 is already met in this branch.
                    int diff = Mathf.Clamp(houseTemplate.approxGardenLvl - gardenLvl, 1, 10);
                    weight = 10 / Math.Pow(3, diff);
                }

                weights.Add(weight);
                totalWeight += weight;
            }

            // A zero total means no template is eligible. The empty array is assigned directly on
            // the manager and returned.
            if (totalWeight <= 0)
            {
                context.Game.houseManager.houseOptions = new string[0];
                SkyDebug.LogWarning("[HouseGameAIExt].GetOrGenHouseRequests No Valid Options Left");
                return context.Game.houseManager.houseOptions;
            }

            // Grab a random index based on the weights.
            int firstNumber = GetRandomEntry(context.Game.rng, totalWeight, weights);

            HouseTemplate houseTemplate1 = houseTemplates[firstNumber];
            // Subtracting the picked weight and zeroing it removes that template from the second
            // draw, because GetRandomEntry skips non-positive weights. This guarantees two
            // distinct picks.
            totalWeight -= weights[firstNumber];
            weights[firstNumber] = 0;
            // Reached when only one template had positive weight. The offer is set to null and the
            // manager's value is returned.
            if (totalWeight <= 0)
            {
                SkyDebug.LogWarning("[HouseGameAIExt].GetOrGenHouseRequests No Valid Options Left");
                context.Game.SetHouseOptions(null);
                return context.Game.houseManager.houseOptions;
            }

            // Grab a random index based on the weights, do not allow repeat.
            int secondNumber = GetRandomEntry(context.Game.rng, totalWeight, weights);
            HouseTemplate houseTemplate2 = houseTemplates[secondNumber];

            string[] picks = new string[] { houseTemplate1.templateId, houseTemplate2.templateId };
            context.Game.SetHouseOptions(picks);
            return context.Game.houseManager.houseOptions;
        }

        /// <summary>
        /// Roulette selection: draws a value in [0, totalWeight) with System.Random.NextDouble,
        /// then subtracts each positive weight in order until the remainder reaches zero or below,
        /// and returns that index. For example, weights [2, 0, 3] with total 5 and a draw of 3.5
        /// give 1.5 after index 0, skip index 1, then -1.5 at index 2, so 2 is returned. The method
        /// returns -1 only if the loop ends without reaching zero.
        /// </summary>
        private static int GetRandomEntry(Generator random, double totalWeight, List<double> weights)
        {
            var randomWeight = new System.Random().NextDouble() * totalWeight;
            int index = -1;
            for (int i = 0; i < weights.Count; i++)
            {
                // Skipping zero weights keeps excluded templates, including an earlier pick, from
                // matching even when the remainder is already exactly zero.
                if (weights[i] <= 0)
                    continue;
                
                randomWeight -= weights[i];

                if (randomWeight <= 0)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }
        
        /// <summary>
        /// Checks that the template is in the current offer, resolves to a template, and is a
        /// request template (non-negative approxGardenLvl). It then installs it as the Request
        /// house and clears the offer, so GetOrGenHouseRequests returns null until this house is
        /// completed.
        /// </summary>
        public static void ChooseHouseRequest(HouseLogicContext context, string houseTemplateId)
        {
            if (context.Game.houseManager.houseOptions == null || context.Game.houseManager.houseOptions.Length == 0)
                throw new UnityException("[HouseGameAIExt].ChooseHouseRequest invalid houseOptions");
            
            // FirstOrDefault yields null when the id is not offered, and the null check below
            // turns that into an exception.
            string templateId = context.Game.houseManager.houseOptions.FirstOrDefault(t => t == houseTemplateId);
            if (string.IsNullOrEmpty(templateId))
            {
                throw new UnityException("[HouseGameAIExt].ChooseHouseRequest " + houseTemplateId + " is not an option");
            }

            HouseTemplate houseTemplate = HouseTemplate.GetById(templateId);
            if (houseTemplate == null)
            {
                throw new UnityException("[HouseGameAIExt].ChooseHouseRequest failed to find houseTemplate: " + templateId);
            }

            if (houseTemplate.approxGardenLvl < 0)
            {
                throw new UnityException("[HouseGameAIExt].ChooseHouseRequest HouseTemplate is not a requestHouse: " +
                                         templateId);
            }
            
            House house = new House(HouseType.Request, houseTemplateId);
            house.isSeen = true;
            // The start time is read from the counted app-alive seconds stat. CompleteHouseRequest
            // measures elapsed time against the same stat.
            house.startAt = context.Game.playerStatsManager.GetPlayerStat<double>(PlayerStat.AppAliveSecCounted, 0d);
            context.Game.SetHouse(HouseType.Request, house);

            context.Game.SetHouseOptions(null);
        }

        /// <summary>
        /// Runs the completion on the view's coroutine runner so it can wait on the ceremony UI.
        /// The Request house is cleared only after the player closes the ceremony.
        /// </summary>
        public static void CompleteHouseRequest(HouseLogicContext context)
        {
            context.View.StartCoroutine(PlayCompleteHouseRequest(context));
        }

        /// <summary>
        /// Validates the requirements, sizes the gem rewards, shows the ceremony and waits for it
        /// to close. It then grants and animates the loot, records the completion and analytics,
        /// and finally clears the Request house.
        /// </summary>
        private static IEnumerator PlayCompleteHouseRequest(HouseLogicContext context)
        {
            House house = context.Game.houseManager.GetHouse(HouseType.Request);
            if (house == null)
            {
                throw new UnityException("[HouseGameAIExt].CompleteHouseRequest Cannot complete empty house!");
            }

            HouseTemplate houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
            if (houseTemplate == null)
            {
                SkyDebug.Log("[HouseGameAIExt].CompleteHouseRequest Failed to find HouseTemplate: " +
                             house.houseTemplateId);

                throw new UnityException("[HouseGameAIExt].CompleteHouseRequest Failed to find HouseTemplate (See Logs)");
            }

            int specCountDecorCount = 0;
            int genericDecorCount = 0;
            int houseDecorOwnedCount = 0;

            // Decor whose cost uses the Astronaut spec type must be placed in full, or completion
            // throws. All other decor only adds to the generic totals that size the rewards.
            foreach (StringIntPair decorCount in houseTemplate.decorCount)
            {
                string decorTemplateId = decorCount.key;
                int targetCount = decorCount.value; 
                HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
                // currentCount is how many copies are placed in this house, not how many are
                // owned.
                int currentCount = house.CountHouseDecor(decorTemplateId);
                
                if (decorTemplate.cost != null && decorTemplate.cost.specType == SpecType.Astronaut)
                {
                    specCountDecorCount += targetCount;
                    if (currentCount < targetCount)
                    {
                        SkyDebug.Log($"[HouseGameAIExt].CompleteHouseRequest Insufficient Count: {decorTemplateId} Need {targetCount} has {currentCount}");
                        throw new UnityException("[HouseGameAIExt].CompleteHouseRequest Insufficient Count (see logs)");
                    }
                }
                else
                {
                    genericDecorCount += targetCount;
                    houseDecorOwnedCount += currentCount;
                }
            }

            int baseRewardMoon = 0;
            int bonusRewardMoon = 0;

            // The base reward is 30 gems when the template requires 10 or fewer generic decor in
            // total, and 40 gems otherwise.
            if (genericDecorCount <= 10)
            {
                baseRewardMoon = 30;
            }
            else
            {
                baseRewardMoon = 40;
            }

            // The bonus adds 5 when any generic decor is placed, and another 5 when placed generic
            // copies reach the required total. For example, a target of 12 with 5 placed gives
            // base 40 and bonus 5, while 12 placed gives bonus 10.
            if (genericDecorCount > 0 && houseDecorOwnedCount > 0)
            {
                bonusRewardMoon += 5;
            }
            
            if (genericDecorCount > 0 && houseDecorOwnedCount >= genericDecorCount)
            {
                bonusRewardMoon += 5;
            }

            StringParamLoc tip = null;
            // With no bonus, a plain thank-you line is chosen from two-digit numbered keys. With a
            // bonus, the tip string wraps a numbered big-thanks line.
            if (bonusRewardMoon <= 0)
            {
                int thankYouId = context.Game.rng.Range(1, 18);
                string tipLocId = "House/ThankYou" + thankYouId.ToString("D2");
                tip = new StringParamLoc(tipLocId);
            }
            else
            {
                int bigThanksId = context.Game.rng.Range(1, 23);
                string tipLocId = "House/BigThanks" + bigThanksId.ToString("D2");
                tip = new StringParamLoc("House/Tip", new StringParamLoc(tipLocId));
            }

            // The base chest is always reward 0 and the bonus chest reward 1. GetRewardView(i) and
            // rewardPosList rely on this index order.
            var rewards = new List<LootChest> { LootChest.ChestGems(baseRewardMoon) };
            if (bonusRewardMoon > 0)
            {
                rewards.Add(LootChest.ChestGems(bonusRewardMoon));
            }

            SkyAssetPrefab assetPrefab = new SkyAssetPrefab(AssetLoadType.StreamingAssets, "housegame/ui/prefabs", "HouseCompleteCeremony");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            HouseCompleteCeremony completeCeremony = overlaySubView.Create<HouseCompleteCeremony>(assetPrefab);
            completeCeremony.Initialize(context.Game, context.View, house, tip, rewards);
            overlaySubView.Open(completeCeremony);

            // Waits one frame so the ceremony is laid out before its reward views' positions are
            // read.
            yield return null;
            
            Camera wcam = completeCeremony.GetCanvas().worldCamera;
            List<Vector3> rewardPosList = null;
            if (rewards != null)
            {
                rewardPosList = new List<Vector3>();
                for (int i = 0; i < rewards.Count; i++)
                {
                    UIChestInfo rewardView = completeCeremony.GetRewardView(i);
                    // When a reward view is missing, the ceremony's own position is used instead.
                    // The screen point becomes the origin of that reward's fly-up animation.
                    Vector3 pos = wcam.WorldToScreenPoint(rewardView == null ? completeCeremony.transform.position : rewardView.transform.position);
                    rewardPosList.Add(pos);
                }
            }

            // The null-conditional with the false default also ends the wait if the ceremony
            // object is gone.
            while (completeCeremony?.IsOpen ?? false)
                yield return null;
            
            LootGainSubView lootGainFactory = MetaManager.instance.view.GetSubView<LootGainSubView>();
            // Loot is granted only after the ceremony closes. Index i pairs each chest with the
            // screen position captured for its view.
            for (int i = 0; i < rewards.Count; ++i)
            {
                LootChest reward = rewards[i];
                context.Game.GrantLoot(reward, AnalyticsSource.HouseRequest, null);

                lootGainFactory.FlyUpLoot(context.Game, context.View, reward, rewardPosList[i], null, null, false);
            }

            double completedAt = context.Game.playerStatsManager.GetPlayerStat<double>(PlayerStat.AppAliveSecCounted, 0d);
            // Clamped at zero so a stat that went backwards cannot log a negative duration.
            double completeTime = Math.Max(0, completedAt - house.startAt);

            // The count is incremented before the scan below. So seenBefore is true only when this
            // template's count is now above 1, and totalCompleted includes this completion.
            context.Game.houseManager.AddCompletedHouseId(houseTemplate.templateId);

            int totalCompleted = 0;
            var seenBefore = false;
            foreach (var kv in context.Game.houseManager.completedHouseCount)
            {
                if (kv.Key == houseTemplate.templateId)
                {
                    seenBefore = kv.Value > 1;
                }
                
                totalCompleted += kv.Value;
            }
            
            SkyAnalyticsSubManager.LogHouseCompleted(houseTemplate.templateId, completeTime, seenBefore, totalCompleted);

            // Clearing the Request house lets the next GetOrGenHouseRequests call build a new
            // offer.
            context.Game.SetHouse(HouseType.Request, null);
        }
        
        // ------------------------------ //
        //       CONSUME HOUSE DECOR      //
        // ------------------------------ //
        
        /// <summary>
        /// Takes cost if applicable, unlocks the HouseDecorTemplateId, and if the player has the
        /// house decor in inventory, it places the HouseDecorTemplateId in the house.
        /// </summary>
        /// <param name="doneCallback">args: string errorMessage, LootChest rewardMoon</param>
        /// <exception cref="UnityException"></exception>
        public static void ConsumeCostToUnlockAndPlaceHouseDecor(HouseLogicContext context, HouseType houseType, 
            string houseDecorTemplateId, Action<string, LootChest> doneCallback)
        {
            // Unknown decor, an unsupported house category, a missing house or template, or decor
            // not listed in the template's decorCount all throw before any cost is taken.
            HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(houseDecorTemplateId);
            if (houseDecorTemplate == null)
            {
                throw new UnityException("[HouseGameAI].ConsumeCostToUnlockHouseDecor Failed to get houseDecorTemplateId: " +
                                         houseDecorTemplateId);
            }

            if (houseType.category != HouseCategory.House &&
                houseType.category != HouseCategory.HouseAlt &&
                houseType.category != HouseCategory.Festival)
            {
                throw new UnityException("[HouseGameAI].ConsumeCostToUnlockAndPlaceHouseDecor unsupported houseType: " + houseType);
            }
            
            House requestHouse = context.Game.houseManager.GetHouse(houseType);
            if (requestHouse == null)
            {
                throw new UnityException("[HouseGameAI].ConsumeCostToUnlockAndPlaceHouseDecor Cannot unlock decor when there's no request house");
            }

            HouseTemplate houseTemplate = HouseTemplate.GetById(requestHouse.houseTemplateId);
            if (houseTemplate == null)
            {
                throw new UnityException("[HouseGameAI].ConsumeCostToUnlockAndPlaceHouseDecor Failed to find houseTemplate: " + 
                                         requestHouse.houseTemplateId);
            }

            StringIntPair tgtCount = houseTemplate.decorCount.FirstOrDefault(kv => kv.key == houseDecorTemplateId);
            if (tgtCount == null)
            {
                SkyDebug.Log("[HouseGameAI].ConsumeCostToUnlockAndPlaceHouseDecor Failed to find: " + houseDecorTemplateId +
                             " In " + houseTemplate.templateId);
                throw new UnityException("[HouseGameAI].ConsumeCostToUnlockAndPlaceHouseDecor Failed to find StringIntPair (See Logs)");
            }

            int ownedCount = context.Game.houseManager.GetHouseDecorOwnedCount(houseDecorTemplateId);
            
            LootChest cost = houseDecorTemplate.GetCost(context.Game.houseManager);
            // Ad-based costs skip the affordability check, and a null cost passes it.
            if (cost != null && cost.specType != SpecType.AdsLootChest && !context.Game.IsHaveEnough(cost))
            {
                SkyDebug.Log($"[HouseGameAIExt].ConsumeCostToUnlockHouseDecor {houseDecorTemplateId} needs {cost} insufficient cost!");
                throw new UnityException("[HouseGardenAI].ConsumeCostToUnlockHouseDecor Insufficient Cost");
            }

            // Unlocks one copy: grants the unlock hearts if positive and adds one owned copy. It
            // then places the copy at the template's slot for the current placed count, so the Nth
            // placed copy goes to slot N.
            Action onContinue = () =>
            {
                int hearts = context.Game.GetHouseDecorUnlockHearts(houseDecorTemplateId);
                var rewardHearts = LootChest.ChestHeart(new IdleNum(hearts));
                if (hearts > 0)
                {
                    context.Game.GrantLoot(rewardHearts, AnalyticsSource.HouseRequest, null);
                }

                context.Game.ModifyHouseDecorOwnedCount(houseDecorTemplateId, 1);

                HouseView houseView = context.View.GetSubView<HouseSubView>().GetHouseView(requestHouse.houseType);
                int placedCount = requestHouse.CountHouseDecor(tgtCount.key);
                string placementId = houseTemplate.GetDecorPlacementId(tgtCount.key, placedCount);
                PlacementPt point = houseView.GetPlacementPoint(placementId);
                context.Game.CreateHouseDecorInstanceOnly(houseType, houseDecorTemplateId, false, false,
                    point.GetPositionInRoomSpace(), point.GetScale(), true);

                if (houseDecorTemplate.cost != null)
                {
                    SkyAnalyticsSubManager.LogHouseDecorUnlocked(houseDecorTemplate.templateId, houseDecorTemplate.cost.specType, (double)houseDecorTemplate.cost.dropCount);
                }
                // The callback receives the heart chest even when hearts is 0 and nothing was
                // granted. For Festival houses the analytics event is sent after the callback.
                doneCallback(null, rewardHearts);
                
                if (houseType == HouseType.Festival)
                    OnFestivalPurchasedDecorAnalytics(houseDecorTemplate.templateId, context.Game, houseTemplate);
            };

            if (cost?.specType == SpecType.AdsLootChest)
            {
                SkyAdsSubManager adsSubManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                // Each completed ad adds one to this decor's watched count. Once the count reaches
                // the cost's dropCount, the decor unlocks and the counter is reset by subtracting
                // it. With dropCount 3, the first two views report (null, null) and the third
                // unlocks. Any other ad state reports "Ad Error".
                context.ai.WatchAd.Invoke($"HouseDecorUnlock_{houseDecorTemplate.templateId}", (state) =>
                {
                    if (state == AdViewState.Completed)
                    {
                        context.Game.ModifyHouseDecorWatchedAdUnlockCount(houseDecorTemplateId, 1);
                        int watchAdSoFar = context.Game.houseManager.GetUnlockDecorWatchAdCount(houseDecorTemplateId);
                        if (watchAdSoFar >= (double)cost.dropCount)
                        {
                            onContinue();
                            context.Game.ModifyHouseDecorWatchedAdUnlockCount(houseDecorTemplateId, -watchAdSoFar);
                        }
                        else
                        {
                            doneCallback(null, null);
                        }

                    }
                    else
                    {
                        doneCallback("Ad Error", null);
                    }
                });

            }
            else
            {
                // Non-ad costs are consumed before the unlock, so the affordability check above
                // must have passed.
                context.Game.ConsumeCost(cost, AnalyticsSource.HouseDecorUnlock, houseDecorTemplate.templateId);
                onContinue();
            }
        }

        /// <summary>
        /// Sums festival points spent over every decor in the template. Each decor contributes its
        /// owned count, capped at the template's target, times its cost's dropCount. For example, a
        /// target of 3 with 5 owned at cost 20 adds 60. The just-unlocked copy is included, because
        /// onContinue raised its owned count first.
        /// </summary>
        private static void OnFestivalPurchasedDecorAnalytics(string unlockedDecorTemplateId, HouseGame game, HouseTemplate houseTemplate)
        {
            IdleNum totalPtsSpent = IdleNum.zero;
            foreach (var kv in houseTemplate.decorCount)
            {
                string decorTemplateId = kv.key;
                int ownedCount = Mathf.Min(game.houseManager.GetHouseDecorOwnedCount(decorTemplateId), kv.value);

                HouseDecorTemplate tgtHDT = HouseDecorTemplate.GetById(decorTemplateId);
                totalPtsSpent += tgtHDT.cost.dropCount * ownedCount;
            }
            
            var data = new KeyValuePair<string, object>[]
            {
                new KeyValuePair<string, object>("festivalId", houseTemplate.templateId),
                new KeyValuePair<string, object>("decorId", unlockedDecorTemplateId),
                new KeyValuePair<string, object>("totalFestPtsSpent", (double)totalPtsSpent)
            };
        
            SkyAnalyticsSubManager.LogCustomEvent("FestivalUnlockDecor", data);
        }
        
        /// <summary>
        /// This method will place a decor unto the house UI sub view and ONLY
        /// instantiate the decor to the model layer. The onus lies on the invoker
        /// to make sure there's an same instance on the player's inventory and that
        /// no decor was previously placed there.
        /// </summary>
        /// <param name="houseDecorTemplateId"></param>
        /// <param name="pos"></param>
        /// <param name="scale"></param>
        public static void PlaceHouseDecorFromInventory(HouseLogicContext context, HouseType houseType, string houseDecorTemplateId, 
            Vector2 pos, Vector2 scale)
        {
            // Needs at least one owned copy that is not already in use. The used count is looked
            // up with a flag for Challenge houses, so those placements are tallied apart from the
            // others.
            int ownedCount = context.Game.houseManager.GetHouseDecorOwnedCount(houseDecorTemplateId);
            
            if (ownedCount <= 0)
            {
                throw new UnityException("[HouseGameAIExt].PlaceHouseDecorFromInventory Must own a copy of " + houseDecorTemplateId);
            }

            int usedCount = context.Game.houseManager.GetHouseDecorUsedCount(houseDecorTemplateId, houseType.category == HouseCategory.Challenge);

            if (usedCount >= ownedCount)
            {
                throw new UnityException($"[HouseGameAIExt].PlaceHouseDecorFromInventory all copies in use: {houseDecorTemplateId} [{ownedCount}/{usedCount}]");
            }

            HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(houseDecorTemplateId);
            if (decorTemplate == null)
            {
                // Returns silently for an unknown template, even though the ownership checks
                // passed.
                return;
            }

            House house = context.Game.houseManager.GetHouse(houseType);
            // Walls and floors fill a single slot. Any existing one is removed first, which also
            // releases its used count when it was player-owned.
            if (decorTemplate.decorType == HouseDecorType.Wall || decorTemplate.decorType == HouseDecorType.Floor)
            {
                if (house.GetFirstHouseDecorsByType(decorTemplate.decorType) != null)
                {
                    HouseDecor instance = house.GetFirstHouseDecorsByType(decorTemplate.decorType);
                    RemoveHouseDecor(context, houseType, instance.instanceId);
                }
            }
            
            // The used count is incremented only after the instance is created, which keeps it
            // matched to placed copies.
            context.Game.CreateHouseDecorInstanceOnly(houseType, houseDecorTemplateId, true, true, pos, scale, true);
            context.Game.ModifyHouseDecorUsedCount(houseDecorTemplateId, 1, houseType);
        }

        /// <summary>
        /// Finds the instance by id. An unknown id is ignored and a non-removable instance throws.
        /// The used count is decremented only for player-owned decor, so removing default decor
        /// frees no inventory.
        /// </summary>
        public static void RemoveHouseDecor(HouseLogicContext context, HouseType houseType, long houseDecorInstanceId)
        {
            context.Game.FindHouseDecor(houseDecorInstanceId, out HouseType far_type, out HouseDecor houseDecor);
            if (houseDecor == null)
            {
                return;
            }

            if (!houseDecor.isCanRemove)
            {
                throw new UnityException($"[HouseGameAIExt].RemoveHouseDecor Trying to remove houseDecorInstanceId: {houseDecorInstanceId} that has isCanRemove: {houseDecor.isCanRemove}");
            }
            
            context.Game.RemoveHouseDecorInstanceOnly(houseDecorInstanceId);
            if (houseDecor.isPlayerOwned)
            {
                context.Game.ModifyHouseDecorUsedCount(houseDecor.templateId, -1, houseType);
            }
        }

        public static void PlaceHouseDecorPreview(HouseLogicContext context, HouseType houseType, string houseDecorTemplateId, Vector2 pos, Vector2 scale)
        {
            context.Game.CreateHouseDecorPreview(houseType, houseDecorTemplateId, pos, scale);
        }

        /// <summary>
        /// Does nothing unless the house has a preview whose template still resolves.
        /// </summary>
        public static void RemoveHouseDecorPreview(HouseLogicContext context, HouseType houseType)
        {
            House house = context.Game.houseManager.GetHouse(houseType);
            if (house == null || house.decorPreview == null)
            {
                return;
            }
            
            HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(house.decorPreview.templateId);
            if (houseDecorTemplate == null)
            {
                return;
            }

            context.Game.RemoveHouseDecorPreview(houseType);
        }

        /// <summary>
        /// For each default decor entry, call i adds a copy only while at most i copies of that
        /// template are placed. For example, entry (X, 2) with none placed fills slot 0 on i=0 and
        /// then slot 1 on i=1, and copies already present are not duplicated. HouseAlt houses also
        /// fill their required decor, limited to owned copies.
        /// </summary>
        public static void AddDefaultDecorsIfNeeded(HouseLogicContext context, House house, bool isWallAndFloorOnly = false)
        {
            if (house == null)
                return;
            
            HouseTemplate houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
            
            Action<StringIntPair, bool, int> defaultDecorAdder = (decorPair, isMustOwn, decorIndex) =>
            {
                HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(decorPair.key);
                // In wall-and-floor-only mode, every other decor type is skipped.
                if (isWallAndFloorOnly && 
                    houseDecorTemplate.decorType != HouseDecorType.Floor && houseDecorTemplate.decorType != HouseDecorType.Wall)
                {
                    return;
                }
                
                List<HouseDecor> currentUses = house.GetUsedHouseDecorsByType(houseDecorTemplate.decorType);

                int placedCount = currentUses != null ? currentUses.Count(instance => instance.templateId == decorPair.key) : 0;
                int ownedCount = context.Game.houseManager.GetHouseDecorOwnedCount(decorPair.key);

                bool isCanRemove = true;

                // Decor listed in a challenge template's default challenge decors is created as
                // non-removable. RemoveHouseDecor then refuses to delete it.
                if (houseTemplate is ChallengeHTemplate)
                {
                    ChallengeHTemplate challengeHouse = houseTemplate as ChallengeHTemplate;
                    if (challengeHouse.defaultChallengeDecors != null)
                    {
                        foreach (StringIntPair kv in challengeHouse.defaultChallengeDecors)
                        {
                            if (kv.key == decorPair.key)
                            {
                                isCanRemove = false;
                                break;
                            }
                        }
                    }
                }
                
                // A null usage list counts as zero placed copies.
                if (currentUses == null || placedCount <= decorIndex)
                {
                    // When isMustOwn is set, copy i needs more than i owned copies. Owning 2 of a
                    // required 3 therefore places at most 2.
                    if (!isMustOwn || ownedCount > decorIndex)
                    {
                        string placementId = houseTemplate.GetDecorPlacementId(decorPair.key, placedCount);
                        PlacementPt placementPoint =
                            context.View.GetSubView<HouseSubView>().GetHouseView(house.houseType)
                                ?.GetPlacementPoint(placementId);
                        // A missing view or placement point skips only this copy, with a warning.
                        if (placementPoint == null)
                        {
                            SkyDebug.LogWarning($"[HouseGameAIExt].AddDefaultDecorsIfNeeded: no placement point '{placementId}' on the HouseView for houseType {house.houseType} - skipping default decor {decorPair.key} (decorIndex {decorIndex}).");
                            return;
                        }
                        context.Game.CreateHouseDecorInstanceOnly(house.houseType, decorPair.key, false, isCanRemove,
                            placementPoint.GetPositionInRoomSpace(), placementPoint.GetScale(), false);
                    }
                }
            };
            
            foreach (StringIntPair decorPair in houseTemplate.defaultDecorCount)
            {
                for (int i = 0; i < decorPair.value; ++i)
                {
                    defaultDecorAdder(decorPair, false, i);
                }
            }
            
            if (house.houseType.category == HouseCategory.HouseAlt)
            {
                foreach (StringIntPair decorPair in houseTemplate.decorCount)
                {
                    for (int i = 0; i < decorPair.value; ++i)
                    {
                        defaultDecorAdder(decorPair, true, i);
                    }
                }
            }
        }
        
        /// <summary>
        /// Refills the default decor of one decor type. placedCount counts every used decor of that
        /// type, not just this template, and a copy is added only while that count is below the
        /// entry's value.
        /// </summary>
        public static void AddDefaultBySlot(HouseLogicContext context, House house, HouseDecorType decorType)
        {
            if (house == null)
                return;
            
            HouseTemplate houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
            foreach (StringIntPair decorPair in houseTemplate.defaultDecorCount)
            {
                for (int i = 0; i < decorPair.value; ++i)
                {
                    HouseDecorTemplate houseDecorTemplate = HouseDecorTemplate.GetById(decorPair.key);
                    if (houseDecorTemplate.decorType == decorType)
                        {
                        List<HouseDecor> currentUses = house.GetUsedHouseDecorsByType(houseDecorTemplate.decorType);

                        int placedCount = currentUses?.Count ?? 0;
                        if (placedCount < decorPair.value)
                        {
                            string placementId = houseTemplate.GetDecorPlacementId(decorPair.key, placedCount);
                            PlacementPt placementPoint = context.View.GetSubView<HouseSubView>().GetHouseView(house.houseType)?.GetPlacementPoint(placementId);
                            if (placementPoint == null)
                            {
                                SkyDebug.LogWarning($"[HouseGameAIExt].AddDefaultBySlot: no placement point '{placementId}' on the HouseView for houseType {house.houseType} - skipping default decor {decorPair.key}.");
                                // Moves on to the next index of the same entry rather than
                                // stopping.
                                continue;
                            }
                            context.Game.CreateHouseDecorInstanceOnly(house.houseType, decorPair.key, false, true, placementPoint.GetPositionInRoomSpace(), placementPoint.GetScale(), false);
                        }
                    }
                }
            }
        }

        // ------------------------------//
        //          HOUSE UNITS          //
        // ------------------------------//

        public static void PlacePetFromInventory(HouseLogicContext context, HouseType houseType, string petTemplateId, 
            Vector2 pos, Vector2 scale)
        {
            // Requires an owned pet with a pet unit template that is not yet placed in this house
            // category. It allocates an instance id, stores the HouseUnit record, spawns the
            // runtime unit with no default dispatcher and raises the used count.
            Pet petInInventory = context.Game.petManager.GetPet(petTemplateId);
            
            if (petInInventory == null)
            {
                throw new UnityException("[HouseGameAIExt].PlacePetFromInventory Must own a copy of " + petTemplateId);
            }
            
            PetUnitTemplate tpl = UnitTemplate.GetUnitById(petTemplateId) as PetUnitTemplate;
            if (tpl == null)
            {
                throw new UnityException("[HouseGameAIExt].PlacePetFromInventory Is not pet Unit Template " + petTemplateId);
            }

            if (context.Game.houseManager.GetPetUsedCount(petTemplateId, houseType.category) > 0)
            {
                throw new UnityException("[HouseGameAIExt].PlacePetFromInventory Already placed pet: " + petTemplateId);
            }
            
            House house = context.Game.houseManager.GetHouse(houseType);
            
            // The id is incremented and then stored back, so ids stay unique as long as every
            // allocation goes through this counter.
            long unitInstanceId = context.Game.houseManager.instanceId + 1;
            context.Game.houseManager.instanceId = unitInstanceId;
            // The pet is placed facing left (isFaceRight false), with sorting order 0.
            PlacementSettings showcasePos = new PlacementSettings(false, pos, scale, 0);
            HouseUnit hUnit = new HouseUnit(unitInstanceId, petInInventory.templateId, showcasePos.roomPos, showcasePos.scale, showcasePos.isFaceRight, true, true, petInInventory);

            house.AddHouseUnit(hUnit);

            CreateNewUnit(context, tpl.templateId, houseType, showcasePos, null);

            
            context.Game.ModifyHousePetUsedCount(tpl.templateId, 1, houseType);
        }

        /// <summary>
        /// A missing house is ignored and an unknown record throws. The runtime unit is looked up
        /// by template id, which holds because PlacePetFromInventory allows only one placed copy
        /// per pet. The record is removed and the count lowered before the unit exits the room.
        /// </summary>
        public static void RemoveHousePet(HouseLogicContext context, HouseType houseType, long housePetInstanceId)
        {
            House house = context.Game.houseManager.GetHouse(houseType);
            if (house == null)
            {
                return;
            }

            HouseUnit houseUnit = house.GetHouseUnit(housePetInstanceId);
            if (houseUnit == null)
            {
                throw new UnityException("[HouseGameAIExt].RemoveHousePet could not find unit");
            }

            long unitInstanceId = house.unitsManager.GetByTemplateId(houseUnit.templateId);
            Unit unit = house.unitsManager.Get(unitInstanceId);

            context.Game.RemoveHousePetInstanceOnly(housePetInstanceId);
            context.Game.ModifyHousePetUsedCount(houseUnit.templateId, -1, houseType);
            context.Game.UnitExitRoom(unit, houseType, housePetInstanceId);
        }

        /// <summary>
        /// Toggles the facing of the saved HouseUnit record, then raises the flipped event with
        /// pooled event data so listeners can update the view.
        /// </summary>
        public static void FlipHouseUnit(HouseLogicContext context, HouseType houseType, long houseInstanceId)
        {
            House house = context.Game.houseManager.GetHouse(houseType);
            if (house == null)
            {
                return;
            }

            HouseUnit houseUnit = house.GetHouseUnit(houseInstanceId);
            if (houseUnit == null)
            {
                throw new UnityException("[HouseGameAIExt].FlipHouseUnit could not find unit");
            }

            long unitInstanceId = house.unitsManager.GetByTemplateId(houseUnit.templateId);
            Unit unit = house.unitsManager.Get(unitInstanceId);
            
            houseUnit.isFaceRight = !houseUnit.isFaceRight;
            
            context.Game.ModelEventHouseUnitFlipped?.Invoke(EventsData.EventDataPool.instance.GetModelEventHouseUnitFlippedData(houseType, houseInstanceId));
        }

        /// <summary>
        /// Spawns a unit at a named placement point and returns -1 when that point is missing.
        /// postCreateUnit runs before the dispatcher is set and AcceptUnit hands the unit to the
        /// AI, so the callback can configure the unit first.
        /// </summary>
        public static long CreateNewUnit(HouseLogicContext context, string unitTemplateId, HouseType houseType, string spawnPlacementId, string defaultAIDispatcherId, Action<Unit> postCreateUnit = null)
        {
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            Unit unit = CreateUnitAndEnterRoom(context, houseType, unitTemplate, spawnPlacementId);

            if (unit == null)
            {
                return -1;
            }

            if (postCreateUnit != null)
            {
                postCreateUnit(unit);
            }

            unit.ai.defaultAIDispatcher = defaultAIDispatcherId;
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);

            return unit.instanceId;
        }

        /// <summary>
        /// Same as the named-point overload, but places the unit with explicit settings and has no
        /// -1 path.
        /// </summary>
        public static long CreateNewUnit(HouseLogicContext context, string unitTemplateId, HouseType houseType, PlacementSettings placementSettings, string defaultAIDispatcherId, Action<Unit> postCreateUnit = null)
        {
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            Unit unit = CreateUnitAndEnterRoom(context, houseType, unitTemplate, placementSettings);

            if (postCreateUnit != null)
            {
                postCreateUnit(unit);
            }

            unit.ai.defaultAIDispatcher = defaultAIDispatcherId;
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);

            return unit.instanceId;
        }

        /// <summary>
        /// The unit joins the house's unit manager before the point lookup. If the point is
        /// missing, the unit is removed from the house again and null is returned.
        /// </summary>
        private static Unit CreateUnitAndEnterRoom(HouseLogicContext context, HouseType houseType, UnitTemplate unitTemplate, string spawnPlacementId)
        {
            House house = context.Game.houseManager.GetHouse(houseType);
            Unit unit = context.Game.unitsManager.Create(unitTemplate.templateId);
            house.unitsManager.Add(unit);

            PlacementPt sp = context.View.GetSubView<HouseSubView>().GetHouseView(houseType).GetPlacementPoint(spawnPlacementId);

            if (sp == null)
            {
                house.unitsManager.Remove(unit.instanceId);
                SkyDebug.LogError("[HouseGameAIExt] Placement point not found: " + spawnPlacementId);
                return null;
            }

            PlacementSettings placeSettings = sp.ToPlacementSettings();
            context.Game.UnitEnterRoom(context.Ai.updateFrames, unit, house, placeSettings);

            return unit;
        }

        private static Unit CreateUnitAndEnterRoom(HouseLogicContext context, HouseType houseType, UnitTemplate unitTemplate, PlacementSettings placementSettings)
        {
            House house = context.Game.houseManager.GetHouse(houseType);
            Unit unit = context.Game.unitsManager.Create(unitTemplate.templateId);
            house.unitsManager.Add(unit);

            // Builds a new PlacementSettings from the caller's values and passes that to
            // UnitEnterRoom.
            PlacementSettings ps = new PlacementSettings(placementSettings.isFaceRight, placementSettings.roomPos, placementSettings.scale, placementSettings.sortingOrder);
            context.Game.UnitEnterRoom(context.Ai.updateFrames, unit, house, ps);

            return unit;
        }
    }
}
