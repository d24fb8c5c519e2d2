/*
 * Keeps the player's live event season data in step with the event definitions and server time,
 * and handles live event purchases. OnUpdateFourFPS is the tick entry. It first resets daily offer
 * purchase counts, then rebuilds the season data when the stored event id and the season data id
 * differ. Next it decides whether to switch to a newly active event, and last it runs the event
 * type controller's own tick. Purchase and GeneralStorePurchaseComplete run that tick before
 * touching offers, so they read current data. Season data and the purchase-count reset time both
 * live on game.liveEventManager, and most steps look up a SkyLiveEventController by the event's
 * type.
 */
using I2.Loc;
using Miraren.BundleVersion;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public static class LiveEventAISubControllerExt
    {
        /// <summary>
        /// Stores for when last purchase count reset
        /// </summary>
        private const string PURCHASE_COUNT_RESET_AT = "PurchaseCountResetAt";

        public static void OnUpdateFourFPS(LiveEventAISubController subController, GameLogicContext context)
        {
            OnUpdateFourFPS_UpdateStorePurchaseCount(subController, context);

            // Runs before the new-event check and the event tick because both read
            // liveEventSeasonData, which this call may have just rebuilt or cleared.
            PopulateLiveEventSeasonData(context.game);

            OnUpdateFourFPS_CheckNew(subController, context);

            OnUpdateFourFPS_Event(subController, context);
        }


        /// <summary>
        /// Rebuilds season data only when liveEventId and the season data id differ; when both are
        /// null the early return leaves things unchanged. An empty id, an unknown definition or a
        /// missing controller all clear the season data instead.
        /// </summary>
        static void PopulateLiveEventSeasonData(CoreGame game)
        {
            if (game.liveEventManager.liveEventId == game.liveEventManager.liveEventSeasonData?.id)
            {
                return;
            }

            if (string.IsNullOrEmpty(game.liveEventManager.liveEventId))
            {
                game.SetLiveEventSeasonData(null);
                return;
            }

            var liveEventDefData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (liveEventDefData == null)
            {
                game.SetLiveEventSeasonData(null);
                return;
            }

            var eventController = SkyLiveEventController.GetControllerByEventType(liveEventDefData.eventType);
            if (eventController == null)
            {
                game.SetLiveEventSeasonData(null);
                return;
            }

            var curLiveEvent = eventController.Generate(game, liveEventDefData);
            // Generated offer set and store end times are rolled forward in whole days until they
            // are no earlier than server time, so a lapsed window keeps its time of day. Example:
            // an end 3 days 5 hours in the past gets 24 hours added four times and lands 19 hours
            // ahead.
            if (curLiveEvent.eventOfferSet != null)
            {
                while (curLiveEvent.eventOfferSet.end < ServerTimeSubManager.serverTimeUtc)
                {
                    curLiveEvent.eventOfferSet.end = curLiveEvent.eventOfferSet.end.AddHours(24);
                }
            }

            if (curLiveEvent.eventStore != null)
            {
                while (curLiveEvent.eventStore.end < ServerTimeSubManager.serverTimeUtc)
                {
                    curLiveEvent.eventStore.end = curLiveEvent.eventStore.end.AddHours(24);
                }
            }

            game.SetLiveEventSeasonData(curLiveEvent);
        }

        #region OnUpdateFourFPS events

        /// <summary>
        /// Runs the controller's per-tick logic only while the definition reports itself active,
        /// but refreshes store purchase counts on every tick, including after the event has ended.
        /// </summary>
        static void OnUpdateFourFPS_Event(LiveEventAISubController subController, GameLogicContext context)
        {
            if (context.game.liveEventManager.liveEventSeasonData == null)
            {
                return;
            }

            var eventDefData = LiveEventDefData.GetById(context.game.liveEventManager.liveEventSeasonData.id);

            if (eventDefData == null)
            {
                return;
            }

            var eventController = SkyLiveEventController.GetControllerByEventType(eventDefData.eventType);
            if (eventDefData.IsActive())
            {
                eventController.OnUpdateFourFPS(context);
            }

            eventController.UpdateStorePurchaseCount(context.game);
        }

        /// <summary>
        /// Decides whether to leave the previous event's season data in place. Nothing happens when
        /// live events are locked or when the season data already matches the active event; both
        /// being null counts as matching.
        /// </summary>
        static void OnUpdateFourFPS_CheckNew(LiveEventAISubController subController, GameLogicContext context)
        {
            if (!IsLiveEventsUnlocked(context.game))
            {
                return;
            }

            var curLiveEventDef = GetActiveLiveEventDefData();
            if (context.game.liveEventManager.liveEventSeasonData?.id == curLiveEventDef?.id)
            {
                return;
            }

            var lastActiveLiveEventDef = LiveEventDefData.GetById(context.game.liveEventManager.liveEventId);
            SkyLiveEventController lastLiveEventController = null;
            if(lastActiveLiveEventDef != null)
            {
                lastLiveEventController = SkyLiveEventController.GetControllerByEventType(lastActiveLiveEventDef.eventType);
            }

            // The old data is replaced when the previous event has no controller, its controller
            // reports it locked, or at least 7 days (604800 seconds) have passed since its endAt;
            // otherwise the old event's data is kept. The controller null check comes first, so
            // endAt is only read when the definition was found.
            if (lastLiveEventController == null || !lastLiveEventController.IsEventUnlocked(context.game) || ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - lastActiveLiveEventDef.endAt >= 7 * 24 * 60 * 60)
            {
                OnDismissLastChance(context.game);
            }
        }

        /// <summary>
        /// Returns the active definition only when a controller exists for its type; otherwise logs
        /// a warning and returns null, so callers treat it as no active event.
        /// </summary>
        public static LiveEventDefData GetActiveLiveEventDefData()
        {
            var curLiveEventDef = LiveEventDefData.GetActive();
            if (curLiveEventDef != null)
            {
                if (SkyLiveEventController.GetControllerByEventType(curLiveEventDef.eventType) == null)
                {
                    SkyDebug.LogWarning("[LiveEventAISubControllerExt].OnUpdateFourFPS_CheckNew unable to find controller for: " + curLiveEventDef.id);
                    curLiveEventDef = null;
                }
            }

            return curLiveEventDef;
        }

        #endregion


        /// <summary>
        /// Switches the season data to the active event. If no active event has a controller, the
        /// season data is cleared, but only when liveEventId is non-null. If the active event's id
        /// differs from the current season data, fresh data is generated from its controller.
        /// Unlike PopulateLiveEventSeasonData, end times are not rolled forward here.
        /// </summary>
        public static void OnDismissLastChance(CoreGame game)
        {
            if (!IsLiveEventsUnlocked(game))
            {
                return;
            }

            var curLiveEventDef = LiveEventDefData.GetActive();
            SkyLiveEventController liveEventController = null;
            if(curLiveEventDef != null)
            {
                liveEventController = SkyLiveEventController.GetControllerByEventType(curLiveEventDef.eventType);
                if (liveEventController == null)
                {
                    SkyDebug.LogWarning("[LiveEventAISubControllerExt].OnUpdateFourFPS_CheckNew unable to find controller for: " + curLiveEventDef.id);
                    curLiveEventDef = null;
                }
            }

            if (curLiveEventDef == null)
            {
                //Set liveEventSeasonData to null if no active event exist
                if(game.liveEventManager.liveEventId != null)
                {
                    game.SetLiveEventSeasonData(null);
                }
                return;
            }

            if (curLiveEventDef.id != game.liveEventManager.liveEventSeasonData?.id)
            {
                var newLiveEventSeasonData = liveEventController.Generate(game, curLiveEventDef);
                game.SetLiveEventSeasonData(newLiveEventSeasonData);
            }
        }


        /// <summary>
        /// This function auto refresh Live Event Offer Purchase Count and set reset time
        /// </summary>
        static void OnUpdateFourFPS_UpdateStorePurchaseCount(LiveEventAISubController subController, GameLogicContext context)
        {
            // Works from liveEventId rather than season data, so it can run before
            // PopulateLiveEventSeasonData in the tick.
            if(string.IsNullOrEmpty( context.game.liveEventManager.liveEventId))
            {
                return;
            }

            var curLiveEventDef = LiveEventDefData.GetById(context.game.liveEventManager.liveEventId);

            if (curLiveEventDef == null)
            {
                return;
            }

            long curTimeStamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // Reads 0 when no reset was ever stored, so the first tick with an event passes the
            // one-day check.
            long lastPurchaseCountResetAt = GetLastPurchaseCountResetAt(context.game);

            //Exit condition#1: don't update if event have not reach 1 day from last refresh
            if((curTimeStamp - lastPurchaseCountResetAt) <= (24*60*60))
            {
                return;
            }

            //Exit condition#2: don't update if the event ended before reach the midnight refresh day cycle
            if(lastPurchaseCountResetAt ==  curLiveEventDef.endAt)
            {
                return;
            }

            //No exit condition, update the event reset count
            long newLastPurchaseCountResetAt = ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds();

            // The reset time is stored as the start of the current day from startOfDayInLA, not as
            // the current moment, so the next reset comes on the first tick more than 24 hours
            // after that day start. Once server time reaches endAt, endAt itself is stored, and
            // exit condition 2 then blocks every later reset for this event. Example: now
            // 1,050,000 and endAt 1,040,000 give a stored value of 1,040,000.
            if (curTimeStamp >= curLiveEventDef.endAt)
            {
                newLastPurchaseCountResetAt = curLiveEventDef.endAt;
            }

            context.game.liveEventManager.ResetOfferPurchaseCount();
            SetLastPurchaseCountResetAt(context.game, newLastPurchaseCountResetAt);
        }

        static long GetLastPurchaseCountResetAt(CoreGame game)
        {
            return game.liveEventManager.GetDataStoreValue(PURCHASE_COUNT_RESET_AT, 0L);
        }

        static void SetLastPurchaseCountResetAt(CoreGame game, long resetAt)
        {
            game.liveEventManager.SetDataStoreValue(PURCHASE_COUNT_RESET_AT, resetAt);
        }

        /// <summary>
        /// Live events unlock once the star perk total, rounded to a whole number, reaches the
        /// configured threshold; an equal count counts as unlocked.
        /// </summary>
        public static bool IsLiveEventsUnlocked(CoreGame game)
        {
            var requiredStars = ConfigUtil.GetLiveEventUnlockStars();
            var curStars = game.CountPerkValue(SpecType.Stars).RoundToLong();
            return requiredStars <= curStars;
        }


        /// <summary>
        /// Looks up an offer by id, searching every row of the offer set first and then the store,
        /// and returns the first match. Null season data or no match gives null.
        /// </summary>
        public static SkySpecialOffer GetSpecialOffer(LiveEventSeasonData liveEventSeasonData, string offerId)
        {
            if(liveEventSeasonData == null)
            {
                return null;
            }

            if(liveEventSeasonData.eventOfferSet != null)
            {
                foreach (var row in liveEventSeasonData.eventOfferSet.offerRows)
                {
                    foreach (var offer in row.offers)
                    {
                        if (offer.id == offerId)
                        {
                            return offer;
                        }
                    }
                }
            }

            if (liveEventSeasonData.eventStore != null)
            {
                foreach (var row in liveEventSeasonData.eventStore.offerRows)
                {
                    foreach (var offer in row.offers)
                    {
                        if (offer.id == offerId)
                        {
                            return offer;
                        }
                    }
                }
            }
            return null;
        }

        #region Purchase

        /// <summary>
        /// Runs the full tick first so the season data and purchase counts are current. Season data
        /// must be non-null after that tick, since it is read without a check.
        /// </summary>
        public static void Purchase(LiveEventAISubController subController, GameLogicContext context, string offerId, bool isWatchAd, bool isAutoShowLootGain, bool isLastChance)
        {
            OnUpdateFourFPS(subController, context);

            var eventTypeController = SkyLiveEventController.GetControllerByEventType(context.game.liveEventManager.liveEventSeasonData.eventType);
            var offer = SkyLiveEventController.GetSpecialOffer(context.game.liveEventManager.liveEventSeasonData, offerId);

            // Non-IAP offers are bought directly through the event type controller, and the
            // purchase event fires right away with the granted chests.
            if (offer.cost.specType != SpecType.IAP)
            {
                eventTypeController.Purchase(context.game, offerId, isWatchAd, out var chests, out var chestHair, isLastChance);
                context.game.ModelEventLiveEventPurchased?.Invoke(EventDataPool.instance.GetModelEventLiveEventPurchasedData(context.game.liveEventManager.liveEventSeasonData, offerId, offer.cost, chests, chestHair, isAutoShowLootGain));
                return;
            }

            //IAP
            string productId = null;
            // Picks the store product id for the platform: prop2 on Android, prop3 on a China
            // build, prop1 otherwise. The Android check is made before the China check.
            if (Application.platform == RuntimePlatform.Android)
            {
                productId = offer.cost.prop2;
            }
            else if (BundleVersionSubManager.IsChinaBuild())
            {
                productId = offer.cost.prop3;
            }
            else
            {
                productId = offer.cost.prop1;
            }

            // The purchase completes later in this callback. Resource and store state are copied
            // from the server result only when it has no error, but rewards are fetched and the
            // purchase event fires either way.
            MetaManager.instance.GetSubManager<SkyStoreSubManager>().Purchase(productId, (generalStorePurchaseResult) =>
            {
                if (string.IsNullOrEmpty(generalStorePurchaseResult.error))
                {
                    context.game.CopyFromResourceManager(generalStorePurchaseResult.postResourceManager, "IAP_PURCHASE");
                    context.game.CopyFromGeneralStoreManager(generalStorePurchaseResult.postGeneralStoreManager);
                }

                generalStorePurchaseResult.rewards = context.ai.OnServerPurchaseComplete(false).ToArray();

                context.game.ModelEventLiveEventPurchased?.Invoke(EventDataPool.instance.GetModelEventLiveEventPurchasedData(context.game.liveEventManager.liveEventSeasonData, offerId, offer.cost, generalStorePurchaseResult.rewards, null, isAutoShowLootGain));
            });
        }

        #endregion

        /// <summary>
        /// Grants loot for confirmed store purchases that belong to the current event's offer set.
        /// Returns null when there is no season data, its id differs from liveEventId, or no
        /// controller exists; otherwise returns the granted chests, an empty list if nothing
        /// matched.
        /// </summary>
        public static List<LootData.Chest> GeneralStorePurchaseComplete(LiveEventAISubController subController, GameLogicContext context, bool isRestoring) 
        {
            subController.OnUpdateFourFPS();

            if (context.game.liveEventManager.liveEventSeasonData == null || context.game.liveEventManager.liveEventSeasonData.id != context.game.liveEventManager.liveEventId)
            {
                return null;
            }

            var eventTypeController = SkyLiveEventController.GetControllerByEventType(context.game.liveEventManager.liveEventSeasonData.eventType);
            if (eventTypeController == null)
            {
                return null;
            }
            
            var offerSet = context.game.liveEventManager.liveEventSeasonData.eventOfferSet;
            // Maps each product id of every IAP offer (prop1, prop2 and prop3) to its offer, so a
            // confirmed id from any platform finds it. Null rows and offers are skipped, and when
            // two offers share an id the first one is kept. Only the offer set is scanned, not the
            // event store.
            var productIdToItemDict = new Dictionary<string, SkySpecialOffer>();
            foreach (var row in offerSet.offerRows)
            {
                if (row == null)
                {
                    continue;
                }

                foreach (var offer in row.offers)
                {
                    if (offer == null)
                    {
                        continue;
                    }

                    if (offer.cost.specType != SpecType.IAP)
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(offer.cost.prop1) && !productIdToItemDict.ContainsKey(offer.cost.prop1))
                    {
                        productIdToItemDict.Add(offer.cost.prop1, offer);
                    }

                    if (!string.IsNullOrEmpty(offer.cost.prop2) && !productIdToItemDict.ContainsKey(offer.cost.prop2))
                    {
                        productIdToItemDict.Add(offer.cost.prop2, offer);
                    }

                    //china productId
                    if (!string.IsNullOrEmpty(offer.cost.prop3) && !productIdToItemDict.ContainsKey(offer.cost.prop3))
                    {
                        productIdToItemDict.Add(offer.cost.prop3, offer);
                    }
                }
            }

            var generalStoreManager = context.game.generalStoreManager;
            var sc = new List<LootData.Chest>();

            // Consumes matching confirmed ids in place. On a match the entry is removed and i
            // stays put, since RemoveAt shifts the next id into slot i; only unmatched ids advance
            // i and remain in the list. Example: [a, x, b] with a and b matching leaves [x].
            for (int i = 0; i < generalStoreManager.confirmedProductIds.Count;)
            {
                var confirmedProductId = generalStoreManager.confirmedProductIds[i];

                if (productIdToItemDict.ContainsKey(confirmedProductId))
                {
                    //player has purchased this offer
                    var liveEventOffer = productIdToItemDict[confirmedProductId];

                    //grant loot
                    foreach (var loot in liveEventOffer.buy)
                    {
                        // A restore passes no fromContext, while a fresh purchase tags the grant
                        // with "LiveEventOffers".
                        context.game.GrantLoot(loot, fromContext: isRestoring? null : "LiveEventOffers");
                        sc.Add(loot);
                    }

                    //remove confirm productId
                    generalStoreManager.confirmedProductIds.RemoveAt(i);

                    //update offer
                    context.game.liveEventManager.IncBoughtCount(liveEventOffer.id);
                    // The bought count rises once per matched id, so two confirmed ids for one
                    // offer in a batch count twice.
                    eventTypeController.UpdateStorePurchaseCount(context.game);
                }
                else
                {
                    //player have not buy the offer, move to next
                    i++;
                }
            }

            return sc;
        }

        /// <summary>
        /// Only time-limited pets trigger the reset; unknown units and other pets return early.
        /// </summary>
        public static void OnModelEventPetUnlocked(LiveEventAISubController subController, GameLogicContext context, ModelEventPetUnlockedData eventData)
        {
            var petData = UnitData.GetUnitById(eventData.petId) as PetUnitData;
            if (petData == null)
            {
                return;
            }

            if (!(petData is TimeLimitedPetUnitData))
            {
                return;
            }

            //Always reset for petData
            context.game.liveEventManager.liveEventSeasonData = null;
            // Clearing the season data makes its id differ from liveEventId, so this tick
            // regenerates it in PopulateLiveEventSeasonData, or leaves it null when liveEventId is
            // empty.
            OnUpdateFourFPS(subController, context);
        }
    }
}
