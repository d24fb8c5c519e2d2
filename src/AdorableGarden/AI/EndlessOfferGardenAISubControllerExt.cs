/*
 * Runs an endless offer shop: a fixed ladder of 52 rewards tied to either an active race live
 * event or an active house challenge, bought strictly one index after another. A
 * four-times-per-second update compares the event that should own the shop with the id stored in
 * storeManager.endlessOfferData, and resets that data and raises a change event when they differ.
 * Offers are built on demand: the stored id picks the race or challenge table, placeholder entries
 * are turned into concrete chests, and every third index from 1 gets a cost from the store
 * template. Purchases with an in-app cost go through the store sub manager and are completed in
 * HandleIAPPurchase. Other purchases consume the cost and grant the reward at once. Both purchase
 * paths advance boughtIndex and fire a purchase event with the loot results.
 */
using Miraren.Account;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.Util;
using Miraren.Util.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class EndlessOfferGardenAISubControllerExt
    {        
        private const string ENDLESS_PROP_FEATURED_SHARDS = "FeaturedLegendaryShards";
        private const string ENDLESS_PROP_FEATURED_BOX = "FeaturedLootbox";
        private const string ENDLESS_PROP_FEATURED_LEGENDARY_BOX = "FeaturedLegendaryLootbox";
        private const string ENDLESS_PROP_FESTIVAL_CURRENCY = "FestivalCurrency";

        public const string ENDLESS_OFFER_POPUP_ID = "EndlessOffer";
        /// <summary>
        /// 3600 * 12 = 43200 seconds, i.e. twelve hours.
        /// </summary>
        public const int ENDLESS_OFFER_POPUP_CD_SEC = 3600 * 12;

        /// <summary>
        /// Reward ladder used while the stored id names an active house challenge. Most entries are
        /// concrete chests; the festival currency entries are placeholders resolved by
        /// EndlessOfferConvertToBuy. The array index is the offer index, so reordering entries also
        /// moves which ones carry a cost in EndlessGetCost.
        /// </summary>
        private static LootChest[] challengeHouseEndlessOffer = new[] {
            /*00*/ LootChest.ChestGems(5),
            /*01*/ LootChest.ChestGems(100),
            /*02*/ LootChest.ChestVoucher(50),
            /*03*/ LootChest.ChestGoldTokenSmall(1),
            /*04*/ ChestFestivalCurrency(700),
            /*05*/ LootChest.ChestSkipAdTix(6),
            /*06*/ LootChest.ChestGems(125),
            /*07*/ LootChest.ChestGems(240),
            /*08*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 1),
            /*09*/ LootChest.ChestHoney(200),
            /*10*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 2),
            /*11*/ ChestFestivalCurrency(900),
            /*12*/ LootChest.ChestSkipAdTix(8),
            /*13*/ LootChest.ChestVoucher(200),
            /*14*/ LootChest.ChestHoney(200),

            /*15*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 2),
            /*16*/ LootChest.ChestGems(520),
            /*17*/ ChestFestivalCurrency(1400),
            /*18*/ LootChest.ChestGoldTokenMid(1),
            /*19*/ LootChest.ChestGems(600),

            /*20*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 3),
            /*21*/ LootChest.ChestVoucher(200),
            /*22*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 4),
            /*23*/ ChestFestivalCurrency(1000),
            /*24*/ LootChest.ChestGems(400),

            /*25*/ LootChest.ChestVoucher(350),
            /*26*/ LootChest.ChestGems(200),
            /*27*/ LootChest.ChestGoldTokenMid(2),
            /*28*/ ChestFestivalCurrency(5000),
            /*29*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 3),

            /*30*/ LootChest.ChestHoney(400),
            /*31*/ LootChest.ChestGems(1200),
            /*32*/ LootChest.ChestSkipAdTix(20),
            /*33*/ LootChest.ChestGoldTokenMid(5),
            /*34*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 6),

            /*35*/ LootChest.ChestVoucher(250),
            /*36*/ ChestFestivalCurrency(2000),
            /*37*/ LootChest.ChestGems(1100),
            /*38*/ LootChest.ChestVoucher(400),
            /*39*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 3),

            /*40*/ ChestFestivalCurrency(8000),
            /*41*/ LootChest.ChestGoldTokenLarge(2),
            /*42*/ LootChest.ChestGems(500),
            /*43*/ LootChest.ChestGems(2000),
            /*44*/ LootChest.ChestVoucher(300),

            /*45*/ LootChest.ChestSkipAdTix(20),
            /*46*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 9),
            /*47*/ ChestFestivalCurrency(5000),
            /*48*/ LootChest.ChestHoney(600),
            /*49*/ LootChest.ChestVoucher(800),

            /*50*/ LootChest.ChestGems(600),
            /*51*/ LootChest.ChestLootbox("BigOutfitLootboxTemplate", 5),
        };

        /// <summary>
        /// Reward ladder used while the stored id names an active race live event. Most featured
        /// entries are placeholders whose lootbox or outfit is only known at runtime. The second
        /// argument of ChestFeaturedShards picks which cached featured outfit the shards belong to.
        /// This table must keep the same length as the challenge table, since EndlessGetCost maps
        /// indices 1..49 to 17 cost sets.
        /// </summary>
        private static LootChest[] raceEndlessOffers = new[] {
            /*00*/ LootChest.ChestGems(5),           
            /*01*/ ChestFeaturedLootbox(1), 
            /*02*/ ChestFeaturedShards(2, 0),
            /*03*/ LootChest.ChestSkipAdTix(5),
            /*04*/ LootChest.ChestGems(150),
            /*05*/ ChestFeaturedShards(3, 0),
            /*06*/ ChestFestivalCurrency(300),
            /*07*/ LootChest.ChestGems(200),
            /*08*/ ChestFeaturedShards(4, 0),
            /*09*/ ChestFeaturedLootbox(1),
            /*10*/ ChestFeaturedLootbox(2),
            /*11*/ ChestFeaturedShards(5, 0),
            /*12*/ LootChest.ChestGems(50),
            /*13*/ ChestFeaturedShards(6, 0),
            /*14*/ LootChest.ChestGems(250),
            /*15*/ LootChest.ChestGoldTokenMid(1),
            /*16*/ LootChest.ChestGems(600),
            /*17*/ ChestFeaturedShards(3, 1),
            /*18*/ ChestFestivalCurrency(800),
            /*19*/ ChestFeaturedLootbox(4),
            /*20*/ ChestFeaturedShards(4, 1),
            /*21*/ LootChest.ChestHoney(200),
            /*22*/ LootChest.ChestGems(800),
            /*23*/ ChestFeaturedShards(5, 1),
            /*24*/ LootChest.ChestVoucher(100),
            /*25*/ ChestFeaturedShards(8, 1),
            /*26*/ ChestFeaturedLootbox(3),
            /*27*/ LootChest.ChestGoldTokenMid(2),
            /*28*/ ChestFeaturedLootbox(7),
            /*29*/ LootChest.ChestGems(800),
            /*30*/ ChestFestivalCurrency(1000),
            /*31*/ LootChest.ChestGems(1400),
            /*32*/ ChestFeaturedLootbox(4),
            /*33*/ LootChest.ChestHoney(300),
            /*34*/ ChestFeaturedLootbox(8),
            /*35*/ ChestFeaturedLootbox(3),
            /*36*/ LootChest.ChestVoucher(200),
            /*37*/ ChestFeaturedLegendaryLootbox(1),
            /*38*/ LootChest.ChestGems(1000),
            /*39*/ LootChest.ChestSkipAdTix(20),
            /*40*/ LootChest.ChestGems(1600),
            /*41*/ ChestFestivalCurrency(3000),
            /*42*/ ChestFeaturedLootbox(4),
            /*43*/ ChestFeaturedLootbox(12),
            /*44*/ LootChest.ChestGems(1500),
            /*45*/ LootChest.ChestGoldTokenLarge(2),
            /*46*/ LootChest.ChestGems(2000),
            /*47*/ LootChest.ChestSkipAdTix(20),
            /*48*/ LootChest.ChestVoucher(250),
            /*49*/ ChestFeaturedLegendaryLootbox(2),
            /*50*/ ChestFestivalCurrency(4000),
            /*51*/ ChestFeaturedLootbox(10),
        };


        /// <summary>
        /// Entry point for the sub controller's update. The config switch for endless offers is
        /// checked before any event lookup, so disabling it freezes the stored offer data as is.
        /// </summary>
        public static void OnUpdateFourFPS(EndlessOfferGardenAISubController subController, LogicContext context, float deltaTime)
        {
            if (!ConfigUtilExt.IsMonetize1_EndlessOffers())
            {
                return;
            }
            OnUpdateFourFPS_CheckNew(subController, context);
        }


        /// <summary>
        /// An active house challenge takes precedence over an active race. The challenge is only
        /// checked once the aux manager is initialized and has no call in flight; until then a
        /// stored id of an active house challenge is kept. Returns null when neither is active.
        /// </summary>
        private static string GetCurEndlessOfferEventId(GardenGame game)
        {
            LiveEventDef liveEvent = LiveEventDef.GetById(game.liveEventManager.eventId);
            string curEventId = null;
            if (liveEvent != null && liveEvent.IsActive())
            {
                curEventId = liveEvent.id;
            }

            PlayerAuxSubManager pAuxSubManager = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            if (pAuxSubManager.IsInit() && !pAuxSubManager.HasOngoingApi())
            {
                // Only the last challenge manager in the player's aux data is treated as current.
                // The null-conditional chain yields a null id if any link is missing.
                HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(pAuxSubManager.GetDbPlayerAux()?.playerAuxData?.challengeHouseManagers?.LastOrDefault()?.challengeId);
                
                if (eventDef != null && eventDef.IsActive())
                {
                    curEventId = eventDef.id;
                }
            }
            else
            {
                // Falling back to the stored id while aux data is busy or not yet loaded keeps the
                // next update from seeing a null id and resetting progress mid-challenge.
                HouseChallengeEventDef storedDef = HouseChallengeEventDef.GetEventDef(game.storeManager.endlessOfferData.eventId);
                if (storedDef != null && storedDef.IsActive())
                {
                    curEventId = storedDef.id;
                }
            }

            return curEventId;
        }


        /// <summary>
        /// Detects an owning-event change and resets shop state. This includes the case where every
        /// event has ended and the current id becomes null.
        /// </summary>
        private static void OnUpdateFourFPS_CheckNew(EndlessOfferGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;

            if (!IsEndlessOfferUnlocked(gContext.Game))
            {
                return;
            }

            LiveEventDef liveEvent = LiveEventDef.GetById(gContext.Game.liveEventManager.eventId);
            string id = GetCurEndlessOfferEventId(gContext.Game);
            // A string compare covers start, switch and end. For example, a stored id of a race
            // that has just ended compared with a null current id triggers the reset, and the
            // stored id becomes null.
            if (gContext.Game.storeManager.endlessOfferData.eventId != id)
            {
                string oldId = gContext.Game.storeManager.endlessOfferData.eventId;
                // The old event's offer data is reset before the new id is written. Listeners then
                // receive both the old and the new id.
                gContext.Game.storeManager.endlessOfferData.Reset();
                gContext.Game.storeManager.endlessOfferData.eventId = id;
                gContext.Game.ModelEventEndlessOfferChanged?.Invoke(EventDataPool.instance.GetModelEventEndlessOfferChangedData(oldId, id));
            }
        }
        
        /// <summary>
        /// Gate checked first by the update, the active check and the end-time query. A false
        /// result makes all of them report no offer.
        /// </summary>
        private static bool IsEndlessOfferUnlocked(BaseGame game)
        {
            return false;
        }

        /// <summary>
        /// True only when the stored id resolves to an active live event or an active house
        /// challenge. A null or empty id is rejected before any lookup.
        /// </summary>
        public static bool IsEndlessOfferActive(BaseGame game)
        {
            if (!IsEndlessOfferUnlocked(game))
                return false;

            if (string.IsNullOrEmpty(game.storeManager.endlessOfferData.eventId))
                return false;

            LiveEventDef liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
            if (liveEvent != null && liveEvent.IsActive())
            {
                return true;
            }

            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(game.storeManager.endlessOfferData.eventId);
            if (eventDef != null && eventDef.IsActive())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports stock for the shop UI. If the stored id no longer matches the event that should
        /// own the shop, this returns true, because the next update will reset the data for the new
        /// event.
        /// </summary>
        public static bool IsEndlessOfferHasItemsLeft(GardenGame game)
        {
            if (!IsEndlessOfferActive(game))
                return false;

            int totalCount = GetTotalEndlessOfferCount(game);
            string curEventId = GetCurEndlessOfferEventId(game);
            if (game.storeManager.endlessOfferData.eventId != curEventId)
            {
                return true;
            }

            // Items remain while boughtIndex is below the length of the selected table, 52 for
            // either ladder.
            return game.storeManager.endlessOfferData.boughtIndex < totalCount;
        }

        /// <summary>
        /// Returns the end time of whichever event the stored id resolves to, checking the live
        /// event first. Returns 0 when the gate is closed, no id is stored, or the event is
        /// inactive.
        /// </summary>
        public static long GetEndlessOfferEndAt(BaseGame game)
        {
            if (!IsEndlessOfferUnlocked(game))
                return 0;

            if (string.IsNullOrEmpty(game.storeManager.endlessOfferData.eventId))
                return 0;

            LiveEventDef liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
            if (liveEvent != null && liveEvent.IsActive())
            {
                return liveEvent.endAt;
            }

            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(game.storeManager.endlessOfferData.eventId);
            if (eventDef != null && eventDef.IsActive())
            {
                return eventDef.endAt;
            }

            return 0;
        }

        /// <summary>
        /// The label returned here becomes the prefix of the ConsumeCost source tag in Purchase.
        /// For example, buying index 4 during a race is tagged "Race_4".
        /// </summary>
        private static string GetEndlessOfferTypeForAnalytics(GardenGame game)
        {
            LiveEventDef liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
            if (liveEvent != null && liveEvent.IsActive())
            {
                return "Race";
            }

            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(game.storeManager.endlessOfferData.eventId);
            if (eventDef != null && eventDef.IsActive())
            {
                return "HChallenge";
            }

            return "None";
        }

        /// <summary>
        /// Buys the offer at claimIndex. In-app offers only start a store purchase here. All other
        /// offers consume their cost, advance boughtIndex and grant the reward in one call.
        /// </summary>
        public static void Purchase(EndlessOfferGardenAISubController subController, GardenLogicContext gContext, int claimIndex)
        {
            if (!IsEndlessOfferActive(gContext.Game))
                throw new UnityException("[EndlessOfferGardenAISubControllerExt].Purchase unable to purchase, not active");

            // Offers must be bought in order: with boughtIndex 3, only claimIndex 4 is accepted,
            // and anything else throws after logging both values.
            if (claimIndex != (gContext.Game.storeManager.endlessOfferData.boughtIndex + 1))
            {
                SkyDebug.Log("[RaceGardenAISubController].PurchaseEndlessOffer current index: " + gContext.Game.storeManager.endlessOfferData.boughtIndex + " vs claim Index: " + claimIndex);
                throw new UnityException("[RaceGardenAISubController].PurchaseEndlessOffer Claiming beyond range <see logs>");
            }

            var claimOffer = GetEndlessOffer(gContext.Game, claimIndex);
            if (claimOffer.cost?.specType == SpecType.InAppPurchase)
            {
                SkyStoreSubManager storeSubManager = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
                string itemId = null;
                // The cost chest holds the store product id for Android in prop2 and for every
                // other platform in prop1. HandleIAPPurchase matches against both.
                if (Application.platform == RuntimePlatform.Android)
                {
                    itemId = claimOffer.cost.prop2;
                }
                else
                {
                    itemId = claimOffer.cost.prop1;
                }
                
                // boughtIndex is not advanced and no reward is granted in this branch. The
                // callback only logs analytics with the index and product id, whatever the result.
                // The claim itself is done by HandleIAPPurchase when it is given a matching
                // product id.
                storeSubManager.Purchase(itemId, (result) =>
                {
                    SkyAnalyticsSubManager.LogCustomEvent(ENDLESS_OFFER_POPUP_ID, new[] {
                        new KeyValuePair<string, object>("index", claimIndex.ToString()),
                        new KeyValuePair<string, object>("iapProduct", itemId)
                    });
                });
                return;
            }
            else
            {
                if (!gContext.Game.IsHaveEnough(claimOffer.cost))
                    throw new UnityException("[RaceGardenAISubController].PurchaseEndlessOffer insufficient cost");

                gContext.Game.ConsumeCost(claimOffer.cost, Analytics.AnalyticsSource.LiveEventEndless, $"{GetEndlessOfferTypeForAnalytics(gContext.Game)}_{claimIndex}");
                // The index is advanced before the reward is granted, so listeners of the purchase
                // event already see the new boughtIndex.
                gContext.Game.storeManager.endlessOfferData.boughtIndex++;
                ClaimEndlessOfferRewardOnly(gContext, claimIndex, claimOffer.buy);
            }
        }

        /// <summary>
        /// Grants an offer's reward without touching cost or boughtIndex, so callers must advance
        /// the index themselves. A lootbox reward with dropCount 3 is opened three times. Each
        /// opening is recorded as its own result holding a copy of the chest with count one and the
        /// looted chests. Any other reward is granted whole through GrantLoot.
        /// </summary>
        private static void ClaimEndlessOfferRewardOnly(GardenLogicContext gContext, int offerIndex, LootChest item)
        {
            List<LootResult> results = new List<LootResult>();
            if (item.specType == SpecType.Lootbox)
            {
                var lootboxAiController = gContext.Ai.GetAISubController<LootboxGardenAISubController>();
                // dropCount is an IdleNum, so it is cast to double for the loop bound.
                for (int i = 0; i < (double)item.dropCount; i++)
                {
                    LootChest[] looted = lootboxAiController.OpenLootboxOnly(item.dropType);
                    LootChest toAdd = new LootChest(item);
                    toAdd.dropCount = IdleNum.one;
                    results.Add(new LootResult(toAdd, looted));
                }
            }
            else
            {
                gContext.Game.GrantLoot(item, Analytics.AnalyticsSource.LiveEventEndless);
                results.Add(new LootResult(item, null));
            }

            string slId = gContext.Game.storeManager.endlessOfferData.eventId;
            // The purchase event carries the stored event id, the offer index and the collected
            // results, for example for a reward popup.
            gContext.Game.ModelEventEndlessOfferPurchased?.Invoke(EventDataPool.instance.GetModelEventEndlessOfferPurchasedData(slId, offerIndex, results));

        }

        /// <summary>
        /// Completes an in-app purchase reported with productId. It scans offer indices from 0
        /// through boughtIndex + 1 and claims the first one whose in-app cost names the product on
        /// either platform. Returns false when the shop is inactive or no offer in that range
        /// matches. The scan stops early at the first index for which GetEndlessOffer returns null.
        /// </summary>
        public static bool HandleIAPPurchase(EndlessOfferGardenAISubController subController, LogicContext context, string productId)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            if (!IsEndlessOfferActive(gContext.Game))
            {
                return false;
            }
            for(int i = 0; i <= gContext.Game.storeManager.endlessOfferData.boughtIndex + 1; i++)
            {
                SkyEndlessOffer offer = GetEndlessOffer(gContext.Game, i);
                if (offer == null)
                {
                    break;
                }
                if (offer.cost != null &&
                    offer.cost.specType == SpecType.InAppPurchase)
                {
                    if (offer.cost.prop1 == productId ||
                        offer.cost.prop2 == productId)
                    {
                        gContext.Game.storeManager.endlessOfferData.boughtIndex++;
                        // The reward is granted for offer.index, the index that matched, after
                        // boughtIndex has been incremented.
                        ClaimEndlessOfferRewardOnly(gContext, offer.index, offer.buy);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the offer at index from the table chosen by the stored id. The buy chest has
        /// placeholders resolved and the cost is taken from EndlessGetCost. Returns null when no id
        /// is stored, no matching event is active, or the index is outside 0..51.
        /// </summary>
        public static SkyEndlessOffer GetEndlessOffer(GardenGame game, int index)
        {
            if (string.IsNullOrEmpty(game.storeManager.endlessOfferData.eventId))
            {
                return null;
            }

            LootChest[] rewards = null;
            LiveEventDef liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
            if (liveEvent != null && liveEvent.IsActive())
            {
                rewards = raceEndlessOffers;
            }

            // The challenge check runs after the race check, so if an id resolved as both, the
            // challenge table would win.
            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(game.storeManager.endlessOfferData.eventId);
            if (eventDef != null && eventDef.IsActive())
            {
                rewards = challengeHouseEndlessOffer;
            }

            if (rewards == null || index < 0 || index >= rewards.Length)
            {
                return null;
            }
            LootChest srcBuy = rewards[index];
            LootChest buy = game.EndlessOfferConvertToBuy(srcBuy);
            LootChest cost = game.EndlessGetCost(index, rewards);
            return SkyEndlessOffer.Create(index, cost, buy);
        }

        /// <summary>
        /// Table length for the event the stored id resolves to, using the same race-then-challenge
        /// choice as GetEndlessOffer. Returns 0 when no id is stored or neither event is active.
        /// </summary>
        public static int GetTotalEndlessOfferCount(GardenGame game)
        {
            if (string.IsNullOrEmpty(game.storeManager.endlessOfferData.eventId))
            {
                return 0;
            }

            LootChest[] rewards = null;
            LiveEventDef liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
            if (liveEvent != null && liveEvent.IsActive())
            {
                rewards = raceEndlessOffers;
            }

            HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetEventDef(game.storeManager.endlessOfferData.eventId);
            if (eventDef != null && eventDef.IsActive())
            {
                rewards = challengeHouseEndlessOffer;
            }

            if (rewards != null)
                return rewards.Length;

            return 0;
        }

        /// <summary>
        /// Only indices 1, 4, 7, ... 49 carry a cost; index 0 and all others get null. Index 1
        /// gives set 0 (endless2), index 4 set 1 (endless3), and index 49 gives set 16 (endless35).
        /// A longer table would reach set 17 and throw.
        /// </summary>
        private static LootChest EndlessGetCost(this GardenGame game, int index, LootChest[] rewards)
        {
            if (index < 0 || index >= rewards.Length)
            {
                return null;
            }
            if (index == 0)
            {
                return null;
            }
            int setCount = 3;
            if ((index - 1) % setCount == 0)
            {
                int set = (index - 1) / setCount;
                var storeTemplate = SkyStoreTemplate.GetTemplate();
                return set switch
                {
                    0 => storeTemplate.endless2.ToLootChest(),
                    1 => storeTemplate.endless3.ToLootChest(),
                    2 => storeTemplate.endless4.ToLootChest(),
                    3 => storeTemplate.endless6.ToLootChest(),
                    4 => storeTemplate.endless8.ToLootChest(),
                    5 => storeTemplate.endless10.ToLootChest(),
                    6 => storeTemplate.endless12.ToLootChest(),
                    7 => storeTemplate.endless14.ToLootChest(),
                    8 => storeTemplate.endless16.ToLootChest(),
                    9 => storeTemplate.endless18.ToLootChest(),
                    10 => storeTemplate.endless20.ToLootChest(),
                    11 => storeTemplate.endless22.ToLootChest(),
                    12 => storeTemplate.endless24.ToLootChest(),
                    13 => storeTemplate.endless26.ToLootChest(),
                    14 => storeTemplate.endless29.ToLootChest(),
                    15 => storeTemplate.endless32.ToLootChest(),
                    16 => storeTemplate.endless35.ToLootChest(),
                    _ => throw new UnityException("[RaceLiveEventController].EndlessGetCost Set is invalid: " + set),
                };
            }

            return null;
        }
        
        /// <summary>
        /// Concrete chests pass through unchanged. Chests with SpecType.NULL are placeholders, and
        /// their prop1 tag chooses how they are resolved; an unknown tag throws.
        /// </summary>
        private static LootChest EndlessOfferConvertToBuy(this GardenGame game, LootChest srcChest)
        {
            if (srcChest.specType != SpecType.NULL)
            {
                return srcChest;
            }

            LiveEventDef liveEvent = null;

            switch (srcChest.prop1)
            {
                case ENDLESS_PROP_FESTIVAL_CURRENCY:
                    // With a running festival, the festival's own currency type is used with the
                    // original count. Without one, a fixed festival chest is used with the count
                    // rounded to an int.
                    FestivalController fController = FestivalController.GetCurFestivalController(game);
                    if (fController == null)
                    {
                        return LootChest.ChestFestValentine(srcChest.dropCount.RoundToInt());
                    }
                    else
                    {
                        SpecType specType = fController.GetFestivalCurrency();
                        return new LootChest()
                        {
                            specType = specType,
                            dropCount = srcChest.dropCount,
                        };
                    }

                case ENDLESS_PROP_FEATURED_BOX:
                    // If the stored id is not a live event, as during a house challenge, a fixed
                    // outfit lootbox is used instead of the race's featured one. Both branches
                    // keep the rounded count.
                    liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
                    if (liveEvent == null)
                    {
                        return LootChest.ChestLootbox("BigOutfitLootboxTemplate", srcChest.dropCount.RoundToInt());
                    }
                    return LootChest.ChestLootbox(((LiveEventController.GetLiveEventController(liveEvent.eventType)) as RaceLiveEventController).GetFeaturedLootboxId(), srcChest.dropCount.RoundToInt());

                case ENDLESS_PROP_FEATURED_LEGENDARY_BOX:
                    liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);
                    if (liveEvent == null)
                    {
                        return LootChest.ChestLootbox("BigOutfitLootboxTemplate", srcChest.dropCount.RoundToInt());
                    }
                    return LootChest.ChestLootbox(((LiveEventController.GetLiveEventController(liveEvent.eventType)) as RaceLiveEventController).GetFeaturedLegendaryLootboxId(), srcChest.dropCount.RoundToInt());

                case ENDLESS_PROP_FEATURED_SHARDS:
                    // prop2 holds the set index written by ChestFeaturedShards, and it is parsed
                    // back here to pick the outfit the shards belong to.
                    return LootChest.ChestOutfitShard(game.EndlessOfferGetFeaturedOutfitBySet(int.Parse(srcChest.prop2)), srcChest.dropCount.RoundToInt());

                default:
                    throw new UnityException("[RaceLiveEventController].EndlessOfferConvertToBuy Unsupported Prop1: " + srcChest.prop1);
            }
        }

        /// <summary>
        /// Returns the featured outfit picked for setIndex, drawing and caching picks in
        /// specificOutfitIds until the list reaches that index. Asking for set 1 with an empty
        /// cache draws set 0 first, then set 1, so each set keeps its outfit for the life of the
        /// offer data.
        /// </summary>
        private static string EndlessOfferGetFeaturedOutfitBySet(this GardenGame game, int setIndex)
        {
            if (game.storeManager.endlessOfferData.specificOutfitIds.Count > setIndex)
            {
                return game.storeManager.endlessOfferData.specificOutfitIds[setIndex];
            }
            LiveEventDef liveEvent = LiveEventDef.GetById(game.storeManager.endlessOfferData.eventId);

            if (liveEvent == null)
            {
                // Without a live event there is no race controller to read featured outfits from,
                // so a fixed outfit id is returned. Nothing is cached in this case.
                Debug.LogError($"[EndlessOfferGardenAISubControllerExt].EndlessOfferGetFeaturedOutfitBySet No valid live event def found");
                return "HnAliceCardOutfitTemplate";
            }

            RaceLiveEventController lec = LiveEventController.GetLiveEventController(liveEvent.eventType) as RaceLiveEventController;

            Dictionary<string, float> featuredIdToChance = new Dictionary<string, float>();
            float totalChance = 0;
            while (game.storeManager.endlessOfferData.specificOutfitIds.Count <= setIndex)
            {
                featuredIdToChance.Clear();
                totalChance = 0;

                FeaturedOutfitLootboxTemplate itemTemplate = LootboxTemplate.GetLootboxTemplateById(lec.GetFeaturedLootboxId()) as FeaturedOutfitLootboxTemplate;
                foreach (var featuredId in itemTemplate.featuredIds)
                {
                    OutfitTemplate featuredOutfitTemplate = OutfitTemplate.GetById(featuredId);
                    // Weights start at 10000. They are halved for face-slot outfits, divided by
                    // 10000 for outfits already unlocked or already picked for another set, and
                    // divided by 5 once the player holds at least half the shards needed for the
                    // next level.
                    float chance = 10000;
                    if (featuredOutfitTemplate.slot == GearSlot.Face) chance /= 2;
                    if (game.outfitManager.IsOutfitUnlocked(featuredId)) chance /= 10000;
                    if (game.outfitManager.GetShardCount(featuredId) >= featuredOutfitTemplate.GetShardsToNextLvl(-1) / 2) chance /= 5;
                    if (game.storeManager.endlessOfferData.specificOutfitIds.Contains(featuredId)) chance /= 10000;
                    totalChance += chance;

                    // The dictionary stores running totals rather than single weights. For weights
                    // A 10000, B 5000 and C 1 it holds 10000, 15000 and 15001, and a roll of 12000
                    // lands on B. featuredIds must not repeat, since Dictionary.Add throws on a
                    // duplicate key.
                    featuredIdToChance.Add(featuredId, totalChance);
                }

                string Featured = null;
                // Up to ten rolls are made. The loop stops as soon as the last pick is still
                // locked and not yet cached. The check runs before each roll, so the tenth pick is
                // kept even if it is unlocked or a duplicate.
                for (int i = 0; i < 10; i++)
                {
                    if (Featured != null && (!game.outfitManager.IsOutfitUnlocked(Featured) && !game.storeManager.endlessOfferData.specificOutfitIds.Contains(Featured)))
                    {
                        break;
                    }
                    var rng = game.rng.Range(0f, totalChance);
                    for (int j = 0; j < itemTemplate.featuredIds.Length; j++)
                    {
                        // The last id is accepted as a fallback, so every roll assigns a pick even
                        // when it lands above the final running total.
                        if (rng <= featuredIdToChance[itemTemplate.featuredIds[j]] || j == itemTemplate.featuredIds.Length - 1)
                        {
                            Featured = itemTemplate.featuredIds[j];
                            break;
                        }
                    }
                }


                if (Featured != null)
                {

                    game.storeManager.endlessOfferData.specificOutfitIds.Add(Featured);
                }
                else
                {
                    game.storeManager.endlessOfferData.specificOutfitIds.Add(itemTemplate.featuredIds[0]);
                }
            }
            return game.storeManager.endlessOfferData.specificOutfitIds[setIndex];
        }

        /// <summary>
        /// Placeholder for outfit shards. count is the shard amount, and setIndex, stored as text
        /// in prop2, chooses the cached featured outfit.
        /// </summary>
        private static LootChest ChestFeaturedShards(int count, int setIndex)
        {
            return new LootChest()
            {
                specType = SpecType.NULL,
                dropCount = new IdleNum(count),
                prop1 = ENDLESS_PROP_FEATURED_SHARDS,
                prop2 = setIndex.ToString(),
            };
        }

        /// <summary>
        /// Placeholder resolved to the race's featured lootbox, with count as the number of boxes.
        /// </summary>
        private static LootChest ChestFeaturedLootbox(int count)
        {
            return new LootChest()
            {
                specType = SpecType.NULL,
                dropCount = new IdleNum(count),
                prop1 = ENDLESS_PROP_FEATURED_BOX
            };
        }

        /// <summary>
        /// Placeholder resolved to the race's featured legendary lootbox, with count as the number
        /// of boxes.
        /// </summary>
        private static LootChest ChestFeaturedLegendaryLootbox(int count)
        {
            return new LootChest()
            {
                specType = SpecType.NULL,
                dropCount = new IdleNum(count),
                prop1 = ENDLESS_PROP_FEATURED_LEGENDARY_BOX
            };
        }

        /// <summary>
        /// Placeholder resolved to the current festival's currency with count as the amount.
        /// </summary>
        private static LootChest ChestFestivalCurrency(int count)
        {
            return new LootChest()
            {
                specType = SpecType.NULL,
                dropCount = new IdleNum(count),
                prop1 = ENDLESS_PROP_FESTIVAL_CURRENCY
            };
        }
    }
}
