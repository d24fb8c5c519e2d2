/*
 * Builds, refreshes and sells the sky store's offers and picks which offer should pop up next,
 * working on state held by the game's store manager. OnUpdate first runs OnFirstUpdateInit until
 * the store is unlocked. After that, each update settles one confirmed in-app purchase, expires
 * offers, resets daily counters, and rebuilds the store with ForceGenerateStore when any of these
 * asks for it or the data is older than five minutes. OnUpdateFourFPS resumes pending purchase
 * restores and, while no overlay is open, refreshes the popup choice in UpdatePopupOffer.
 * Purchase, HandleIAPPurchase and the ad callback all end in GrantLootAndCompletePurchase, which
 * records the purchase and regenerates the store. The static oldFestivalId and oldPetEventId hold
 * the event ids the current store was built with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Miraren.Account;
using Miraren.Ads;
using Miraren.AdorableGarden.EventsData;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Miraren.AdorableGarden.AI
{
    public static class SkyStoreGardenAISubControllerExt
    {
        /// <summary>
        /// Decides from the season, big level and quest index whether the store logic may run. The
        /// three comparisons form a lexicographic check. With the default minimums (0, 1, -1), any
        /// season above 0 or big level above 1 passes, and so does season 0 at big level 1 with a
        /// quest index of at least -1. With the retention config (0, 0, 4), season 0 level 0 with
        /// quest 3 fails and quest 4 passes.
        /// </summary>
        public static bool IsUnlocked(BaseGame game)
        {
            int seasonId = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SeasonId, 0);
            int seasonBigLevelId = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SeasonBigLevelId, 0);
            int questIndex = game.GetQuestIndex();
            
            int minSeasonId = 0;
            int minSeasonBigLevelId = 1;
            int minQuestIndex = -1;
            if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                minSeasonId = 0;
                minSeasonBigLevelId = 0;
                minQuestIndex = 4;
            }
            
            // S0L0.Q4
            return (seasonId > minSeasonId)
                || (seasonId == minSeasonId && seasonBigLevelId > minSeasonBigLevelId)
                || (seasonId == minSeasonId && seasonBigLevelId == minSeasonBigLevelId && questIndex >= minQuestIndex);
        }
        /// <summary>
        /// Runs from OnUpdate on every update until isInit is set. Because isInit is only set at
        /// the end, a locked store keeps returning here each update and does nothing else.
        /// </summary>
        public static void OnFirstUpdateInit(SkyStoreGardenAISubController subController, LogicContext context)
        {
            // Clearing the remembered event ids makes the next comparison in OnUpdate treat any
            // active festival or pet event as new, unless ForceGenerateStore below records them
            // first.
            oldFestivalId = null;
            oldPetEventId = null;

            if (subController.isInit) return;
            
            double honeyToSpend = context.game.playerStatsManager.GetPlayerStat<double>(PlayerStat.HoneyToSpend, 0);
            // Returning before isInit is set also keeps OnUpdateFourFPS, and with it purchase
            // restoring, idle until the store is unlocked.
            if (!IsUnlocked(context.game)) return;
            
            //Browse lastOfferPopupAt and remove anything that was older than 7 days
            long nowTick = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // Keys are collected first and removed in a second loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<string> removeList = new List<string>();
            foreach (var kv in context.game.storeManager.lastOfferPopupAt)
            {
                // Seven days is 604800 seconds. An entry shown exactly 604800 seconds ago is
                // dropped, so that offer later counts as never shown in UpdatePopupOffer.
                if (nowTick - kv.Value >= (long)TimeSpan.FromDays(7).TotalSeconds)
                {
                    removeList.Add(kv.Key);
                }
            }
            foreach (string removeOfferId in removeList)
            {
                context.game.storeManager.lastOfferPopupAt.Remove(removeOfferId);
            }

            // The daily reset runs before the first store build, so the bought counts copied from
            // dailyPurchaseCount during generation already reflect a new day.
            OnUpdate_ProcessDailyPurchaseCount(subController, context);
            ForceGenerateStore(subController, context);
            UpdatePopupOffer(subController, context);
            subController.isInit = true;
        }

        /// <summary>
        /// Chooses the next offer to pop up and stores it in nextPopupOfferId, or stores null when
        /// nothing qualifies. Every candidate gets a weight and one weighted random draw picks
        /// among them. A saved choice is kept while its id still maps to a generator, so the draw
        /// only happens again after OnPopupOfferShown clears the saved id or the offer disappears.
        /// </summary>
        public static void UpdatePopupOffer(SkyStoreGardenAISubController subController, LogicContext context)
        {
            //Check already saved value
            string nextShowOfferId = context.game.storeManager.nextPopupOfferId;
            if (nextShowOfferId != null && SkyOfferGenerator.GetGeneratorByOfferId(nextShowOfferId) != null)
            {
                //Still exists
                return;
            }			

            // Without generated store data there is nothing to weigh, so the saved choice, which
            // may be null, is left as it is.
            SkyStoreData sd = context.game.storeManager.skyStoreData;
            if (sd == null)
                return;
			
            //Generate list of offers to evaluate
            List<SkySpecialOfferSetBase> eligibleOfferSets = new List<SkySpecialOfferSetBase>();
            //Add offers without fanfare
            if (sd.permanentOffers != null)
                eligibleOfferSets.AddRange(sd.permanentOffers);
			
            //Add offers with fanfare
            if (sd.limitedTimeOffers != null)
                eligibleOfferSets.AddRange(sd.limitedTimeOffers);
            
            //Add other offers with fanfare
            if (sd.festOfferSets != null)
                eligibleOfferSets.AddRange(sd.festOfferSets);
            // Only these five offer groups take part in popups. The coin, cash, gem, lootbox,
            // voucher, daily and skip-it sets built by GenerateSkyStoreData are never candidates
            // here.
            if (sd.mergeOfferSets != null)
                eligibleOfferSets.AddRange(sd.mergeOfferSets);
            if (sd.petOfferSets != null)
                eligibleOfferSets.AddRange(sd.petOfferSets);

            //Evaluate
            long nowTick = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // Each entry pairs an offer id with its weight. The weights are summed in chanceTotal,
            // so an entry's share of the draw is its weight divided by that total.
            List<Tuple<string, float>> chanceList = new List<Tuple<string, float>>();//the higher the chance, the more it's guaranteed to show
            float chanceTotal = 0;
            for (int i = 0; i < eligibleOfferSets.Count; i++)
            {
                SkySpecialOfferSetBase offerSet = eligibleOfferSets[i];
                // The first offer of a set stands for the whole set in the generator lookup, the
                // purchase-limit check and the session checks.
                string offerId = offerSet.offers[0].id;
                var generator = SkyOfferGenerator.GetGeneratorByOfferId(offerId);
                if (generator == null)
                    continue;

                //Cooldown must not be negative
                long cooldown = generator.GetPopupOfferCD();
                // A negative cooldown takes the set out of popups entirely. A zero cooldown means
                // no minimum wait between showings.
                if (cooldown < 0)
                    continue;
				
                //Also still have purchase left
                if (offerSet.offers[0].boughtCount >= offerSet.offers[0].maxPurchaseCount)
                    continue;

                //Don't show if already shown this session
                if (context.game.storeManager.IsOfferPopupThisSession(offerId))
                    continue;

                //Don't show if already shown another offer in the same category
                if (!string.IsNullOrEmpty(generator.GetOfferPopupCategory()) &&
                    context.game.storeManager.sessionOfferPopupCategory.Contains(generator.GetOfferPopupCategory()))
                    continue;

                // A value of zero or below is treated as never shown before.
                long lastPopupAt = context.game.storeManager.GetLastPopupAt(offerId);
                
                //First time see this offer
                if (lastPopupAt <= 0)
                {
                    //Daily offers get only passive chance to pop up
                    if (generator.GetOfferPopupCategory() == "Daily")
                    {
                        // A never-shown daily offer gets weight 10, and any other never-shown
                        // offer gets weight 1000. Against a single never-shown non-daily offer, a
                        // daily one is therefore picked about 10 times in 1010.
                        chanceTotal += MAX_CHANCE_PER_TIME_PASSED;
                    }
                    else
                    {
                        chanceTotal += SHOW_IMMEDIATELY_CHANCE;
                    }
                    chanceList.Add(Tuple.Create(offerId, generator.GetOfferPopupCategory() == "Daily" ? MAX_CHANCE_PER_TIME_PASSED : SHOW_IMMEDIATELY_CHANCE));
                }
                else
                {
                    // Seconds since this offer last popped up. With a positive cooldown of 3600,
                    // for example, it stays out of the draw until timePassed reaches 3600.
                    long timePassed = nowTick - lastPopupAt;
                    //With a positive cooldown, only eligible if timePassed >= cooldown
                    if (cooldown > 0 && timePassed < cooldown)
                    {
                        continue;
                    }
						
                    // The weight is read off popupChanceByTimePassed, so the longer an offer has
                    // gone unseen, the larger its weight.
                    float whenAgainChance = MathUtil.GetInterpolationValue(popupChanceByTimePassed, timePassed);
                    //MathUtil.GetInterpolationValue can outside the range between 0-1. clamp it
                    whenAgainChance = Mathf.Clamp(whenAgainChance, popupChanceByTimePassed[0].y, popupChanceByTimePassed[popupChanceByTimePassed.Length - 1].y);
                    chanceTotal += whenAgainChance;
                    chanceList.Add(Tuple.Create(offerId, whenAgainChance));
                }
            }
            
            //DecorOfferSeries
            int nextDecorSeriesStepIndex = DecorSeriesOfferGardenAISubControllerExt.GetNextStepIndex(context.game);
            // A negative step index means there is no decor series step left to offer, so the
            // series gets no entry.
            if (nextDecorSeriesStepIndex >= 0)
            {
                if (!context.game.storeManager.IsOfferPopupThisSession("DecorSeries"))
                {
                    long lastPopupAt = context.game.storeManager.GetLastPopupAt("DecorSeries");
                    if (lastPopupAt <= 0)
                    {
                        chanceTotal += SHOW_IMMEDIATELY_CHANCE;
                        chanceList.Add(Tuple.Create("DecorSeries", SHOW_IMMEDIATELY_CHANCE));
                    }
                    else
                    {
                        // 43200 seconds is 12 hours, the same x value as the middle point of
                        // popupChanceByTimePassed. Once the cooldown has passed, the weight
                        // therefore starts at the curve's value for 12 hours.
                        const int CD = 43200;
                        long timePassed = nowTick - lastPopupAt;

                        if (timePassed >= CD)
                        {
                            float whenAgainChance = MathUtil.GetInterpolationValue(popupChanceByTimePassed, timePassed);
                            whenAgainChance = Mathf.Clamp(whenAgainChance, popupChanceByTimePassed[0].y,
                                popupChanceByTimePassed[popupChanceByTimePassed.Length - 1].y);
                            chanceTotal += whenAgainChance;
                            chanceList.Add(Tuple.Create("DecorSeries", whenAgainChance));
                        }
                    }
                }
            }
            
            //EndlessOffer
            if (EndlessOfferGardenAISubControllerExt.IsEndlessOfferHasItemsLeft(context.game as GardenGame))
            {
                // Unlike the checks above, this entry is not filtered by IsOfferPopupThisSession,
                // and only a negative last-popup time counts as never shown.
                long lastPopupAt = context.game.storeManager.GetLastPopupAt("EndlessOffer");
                if (lastPopupAt < 0)
                {
                    chanceTotal += SHOW_IMMEDIATELY_CHANCE;
                    chanceList.Add(Tuple.Create("EndlessOffer", chanceTotal));
                }
                else
                {
                    const int CD = 43200;
                    long timePassed = nowTick - lastPopupAt;

                    if (timePassed >= CD)
                    {
                        float whenAgainChance =
                            MathUtil.GetInterpolationValue(popupChanceByTimePassed, timePassed);
                        whenAgainChance = Mathf.Clamp(whenAgainChance, popupChanceByTimePassed[0].y,
                            popupChanceByTimePassed[popupChanceByTimePassed.Length - 1].y);
                        chanceTotal += whenAgainChance;
                        chanceList.Add(Tuple.Create("EndlessOffer", whenAgainChance));
                    }
                }
            }

            // Unity's float Random.Range includes both ends. Subtracting each weight in turn and
            // stopping at zero or below picks entry k with probability weight_k divided by
            // chanceTotal. For example, with [(A, 1000), (B, 10)] and a roll of 1005, A leaves 5,
            // B leaves -5, and B is chosen. A roll equal to chanceTotal still reaches zero on the
            // last entry, hence the <= test.
            float roll = UnityEngine.Random.Range(0, chanceTotal);
            string chosenOffer = null;
            foreach (var chance in chanceList)
            {
                roll -= chance.Item2;
                if (roll <= 0)
                {
                    chosenOffer = chance.Item1;
                    break;
                }
            }
            // When chanceList is empty, chanceTotal is 0, the roll is 0, the loop body never runs,
            // and null is stored.
            context.game.storeManager.nextPopupOfferId = chosenOffer;
        }
        
        /// <summary>
        /// Popup weight for a daily offer that has never been shown. It equals the last point of
        /// popupChanceByTimePassed.
        /// </summary>
        private const float MAX_CHANCE_PER_TIME_PASSED = 10f;
        /// <summary>
        /// Popup weight for a never-shown non-daily offer. It is 100 times the largest weight a
        /// previously shown offer can reach, so new offers nearly always win the draw.
        /// </summary>
        private const float SHOW_IMMEDIATELY_CHANCE = 1000f;

        /// <summary>
        /// Runs on the slower four-times-a-second tick. Nothing runs before OnFirstUpdateInit has
        /// finished, so restores and popups wait for the store to unlock.
        /// </summary>
        public static void OnUpdateFourFPS(SkyStoreGardenAISubController subController, LogicContext context,
            float deltaTime)
        {
            if (!subController.isInit) return;
            OnUpdateFourFPS_RestorePurchase(subController, context, deltaTime);

            int seasonId = context.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SeasonId, 0);
            int seasonBigLevelId = context.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SeasonBigLevelId, 0);

            if (IsUnlocked(context.game))
            {
                int overlayCount = MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount();
                // The popup choice is only refreshed while no overlay is open.
                if (overlayCount == 0)
                {
                    UpdatePopupOffer(subController, context);
                }
            }
        }

        #region Important Code
        /// <summary>
        /// Digs the first cart item's product out of a pending order. It returns null for a null
        /// order, a null cart, or an empty item list.
        /// </summary>
        static Product GetFirstProductFromPendingOrder(PendingOrder pendingOrder){
            if (pendingOrder == null)
                return null;
        
            // The pending order is read through the Order base type of Unity Purchasing to reach
            // its ordered cart.
            var cart = ((Order)pendingOrder).CartOrdered;
            if (cart == null)
                return null;

            IReadOnlyList<CartItem> items = cart.Items();
            if (items == null || items.Count <= 0)
                return null;
        
            return items.FirstOrDefault().Product;
        }

        /// <summary>
        /// Starts at most one restore of a purchase the store sub-manager reports as awaiting
        /// restore. The please-wait canvas shown below doubles as the in-progress flag: the early
        /// return at the top keeps later ticks from starting another restore until the callback
        /// hides it.
        /// </summary>
        static void OnUpdateFourFPS_RestorePurchase(SkyStoreGardenAISubController subController, LogicContext context, float deltaTime)
        {
            if (MetaManager.instance.isShowPleaseWaitCanvas)
                return;
            
            SkyStoreSubManager storeSubManager = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
            // Until the store sub-manager reports it is initialised, no pending order is queried.
            if (!storeSubManager.IsInit())
                return;
            
            PendingOrder order = storeSubManager.GetPurchaseAwaitingRestore();
            if (order == null)
                return;
            
            SkyDebug.Log("[SkyStoreGardenAISubController].OnUpdateFourFPS Restoring Purchase productId: " + GetFirstProductFromPendingOrder(order).definition.storeSpecificId);
            PlayerDataSubManager playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            // The save lock taken here is released in the callback with the same key. Each
            // increment is paired with exactly one decrement whether the restore fails or
            // succeeds.
            playerDataSubManager.IncSaveLock("SkyStoreGardenAISubController.Purchase.IAP.Restore");
            MetaManager.instance.ShowPleaseWaitCanvas("SkyStoreGardenAISubController.Purchase.IAP.Restore");
            storeSubManager.BeginPurchaseRestoreProcess(GetFirstProductFromPendingOrder(order).definition.storeSpecificId, result =>
            {
                MetaManager.instance.HidePleaseWaitCanvas("SkyStoreGardenAISubController.Purchase.IAP.Restore");
                playerDataSubManager.DecSaveLock("SkyStoreGardenAISubController.Purchase.IAP.Restore");
                
                // A non-empty error string marks a failed restore. Either way, the canvas and the
                // save lock have already been released above.
                if (!string.IsNullOrEmpty(result.error))
                {
                    SkyDebug.Log("[SkyStoreGardenAISubControllerExt].OnUpdateFourFPS Restore Purchase Failed for " + GetFirstProductFromPendingOrder(order).definition.storeSpecificId);
                    Debug.LogError("[SkyStoreGardenAISubControllerExt].OnUpdateFourFPS Restoring Purchase Error " + result.error);
                }
                else
                {
                    SkyDebug.Log("[SkyStoreGardenAISubControllerExt].OnUpdateFourFPS Restore Purchase Success for " + GetFirstProductFromPendingOrder(order).definition.storeSpecificId);
                }
            });
        }
        #endregion

        /// <summary>
        /// Entry point for each logic update. The four process steps are always run in this order:
        /// purchases, expiry, daily purchase reset, festival daily counts.
        /// </summary>
        public static void OnUpdate(SkyStoreGardenAISubController subController, LogicContext context, float deltaTime)
        {
            if (!subController.isInit)
            {
                OnFirstUpdateInit(subController, context);
                return;
            }
            
            bool shouldForceGenerate = false;
            OnUpdate_ProcessPurchase(subController, context);
            // The call is written before the || so it runs every update; writing the flag first
            // would skip the call once the flag was already true.
            shouldForceGenerate = OnUpdate_ProcessExpired(subController, context) || shouldForceGenerate;
            shouldForceGenerate = OnUpdate_ProcessDailyPurchaseCount(subController, context) || shouldForceGenerate;
            shouldForceGenerate = FestivalHouseAISubControllerExt.OnUpdate_ProcessDailyProcessCount(context.game) || shouldForceGenerate;

            // regenerate every 5-mins
            if (!shouldForceGenerate)
            {
                long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                long? createdAt = context.game.storeManager.skyStoreData?.createdAt;
                // With no store data, createdAt is null and GetValueOrDefault gives 0, so the age
                // test alone never triggers a rebuild.
                long? createAtDiff = createdAt.HasValue ? (now - createdAt.Value) : (long?)null;
                const long kAutoGenerateInterval = 5 * 60;
                // Rebuilds when the store is more than 300 seconds old, or when the festival or
                // pet event id differs from the one the store was built with and is non-empty. For
                // example, a store created at 1000 is rebuilt by the first update after 1300. An
                // event ending, so that its id becomes null or empty, does not by itself trigger a
                // rebuild.
                if ((createAtDiff.GetValueOrDefault() > kAutoGenerateInterval)
                    || oldFestivalId != context.game.festivalManager?.eventId && !string.IsNullOrEmpty(context.game.festivalManager?.eventId)
                    || (oldPetEventId != context.game.petEventManager?.eventId && !string.IsNullOrEmpty(context.game.petEventManager?.eventId)))
                {
                    shouldForceGenerate = true;
                }
            }
            
            if (shouldForceGenerate)
            {
                ForceGenerateStore(subController, context);
            }
        }

        /// <summary>
        /// Settles at most one confirmed in-app product per call. The ids are tried in list order,
        /// and each is offered to every AI sub-controller until one reports it handled. Only the
        /// first handled id is removed; ids nobody handles stay in the list and are tried again on
        /// the next update.
        /// </summary>
        static void OnUpdate_ProcessPurchase(SkyStoreGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            var confirmedProductIds = gContext.Game.storeManager.confirmedProductIds;
            if (confirmedProductIds.Count <= 0)
                return;

            MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            
            //Evaluate all confirmed transaction, grant reward for all of them immediately
            
            //At this point, we only have 1 product that we need to handle
            int completedProductIndex = -1;

            // The search covers every sub-controller, so a product can belong to any feature, not
            // just the sky store.
            var allSubControllers = gContext.Ai.aiSubControllers;
            for (int i = 0; i < confirmedProductIds.Count; i++)
            {
                string productId = confirmedProductIds[i];
                bool handled = false;
                foreach (var subController2 in allSubControllers)
                {
                    handled = subController2.HandleIAPPurchase(productId);
                    if (handled)
                    {
                        break;
                    }
                }
                
                if (handled)
                {
                    completedProductIndex = i;
                    break;
                }
            }

            // A completedProductIndex of -1 means nothing was handled this update, so the list and
            // the store are left unchanged.
            if (completedProductIndex >= 0)
            {
                gContext.Game.storeManager.confirmedProductIds.RemoveAt(completedProductIndex);
                ForceGenerateStore(subController, context);
            }
        }

        /// <summary>
        /// Returns true, if some offer status is expired and regenerate is recommended
        /// </summary>
        static bool OnUpdate_ProcessExpired(SkyStoreGardenAISubController subController, LogicContext context)
        {
            // Moves expired entries from activeOffers into expiredOffers and returns true when at
            // least one was moved, so that OnUpdate rebuilds the store.
            GardenLogicContext gContext = context as GardenLogicContext;
            if (gContext.Game.storeManager.skyStoreData == null ||
                gContext.Game.storeManager.skyStoreData.limitedTimeOffers == null)
                return false;
            
            if (gContext.Game.storeManager.activeOffers == null)
                return false;

            int index = 0;
            long now = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            int processedCount = 0;
            // The index only advances when nothing is removed, because RemoveAt shifts the next
            // entry into the current slot. Advancing after a removal would skip that entry.
            while (index < gContext.Game.storeManager.activeOffers.Count)
            {
                SkySpecialOfferStatus activeOffer = gContext.Game.storeManager.activeOffers[index];

                var generator = SkyOfferGenerator.GetGeneratorByOfferId(activeOffer.offerId);
                // An offer whose generator asks for a last chance stays active after expiry.
                // GetLastChanceOffer finds it there, and RejectLastChanceOffer or a purchase
                // removes it later. An offer with no generator also stays in the list.
                if (activeOffer.expireAt <= now && generator != null && !generator.IsNeedLastChance(gContext))
                {
                    // When the id is already in expiredOffers, the earlier expiry time is kept.
                    if (!gContext.Game.storeManager.expiredOffers.ContainsKey(activeOffer.offerId))
                    {
                        gContext.Game.storeManager.expiredOffers.Add(activeOffer.offerId, activeOffer.expireAt);
                    }
                    gContext.Game.storeManager.activeOffers.RemoveAt(index);
                    processedCount++;
                }
                else
                {
                    ++index;
                }
            }

            if (processedCount > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Clears the per-offer daily purchase counts once 86400 seconds, one day, have passed
        /// since the stored reset time. It returns true so that the store is rebuilt with the
        /// cleared counts.
        /// </summary>
        static bool OnUpdate_ProcessDailyPurchaseCount(SkyStoreGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // For example, with a stored reset time of T, nothing happens at T + 86399 and the
            // reset fires at T + 86400. A stored time of zero resets on the first call.
            if (now - gContext.Game.storeManager.lastDailyPurchaseResetAt < 86400)
                return false;
			
            // The new reset time is the start of the current day in the LA time zone, not the
            // current moment. Later resets therefore happen one day after each day boundary, not
            // one day after the player's login.
            gContext.Game.storeManager.lastDailyPurchaseResetAt = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();
            gContext.Game.storeManager.dailyPurchaseCount.Clear();
            return true;
        }

        /// <summary>
        /// Throws away the current store and builds a fresh one from the generators. The event ids
        /// are recorded after the build so that OnUpdate's change check compares against the events
        /// this store was built for.
        /// </summary>
        public static void ForceGenerateStore(SkyStoreGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            SkyStoreData skyStoreData = GenerateSkyStoreData(subController, gContext);

            gContext.Game.UpdateStoreData(skyStoreData);
            oldFestivalId = gContext.Game.festivalManager?.eventId;
            oldPetEventId = gContext.Game.petEventManager?.eventId;
        }
        
        /// <summary>
        /// Starts buying an offer by its id. It throws UnityException when there is no store data,
        /// the id is unknown, or a limited offer has reached its maximum. An in-app purchase or ad
        /// offer is only started here and finishes in a callback. A currency offer is paid at once
        /// and then granted.
        /// </summary>
        public static void Purchase(SkyStoreGardenAISubController subController, LogicContext context, string skyOfferId)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            SkyStoreData skyStoreData = gContext.Game.storeManager.skyStoreData;
            if (skyStoreData == null)
                throw new UnityException("[SkyStoreGardenAISubControllerExt].Purchase No SkyStoreData");

            //Find offer instance
            SkySpecialOffer offer = skyStoreData.GetOfferById(skyOfferId);
            if (offer == null)
            {
                SkyDebug.Log("[SkyStoreGardenAISubControllerExt].Purchase Failed to find offer: " + skyOfferId);
                throw new UnityException("[SkyStoreGardenAISubControllerExt].Purchase Could not find offer");
            }
            
            // A maximum of zero or below, such as the -1 used by the permanent offers, means the
            // number of purchases is unlimited.
            if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
            {
                SkyDebug.Log($"[SkyStoreGardenAISubControllerExt].Purchase Failed because offer: {skyOfferId} boughtCount: {offer.boughtCount} maxBoughtCount: {offer.maxPurchaseCount}");
                throw new UnityException("[SkyStoreGardenAISubControllerExt].Purchase Max Count Purchased");
            }
            
            if (offer.cost.specType == SpecType.IAPPurchase)
            {
                SkyStoreSubManager storeSubManager = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
                PlayerDataSubManager playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
                string iAPProductId = offer.cost.GetIAPProductId();

                MetaManager.instance.ShowPleaseWaitCanvas("SkyStoreGardenAISubController.Purchase.IAP");
                playerDataSubManager.IncSaveLock("SkyStoreGardenAISubController.Purchase.IAP");
                // The callback only logs and releases the wait canvas and the save lock; no loot
                // is granted in it. For store offers, loot for a confirmed product is granted in
                // HandleIAPPurchase when OnUpdate_ProcessPurchase reaches that product id.
                storeSubManager.Purchase(iAPProductId, skyStorePurchaseResult =>
                {
                    SkyDebug.Log("[SkyStoreGardenAISubController].Purchase Error?: " + skyStorePurchaseResult.error);
                    
                    MetaManager.instance.HidePleaseWaitCanvas("SkyStoreGardenAISubController.Purchase.IAP");
                    playerDataSubManager.DecSaveLock("SkyStoreGardenAISubController.Purchase.IAP");
                });
                return;
            }
            else if (offer.cost.specType == SpecType.AdViewCounter)
            {
                SkyAdsSubManager adsSubManager = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
                MetaManager.instance.ShowPleaseWaitCanvas("SkyStoreGardenAISubController.Purchase.Ads");
                // The ad placement is named after the offer id. Loot is granted only when the ad
                // reports Rewarded; any other result just hides the canvas.
                context.ai.WatchAd.Invoke("SkyStore_" + skyOfferId, (adViewState =>
                {
                    MetaManager.instance.HidePleaseWaitCanvas("SkyStoreGardenAISubController.Purchase.Ads");
                    if (adViewState == AdViewState.Rewarded)
                    {
                        GrantLootAndCompletePurchase(subController, gContext, offer);
                    }
                }));
                return;
            }
            else if (offer.altCost != null 
                     && offer.altCost.specType != SpecType.Undefined 
                     && gContext.game.IsHaveEnough(offer.altCost))
            {
                gContext.Game.ConsumeCost(offer.altCost, AnalyticsSource.StoreOffer, offer.id);
            }
            else if (!gContext.Game.IsHaveEnough(offer.cost))
            {
                SkyDebug.Log($"[SkyStoreGardenAISubControllerExt].Purchase For Offer: {offer.id} Insufficient: {offer.cost}");
                throw new UnityException("[SkyStoreGardenAISubControllerExt].Purchase Insufficient Cost");
            }
            else
            {
                gContext.Game.ConsumeCost(offer.cost, AnalyticsSource.StoreOffer,offer.id);
            }

            GrantLootAndCompletePurchase(subController, gContext, offer);
        }

        /// <summary>
        /// Finishes any purchase, whatever it was paid with: grants the loot, records the purchase
        /// in each manager's counters, retires the offer's active status, logs race analytics,
        /// raises the purchased model event, and rebuilds the store so that new counts and statuses
        /// show.
        /// </summary>
        static void GrantLootAndCompletePurchase(SkyStoreGardenAISubController subController, GardenLogicContext gContext, SkySpecialOffer offer)
        {
            var lootResultList = GrantOfferLoot(gContext, offer);

            //Increment purchase count
            string offerId = offer.id;
            gContext.Game.storeManager.IncPurchaseCount(offerId);
            // Only the festival manager is null-checked here. The merge event and pet event
            // managers are dereferenced directly.
            gContext.Game.festivalManager?.IncPurchaseCount(offerId);
            gContext.Game.mergeEventManager.IncMergeEventPurchaseCount(offerId);
            gContext.Game.petEventManager.IncPurchaseCount(offerId);
            
            // An offer with an active status is moved to expiredOffers with its own expiry time.
            // An offer bought once is therefore kept out of the store until that time, even if it
            // could be bought again.
            var offerStatus = gContext.Game.storeManager.GetOfferStatus(offerId);
            if (offerStatus != null)
            {
                //Force Block this from being shown again, until it's expired
                if (gContext.Game.storeManager.expiredOffers.ContainsKey(offerId))
                {
                    gContext.Game.storeManager.expiredOffers[offerId] = offerStatus.expireAt;
                }
                else
                {
                    gContext.Game.storeManager.expiredOffers.Add(offerId, offerStatus.expireAt);
                }
                gContext.Game.storeManager.RemoveOfferStatus(offerId);
            }

            // Race event: fire RaceBoxPurchased when the purchased offer contains the active race featured lootbox.
            LogRaceBoxPurchasedIfApplicable(gContext, offer);

            gContext.Game.ModelEventSkyStorePurchased?.Invoke(EventDataPool.instance.GetModelEventSkyStorePurchasedData(offer.id, lootResultList));
            ForceGenerateStore(subController, gContext);
        }

        /// <summary>
        /// If the purchased offer is a race box offer AND contains the featured lootbox
        /// for the currently active race, log a "RaceBoxPurchased" analytics event.
        /// </summary>
        static void LogRaceBoxPurchasedIfApplicable(GardenLogicContext gContext, SkySpecialOffer offer)
        {
            if (offer == null || offer.buy == null || offer.buy.Length == 0)
                return;

            LiveEventController activeCtrl = LiveEventController.GetActiveLiveEventController();
            var raceCtrl = activeCtrl as RaceLiveEventController;
            if (raceCtrl == null)
                return;

            string featuredLootboxId = raceCtrl.GetFeaturedLootboxId();
            string featuredLegendaryLootboxId = raceCtrl.GetFeaturedLegendaryLootboxId();
            if (string.IsNullOrEmpty(featuredLootboxId))
                return;

            // Scan the offer's reward list for a Lootbox drop matching the featured ids.
            string matchedLootboxId = null;
            foreach (var lc in offer.buy)
            {
                if (lc == null || lc.specType != SpecType.Lootbox)
                    continue;
                if (lc.dropType == featuredLootboxId || lc.dropType == featuredLegendaryLootboxId)
                {
                    matchedLootboxId = lc.dropType;
                    break;
                }
            }

            if (matchedLootboxId == null)
                return;

            string eventId = gContext.Game.liveEventManager.eventId;
            // The payment is reported as iap with a dollar price looked up from the template, or
            // otherwise as gems with the cost's drop count. Any non-IAP cost is reported as gems,
            // whatever its spec type.
            bool isIap = offer.cost != null && offer.cost.specType == SpecType.IAPPurchase;
            int costGems = 0;
            double costUsd = 0.0;
            string productId = "";
            string paymentType = "gems";

            if (isIap)
            {
                paymentType = "iap";
                productId = offer.cost.GetIAPProductId() ?? "";
                SkyStoreTemplate tpl = SkyStoreTemplate.GetTemplate();
                costUsd = ResolveUsdForProductId(tpl, productId);
            }
            else if (offer.cost != null)
            {
                // The cost amount is read as a double and truncated to an int, so 40.0 gems is
                // reported as 40.
                costGems = (int)(double)offer.cost.dropCount;
            }

            // A purchase counts as guaranteed only when the matched box is the legendary featured
            // box and that id is non-empty.
            bool isGuaranteed = !string.IsNullOrEmpty(featuredLegendaryLootboxId) && matchedLootboxId == featuredLegendaryLootboxId;

            SkyAnalyticsSubManager.LogCustomEvent("RaceBoxPurchased",
                new KeyValuePair<string, object>("eventId", AnalyticsEventIdUtil.Normalize(eventId, false)),
                new KeyValuePair<string, object>("lootboxId", matchedLootboxId),
                new KeyValuePair<string, object>("paymentType", paymentType),
                new KeyValuePair<string, object>("costGems", costGems),
                new KeyValuePair<string, object>("costUsd", costUsd),
                new KeyValuePair<string, object>("productId", productId),
                new KeyValuePair<string, object>("isGuaranteed", isGuaranteed)
            );
        }

        /// <summary>
        /// Maps a product id to the price of the event offer tier that lists it. Each of the three
        /// tiers is checked against its four platform ids, and the first match wins. An unknown id,
        /// an empty id or a missing template gives 0.0.
        /// </summary>
        static double ResolveUsdForProductId(SkyStoreTemplate template, string productId)
        {
            if (template == null || string.IsNullOrEmpty(productId))
                return 0.0;
            // Check the race-bundle price tiers (Offer4 / Offer10 / Offer20).
            var candidates = new[] { template.eventOffer4, template.eventOffer10, template.eventOffer20 };
            foreach (var tpl in candidates)
            {
                if (tpl == null)
                    continue;
                if (productId == tpl.idIos || productId == tpl.idAndroid
                    || productId == tpl.idIosA || productId == tpl.idAndroidA)
                    return tpl.price;
            }
            return 0.0;
        }

        /// <summary>
        /// Builds the result list shown for a purchase. Non-lootbox rewards are granted straight to
        /// the game. A lootbox reward with drop count n is opened n times, one box at a time.
        /// </summary>
        static List<LootResult> GrantOfferLoot(GardenLogicContext gContext, SkySpecialOffer offer)
        {
            List<LootChest> grantedList = new List<LootChest>();
            List<LootResult> lootResultList = new List<LootResult>();
            foreach (var lootChest in offer.buy)
            {
                if (lootChest.specType == SpecType.Lootbox)
                {
                    LootboxGardenAISubController lootboxGardenAISubController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                    // Each pass records a copy of the lootbox chest with its count set to one,
                    // next to what that box produced. A drop count of 3 therefore yields three
                    // results of one box each, not one result of three boxes.
                    for (int i = 0; i < lootChest.dropCount; i++)
                    {
                        LootChest[] rewards = lootboxGardenAISubController.OpenLootboxOnly(lootChest.dropType);
                        grantedList.AddRange(rewards);

                        LootChest dropLootboxChest = new LootChest(lootChest);//Clone
                        dropLootboxChest.dropCount = IdleNum.one;
                        lootResultList.Add(new LootResult(dropLootboxChest, rewards));
                    }
                }
                else
                {
                    // Non-lootbox rewards are granted with the IAP store offer analytics source,
                    // whatever the offer actually cost.
                    gContext.Game.GrantLoot(lootChest, AnalyticsSource.IAP_StoreOffer, null);
                    grantedList.Add(lootChest);
                    lootResultList.Add(new LootResult(lootChest));
                }
            }

            return lootResultList;
        }

        /// <summary>
        /// Claims a confirmed product for the sky store when some offer in the current store data
        /// lists that product id. It grants the offer and returns true; otherwise it returns false
        /// so OnUpdate_ProcessPurchase can try other sub-controllers.
        /// </summary>
        public static bool HandleIAPPurchase(SkyStoreGardenAISubController subController, LogicContext context,
            string productId)
        {
            //Determine if this product should apply to this subController
            GardenLogicContext gContext = context as GardenLogicContext;
            if (gContext.game.storeManager.skyStoreData == null)
                return false;
            SkySpecialOffer iapOffer = null;
            // Offer sets are searched in the order GetAllOfferSets returns them. The first offer
            // that matches stops both loops, and null groups are skipped.
            foreach (var offerSets in gContext.game.storeManager.skyStoreData.GetAllOfferSets())
            {
                if (iapOffer != null)
                    break;
                if (offerSets == null) continue;
                foreach (var offerSet in offerSets)
                {
                    iapOffer = offerSet.FindOfferByIAPProductId(productId);
                    if (iapOffer != null)
                        break;
                }
            }

            if (iapOffer == null)
            {
                return false;
            }

            GrantLootAndCompletePurchase(subController, gContext, iapOffer);
            
            return true;
        }
        
        /// <summary>
        /// Returns the id of the first offer in activeOffers that has already expired and whose
        /// generator still asks for a last chance. It returns null when none qualify or when there
        /// are no active offers.
        /// </summary>
        public static string GetLastChanceOffer(LogicContext context)
        {
            if (context.game.storeManager.activeOffers == null)
                return null;
            
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            
            foreach (var activeOffer in context.game.storeManager.activeOffers)
            {
                if (activeOffer.expireAt > now)
                    continue;
                SkyOfferGenerator generator = SkyOfferGenerator.GetGeneratorByOfferId(activeOffer.offerId);
                if (generator != null && generator.IsNeedLastChance(context))
                    return activeOffer.offerId;
            }
            
            return null;
        }
        
        /// <summary>
        /// Moves specific offer from activeOffers to expiredOffers. Regenerates store.
        /// </summary>
        public static void RejectLastChanceOffer(SkyStoreGardenAISubController subController, LogicContext context, string skyOfferId)
        {
            // Throws UnityException when the offer has no status or has not expired yet. Only an
            // offer whose last chance is actually due can be rejected.
            GardenLogicContext gContext = context as GardenLogicContext;
            
            SkySpecialOfferStatus offerStatus = gContext.Game.storeManager.GetOfferStatus(skyOfferId);
            if (offerStatus == null)
                throw new UnityException("[SkyStoreGardenAISubControllerExt].RejectLastChanceOffer Failed to find status for: " + skyOfferId);

            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (offerStatus.expireAt > now)
            {
                SkyDebug.Log($"[SkyStoreGardenAISubControllerExt].RejectLastChanceOffer for {skyOfferId} expiresAt {offerStatus.expireAt} now: {now}");
                throw new UnityException("[SkyStoreGardenAISubControllerExt].RejectLastChanceOffer but it's still valid. see logs for details");
            }
            
            // As in OnUpdate_ProcessExpired, an existing expiredOffers entry keeps its earlier
            // time.
            if (!gContext.Game.storeManager.expiredOffers.ContainsKey(offerStatus.offerId))
            {
                gContext.Game.storeManager.expiredOffers.Add(offerStatus.offerId, offerStatus.expireAt);
            }
            gContext.Game.storeManager.RemoveOfferStatus(offerStatus.offerId);
            ForceGenerateStore(subController, context);
        }

        /// <summary>
        /// Records that an offer popup was shown. It clears the pending choice if this was that
        /// offer, so the next UpdatePopupOffer draws again. It also stamps the show time that
        /// drives the cooldown and the weight curve, and marks the offer as shown this session.
        /// </summary>
        public static void OnPopupOfferShown(SkyStoreGardenAISubController subController, LogicContext context, string offerId, bool isAuto)
        {
            if (context.game.storeManager.nextPopupOfferId == offerId)
            {
                context.game.storeManager.nextPopupOfferId = null;
            }
            
            long nowTick = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (context.game.storeManager.lastOfferPopupAt.ContainsKey(offerId))
            {
                context.game.storeManager.lastOfferPopupAt[offerId] = nowTick;
            }
            else
            {
                context.game.storeManager.lastOfferPopupAt.Add(offerId, nowTick);
            }
            
            var generator = SkyOfferGenerator.GetGeneratorByOfferId(offerId);
            string category = null;
            if (generator != null)
            {
                category = generator.GetOfferPopupCategory();
            }
            // The offer's category is recorded only for automatic popups, so a manually opened
            // offer does not block other offers of the same category this session.
            context.game.storeManager.OnShowOfferPopupThisSession(offerId, isAuto ? category : null);
        }
        
        /// <summary>
        /// Event ids captured by ForceGenerateStore. OnUpdate compares them with the live ids to
        /// spot a newly started festival or pet event.
        /// </summary>
        static string oldFestivalId = null;
        static string oldPetEventId = null;
        
        /// <summary>
        /// Points of seconds since the last popup against popup weight: 0 s gives 0.01, 12 hours
        /// (43200 s) gives 1, and 48 hours (172800 s) gives 10. UpdatePopupOffer clamps every value
        /// taken from this curve to between the first and last y values.
        /// </summary>
        static Vector2[] popupChanceByTimePassed = new[]
        {
            new Vector2(0, 0.01f),
            new Vector2(12 * 3600, 1f),
            new Vector2(48 * 3600, 10f),
        };

        /// <summary>
        /// Builds every store section from the current game state and stamps createdAt with the
        /// server time. OnUpdate uses that stamp for its five-minute rebuild.
        /// </summary>
        static SkyStoreData GenerateSkyStoreData(SkyStoreGardenAISubController subController, GardenLogicContext gContext)
        {
            SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
            var skyStoreData = new SkyStoreData
            {
                permanentOffers = GeneratePermanentOffers(gContext),
                limitedTimeOffers = GenerateLimitedTimeOffers(gContext),
                coinsOfferSets = GenerateGoldOffers(gContext),
                cashOfferSets = GenerateCashOffers(),
                lootboxOfferSets = GenerateLootboxOffers(gContext),
                gemOfferSets = GeneratePermanentGemOffers(),
                voucherOfferSets = GenerateVoucherOffers(gContext),
                festDailySets = GenerateFestivalDailyOffers(gContext),
                festOfferSets = GenerateFestivalSpecialOffer(gContext),
                petDailySets = GeneratePetsDailyOffer(gContext),
                petOfferSets = GeneratePetsSpecialOffer(gContext),
                mergeEnergySets = GenerateMergeEnergy(gContext),
                mergeOutfitAndSpawnerSets = GenerateMergeOutfitsAndSpawners(gContext),
                mergeOfferSets = GenerateMergeSpecialOffer(gContext),
                createdAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds(),
                skipItsOffers = GenerateSkipItOffers(gContext),
            };

            return skyStoreData;
        }

        /// <summary>
        /// Each generator that agrees is asked for a set. Generators receive the list built so far,
        /// so their order in the generator list can change which sets appear. Null results are left
        /// out.
        /// </summary>
        static SkySpecialOfferSetBase[] GeneratePermanentOffers(GardenLogicContext gContext)
        {
            var generators = SkyOfferGenerator.GetAllPermaOffersGenerator();
            List<SkySpecialOfferSetBase> offers = new List<SkySpecialOfferSetBase>();
            foreach (var generator in generators)
            {
                if (generator.IsCanGenerate(gContext, offers))
                {
                    var offer = generator.GenerateOfferSet(gContext);
                    if (offer != null)
                        offers.Add(offer);
                }
            }

            return offers.ToArray();
        }

        static SkySpecialOfferSetBase[] GenerateLimitedTimeOffers(GardenLogicContext gContext)
        {
            // Same procedure as GeneratePermanentOffers, applied to the garden offer generators;
            // the result becomes the limited-time section.
            var generators = SkyOfferGenerator.GetAllGardenOffersGenerator();
            List<SkySpecialOfferSetBase> offers = new List<SkySpecialOfferSetBase>();
            foreach (var generator in generators)
            {
                if (generator.IsCanGenerate(gContext, offers))
                {
                    var offer = generator.GenerateOfferSet(gContext);
                    if (offer != null)
                        offers.Add(offer);
                }
            }

            return offers.ToArray();
        }

        /// <summary>
        /// Six fixed gem packs with unlimited purchases (-1), each priced by an in-app product from
        /// the template. gemProducts must hold at least six entries, read at indices 0 to 5.
        /// </summary>
        static SkySpecialOfferSetBase[] GeneratePermanentGemOffers()
        {
            SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
            return new[]
            {
                new SkySpecialOfferSetBase("PermanentGemsOfferSet", (StringParamLoc)I2.Loc.ScriptLocalization.SpecType.Gems,
                    new SkySpecialOffer[]
                    {
                        SkySpecialOffer.Create_v1(
                            "PermanentGems_2",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.gemProducts[0].idIos,
                                template.gemProducts[0].idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gems1"),
                            new Color(0.825f, 0.905f, 1f),
                            new[] { LootChest.ChestGems(100) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentGems_5",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.gemProducts[1].idIos,
                                template.gemProducts[1].idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gems2"),
                            new Color(0.825f, 0.905f, 1f),
                            new[] { LootChest.ChestGems(255) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentGems_10",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.gemProducts[2].idIos,
                                template.gemProducts[2].idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gems3"),
                            new Color(0.825f, 0.905f, 1f),
                            new[] { LootChest.ChestGems(520) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentGems_20",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.gemProducts[3].idIos,
                                template.gemProducts[3].idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gems4"),
                            new Color(0.825f, 0.905f, 1f),
                            new[] { LootChest.ChestGems(1050) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentGems_50",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.gemProducts[4].idIos,
                                template.gemProducts[4].idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gems5"),
                            new Color(0.825f, 0.905f, 1f),
                            new[] { LootChest.ChestGems(2700) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentGems_100",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.gemProducts[5].idIos,
                                template.gemProducts[5].idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gems6"),
                            new Color(0.825f, 0.905f, 1f),
                            new[] { LootChest.ChestGems(5500) }),
                    })
            };
        }

        /// <summary>
        /// Without the gear outfit config, the result is a fixed set of three gear lootboxes sold
        /// for gems. With it, the result is the active live event's limited offers followed by the
        /// permanent outfit lootbox set, with bought counts restored from the daily counters.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateLootboxOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
            List<SkySpecialOfferSetBase> offers;

            if (!ConfigUtilExt.IsGear_Outfit())
            {
                var setBases = new List<SkySpecialOfferSetBase>();
                setBases.Add(new SkySpecialOfferSetBase("PermanentLootboxOffers",
                    (StringParamLoc)I2.Loc.ScriptLocalization.Outfit.Name,
                    new[]
                    {
                        SkySpecialOffer.Create_v1(
                            "PermanentLootboxSmall",
                            1f,
                            -1,
                            LootChest.ChestGems(40),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd",
                                "Store_LootboxSmall"),
                            new[] { LootChest.ChestLootbox("SmallGearLootboxTemplate") }),
                        SkySpecialOffer.Create_v1(
                            "PermanentLootboxMid",
                            1f,
                            -1,
                            LootChest.ChestGems(250),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_LootboxMid"),
                            new[] { LootChest.ChestLootbox("MediumGearLootboxTemplate") }),
                        SkySpecialOffer.Create_v1(
                            "PermanentLootboxLarge",
                            1f,
                            -1,
                            LootChest.ChestGems(350),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_LootboxLarge"),
                            new[] { LootChest.ChestLootbox("BigGearLootboxTemplate") }),
                    }));
                offers = setBases;
            }
            else
            {
                LiveEventController liveEventController = LiveEventController.GetActiveLiveEventController();
                offers = new List<SkySpecialOfferSetBase>();
                if (liveEventController != null)
                {
                    var eventOfferList = liveEventController.GenerateEventLimitedOffers(gLogicContext);
                    if (eventOfferList != null)
                    {
                        offers.AddRange(eventOfferList);
                    }
                }
                offers.Add(new SkySpecialOfferSetBase("PermanentOutfitLootboxOffers",
                    (StringParamLoc)I2.Loc.ScriptLocalization.Outfit.Name,
                    new[]
                    {
                        SkySpecialOffer.Create_v1(
                            "PermanentOutfitLootboxSmallAds",
                            1f,
                            3,
                            LootChest.ChestWatchAd(1),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd",
                                "Store_LootboxSmall"),
                            new[] { LootChest.ChestLootbox("SmallOutfitLootboxTemplate") }),
                        SkySpecialOffer.Create_v1(
                            "PermanentOutfitLootboxSmallGems",
                            1f,
                            -1,
                            LootChest.ChestGems(40),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd",
                                "Store_LootboxSmall"),
                            new[] { LootChest.ChestLootbox("SmallOutfitLootboxTemplate") }),
                        SkySpecialOffer.Create_v1(
                            "PermanentOutfitLootboxBig",
                            1f,
                            -1,
                            LootChest.ChestGems(230),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_LootboxMid"),
                            new[] { LootChest.ChestLootbox("BigOutfitLootboxTemplate") }),
                    }));

                // Only offers with a maximum of zero or more take their bought count from
                // dailyPurchaseCount, and a missing entry counts as zero. The daily reset
                // therefore re-enables them, for example the ad lootbox limited to 3 a day.
                // Unlimited offers (-1) keep their generated count. Event offers returned by the
                // live event controller go through the same overwrite.
                foreach (var skySpecialOfferSetBase in offers)
                {
                    foreach (var skySpecialOffer in skySpecialOfferSetBase.offers)
                    {
                        if (skySpecialOffer.maxPurchaseCount >= 0)
                        {
                            int purchasedCount = 0;
                            if (gLogicContext.game.storeManager.dailyPurchaseCount.ContainsKey(skySpecialOffer.id))
                            {
                                purchasedCount =
                                    gLogicContext.game.storeManager.dailyPurchaseCount[skySpecialOffer.id];
                            }

                            skySpecialOffer.boughtCount = purchasedCount;
                        }
                    }
                }
            }

            return offers.ToArray();
        }

        /// <summary>
        /// Three fixed honey packs with unlimited purchases, bought with gems: 50 gems give 55
        /// honey, 250 give 300, and 600 give 780.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateCashOffers()
        {
            SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
            return new[]
            {
                new SkySpecialOfferSetBase("PermanentCashOffers", (StringParamLoc)I2.Loc.ScriptLocalization.SpecType.Honey,
                    new SkySpecialOffer[]
                    {
                        SkySpecialOffer.Create_v1(
                            "PermanentCashSmall",
                            1f,
                            -1,
                            LootChest.ChestGems(50),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Cash1"),
                            new Color(0.804f, 0.961f, 0.835f),
                            new[] { LootChest.ChestHoney(new IdleNum(55)) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentCashMid",
                            1f,
                            -1,
                            LootChest.ChestGems(250),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Cash2"),
                            new Color(0.804f, 0.961f, 0.835f),
                            new[] { LootChest.ChestHoney(new IdleNum(300)) }),
                        SkySpecialOffer.Create_v1(
                            "PermanentCashLarge",
                            1f,
                            -1,
                            LootChest.ChestGems(600),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Cash3"),
                            new Color(0.804f, 0.961f, 0.835f),
                            new[] { LootChest.ChestHoney(new IdleNum(780)) }),
                    })
            };
        }

        /// <summary>
        /// Scales the gold packs to the player's idle income. The base amount is gold per minute
        /// times the hour cap from heart level perks. The small pack gives 24 times that, the
        /// medium pack 135 times (60 × 2.25), and the large pack 396 times (60 × 6.6). For example,
        /// 10 gold a minute with a cap of 2 gives a base of 20, and packs of 480, 2700 and 7920
        /// gold.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateGoldOffers(GardenLogicContext gLogicContext)
        {
            {
                IdleNum baseGoldGainPerMin = AFKGardenAISubControllerExt.CalcBaseAfkGoldPerMin(gLogicContext);
                IdleNum afkCapHr = gLogicContext.Game.GetHeartLvlPerkValue(SpecType.AfkGoldCap_Hr);
                IdleNum baseGoldGained = baseGoldGainPerMin * afkCapHr;
                
                SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
                return new[]
                {
                    new SkySpecialOfferSetBase("PermanentGoldOffers", (StringParamLoc)I2.Loc.ScriptLocalization.SpecType.Gold,
                        new SkySpecialOffer[]
                        {
                            SkySpecialOffer.Create_v1(
                                "PermanentGoldSmall",
                                1f,
                                -1,
                                LootChest.ChestGems(50),
                                LootChest.ChestGoldTokenSmall(),
                                new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gold1"),
                                new Color(1f, 0.933f, 0.768f),
                                new[] { LootChest.ChestGold(baseGoldGained * 24) }),
                            SkySpecialOffer.Create_v1(
                                "PermanentGoldMid",
                                1f,
                                -1,
                                LootChest.ChestGems(250),
                                LootChest.ChestGoldTokenMid(),
                                new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gold2"),
                                new Color(1f, 0.933f, 0.768f),
                                new[] { LootChest.ChestGold(baseGoldGained * 60d * 2.25) }),
                            SkySpecialOffer.Create_v1(
                                "PermanentGoldLarge",
                                1f,
                                -1,
                                LootChest.ChestGems(600),
                                LootChest.ChestGoldTokenLarge(),
                                new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gold3"),
                                new Color(1f, 0.933f, 0.768f),
                                new[] { LootChest.ChestGold(baseGoldGained * 60d * 6.6) }),
                        })
                };
            }
        }

        /// <summary>
        /// Three fixed skip-ad ticket packs with unlimited purchases, priced by in-app products
        /// from the template: 15, 90 and 280 tickets.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateSkipItOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
            return new[]
            {
                new SkySpecialOfferSetBase("PermanentSkipIts", (StringParamLoc)I2.Loc.ScriptLocalization.SpecType.SkipAdTix,
                    new SkySpecialOffer[]
                    {
                        SkySpecialOffer.Create_v1(
                            "PermaSkipItSmall",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.skipItSmall.idIos, template.skipItSmall.idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_SkipAdTix1"),
                            new Color(0.875f, 0.769f, 1f),
                            new[] { LootChest.ChestSkipAdTix(15) }),
                        SkySpecialOffer.Create_v1(
                            "PermaSkipItMid",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.skipItMid.idIos, template.skipItMid.idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_SkipAdTix2"),
                            new Color(0.875f, 0.769f, 1f),
                            new[] { LootChest.ChestSkipAdTix(90) }),
                        SkySpecialOffer.Create_v1(
                            "PermaSkipItLarge",
                            1f,
                            -1,
                            LootChest.ChestIAPProduct(template.skipItLarge.idIos, template.skipItLarge.idAndroid),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_SkipAdTix3"),
                            new Color(0.875f, 0.769f, 1f),
                            new[] { LootChest.ChestSkipAdTix(280) }),
                    })
            };
        }

        /// <summary>
        /// One daily set of ad-watch offers: 5 gems up to twice a day, and 15 honey or 15 vouchers
        /// (30 / 2) up to three times a day each.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateVoucherOffers(GardenLogicContext gLogicContext)
        {
            SkyStoreTemplate template = SkyStoreTemplate.GetTemplate();
            //30 vouchers refreshed daily
            const int totalDailyVouchers = 30;

            var offers = new[]
            {
                new SkySpecialOfferSetBase("DailyVouchers", (StringParamLoc)I2.Loc.ScriptLocalization.SpecType.Voucher,
                    new SkySpecialOffer[]
                    {
                        SkySpecialOffer.Create_v1(
                            "DailyVouchersGemsAds",
                            1f,
                            2,
                            LootChest.ChestWatchAd(1),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gold1"),
                            new Color(1f, 0.933f, 0.768f),
                            new[] { LootChest.ChestGems(5) }),
                        SkySpecialOffer.Create_v1(
                            "DailyVouchersCashAds",
                            1f,
                            3,
                            LootChest.ChestWatchAd(1),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gold1"),
                            new Color(1f, 0.933f, 0.768f),
                            new[] { LootChest.ChestHoney(15) }),
                        SkySpecialOffer.Create_v1(
                            "DailyVouchersAds",
                            1f,
                            3,
                            LootChest.ChestWatchAd(1),
                            new SkyAssetSprite(AssetLoadType.AtlasArray, "meta/store/textures.hd", "Store_Gold1"),
                            new Color(1f, 0.933f, 0.768f),
                            new[] { LootChest.ChestVoucher(totalDailyVouchers / 2) }),
                    })
            };

            // Bought counts come from dailyPurchaseCount, so the limits fall back to zero when
            // OnUpdate_ProcessDailyPurchaseCount clears the counts.
            foreach (var offer in offers[0].offers)
            {
                int purchasedCount = 0;
                if (gLogicContext.game.storeManager.dailyPurchaseCount.ContainsKey(offer.id))
                {
                    purchasedCount = gLogicContext.game.storeManager.dailyPurchaseCount[offer.id];
                }
                offer.boughtCount = purchasedCount;
            }
            return offers;
        }
        
        /// <summary>
        /// Uses the active festival's controller to build the daily sets. It returns an empty array
        /// when the current festival id has no definition or its event type has no controller.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateFestivalDailyOffers(GardenLogicContext gLogicContext)
        {
            FestivalDef def = FestivalDef.GetById(gLogicContext.game.festivalManager.eventId);
            if (def == null) return new SkySpecialOfferSetBase[0];
            
            FestivalController eventController = FestivalController.GetFestivalController(def.eventType);
            if (eventController == null)
                return new SkySpecialOfferSetBase[0];

            return eventController.GenerateEventDailyOffers(gLogicContext);
        }
        
        /// <summary>
        /// Every festival generator that agrees adds its set; each receives the list built so far.
        /// Unlike GeneratePermanentOffers, the result is added without a null check.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateFestivalSpecialOffer(GardenLogicContext gLogicContext)
        {
            List<SkySpecialOfferSetBase> offers = new List<SkySpecialOfferSetBase>();
            foreach (var generator in SkyOfferGenerator.GetAllFestivalOffersGenerator())
            {
                if (!generator.IsCanGenerate(gLogicContext, offers))
                    continue;

                offers.Add(generator.GenerateOfferSet(gLogicContext));
            }
            return offers.ToArray();
        }

        /// <summary>
        /// Returns null, not an empty array, when the pet event id has no definition.
        /// UpdatePopupOffer ignores only the null petOfferSets group, and HandleIAPPurchase skips
        /// null groups.
        /// </summary>
        static SkySpecialOfferSetBase[] GeneratePetsDailyOffer(GardenLogicContext gLogicContext)
        {
            List<SkySpecialOfferSetBase> offers = new List<SkySpecialOfferSetBase>();

            SkyOfferGenerator.GetAllPetEventOffersGenerator();

            PetEventDef def = PetEventDef.GetById(gLogicContext.game.petEventManager.eventId);
            if (def == null) return null;

            SkySpecialOfferSetBase[] ret =
                PetEventController.GetPetEventController(def.type).GenerateEventDailyOffers(gLogicContext);
            offers.AddRange(ret);

            return offers.ToArray();
        }
        
        /// <summary>
        /// Also returns null when the pet event id has no definition. Otherwise every pet event
        /// generator that agrees adds its set, and each receives the list built so far.
        /// </summary>
        static SkySpecialOfferSetBase[] GeneratePetsSpecialOffer(GardenLogicContext gLogicContext)
        {
            PetEventDef def = PetEventDef.GetById(gLogicContext.game.petEventManager.eventId);
            if (def == null) return null;

            List<SkySpecialOfferSetBase> offers = new List<SkySpecialOfferSetBase>();
            foreach (var generator in SkyOfferGenerator.GetAllPetEventOffersGenerator())
            {
                if (!generator.IsCanGenerate(gLogicContext, offers))
                    continue;

                offers.Add(generator.GenerateOfferSet(gLogicContext));
            }
            return offers.ToArray();
        }

        /// <summary>
        /// Every merge generator that agrees adds its set, without a check on the active merge
        /// event in this method.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateMergeSpecialOffer(GardenLogicContext gLogicContext)
        {
            List<SkySpecialOfferSetBase> offers = new List<SkySpecialOfferSetBase>();
            foreach (var generator in SkyOfferGenerator.GetAllMergeOffersGenerator())
            {
                if (!generator.IsCanGenerate(gLogicContext, offers))
                    continue;

                offers.Add(generator.GenerateOfferSet(gLogicContext));
            }
            return offers.ToArray();
        }

        /// <summary>
        /// Energy offers come from the active merge event's controller. It returns an empty array
        /// when the event id has no definition or its type has no controller.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateMergeEnergy(GardenLogicContext gLogicContext)
        {
            MergeEventDef def = MergeEventDef.GetById(gLogicContext.game.mergeEventManager.eventId);
            if (def == null) return new SkySpecialOfferSetBase[0];

            MergeEventController eventController = MergeEventController.GetMergeEventController(def.eventType);
            if (eventController == null)
                return new SkySpecialOfferSetBase[0];

            return eventController.GenerateEnergyOffers(gLogicContext.game);
        }

        /// <summary>
        /// Uses the same definition and controller lookup as GenerateMergeEnergy, asking the
        /// controller for the outfit and spawner sets instead.
        /// </summary>
        static SkySpecialOfferSetBase[] GenerateMergeOutfitsAndSpawners(GardenLogicContext gLogicContext)
        {
            MergeEventDef def = MergeEventDef.GetById(gLogicContext.game.mergeEventManager.eventId);
            if (def == null) return new SkySpecialOfferSetBase[0];

            MergeEventController eventController = MergeEventController.GetMergeEventController(def.eventType);
            if (eventController == null)
                return new SkySpecialOfferSetBase[0];

            return eventController.GenerateMergeOutfitsAndSpawners(gLogicContext.game);
        }
    }
}
