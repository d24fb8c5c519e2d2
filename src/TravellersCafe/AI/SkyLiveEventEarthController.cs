/*
 * Builds and runs the Earth live event: its unlock threshold, token type, token store, daily
 * specials, special-unit rules, overlays and view overrides. Generate turns the definition's unix
 * start and end into season data holding two offer sets: a store of one-time decor and skin
 * purchases, and a daily specials set clamped to the current day. Stored store offers feed
 * GetTotalTokenCostRemaining, which decides whether the Earth special unit is eligible; its choice
 * weight comes from the Earth buff's visit charges. Season start and end add and then remove the
 * same text sprite asset and bakery background override. Popup offer windows are fixed percentage
 * slices of the season's duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI
{
    public class SkyLiveEventEarthController : SkyLiveEventController
    {
        public override int GetEventUnlocksAtStars(CoreGame game)
        {
            // GetEligibileSpecialUnits compares the player's rounded star count against this value
            // with >=, so exactly 200 stars qualifies.
            return 200;
        }
        
        public override SpecType GetEventTokenType()
        {
            return SpecType.LIVE_EVENT_TOKEN_EARTH;
        }
        
        public override LiveEventType GetEventType()
        {
            return LiveEventType.EARTH;
        }

        /// <summary>
        /// The store set covers the whole event window, while the specials set covers only the
        /// current day inside that window, so the two sets get different time ranges from the same
        /// start and end.
        /// </summary>
        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData)
        {
            var seasonData = new LiveEventSeasonData(defData);
            seasonData.eventTokenType = GetEventTokenType();

            var startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            var endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
            
            seasonData.eventStore = GenerateEventStore(game, startAt, endAt);
            seasonData.eventOfferSet = GenerateEventOffer(game, startAt, endAt);

            return seasonData;
        }

        private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            // Each id is looked up as decor first and treated as a skin only when no decor
            // matches. Offers are built in this order into a single row, and the group comments
            // mark which room each item belongs to.
            string[] dataIds =
            {
                // Bakery Decor
                "BakeryPierPostEarthDecorData",
                "BakeryKiosk1EarthDecorData",
                "BakeryBoatEarthDecorData",
                "BakeryKiosk2EarthDecorData",
                "BakeryStorageLeftEarthDecorData",
                "SailorEarthSkinData",
                "BakeryLighthouseEarthDecorData",
                "BakeryStorageRightEarthDecorData",
                "BakerEarthSkinData",
                "BakeryDisplayEarthDecorData",
                "BakeryWindmillEarthDecorData",
                "AccountantEarthSkinData",
                "BakeryOvenEarthDecorData",
                
                // Cafe Decor
                "CafeHangingLightsEarthDecorData",
                "CafeTable1EarthDecorData",
                "CafeMenuEarthDecorData",
                "CafeTable2EarthDecorData",
                "ChefEarthSkinData",
                "CafeTable3EarthDecorData",
                "CafeDessertEarthDecorData",
                "CafeMatEarthDecorData",
                "CafeTable4EarthDecorData",
                "MusicianEarthSkinData",
                "CafeTable5EarthDecorData",
                "CafeCampfireEarthDecorData",
                "CafeTable6EarthDecorData",
                "CafeBeverageEarthDecorData",
                "WaiterEarthSkinData",
                "CafeTruckEarthDecorData",
                
                // Camp Decor
                "CampTent1EarthDecorData",
                "CampVendingMachineEarthDecorData",
                "CampLanternEarthDecorData",
                "CampTent2EarthDecorData",
                "AttendantEarthSkinData",
                "CampBenchEarthDecorData",
                "CampTent3EarthDecorData",
                "CampOuthouseEarthDecorData",
                "SeerEarthSkinData",
                "CampStatueEarthDecorData",
                "CampBathEarthDecorData",
                "IcebreakerEarthSkinData",
                "CampLodgeEarthDecorData",
            };

            // Offer ids are the event id plus the item id, so the same item gets a distinct offer
            // id in each season.
            var eventId = GetEventId(startAt);
            // The multiplier is one plus the player's custom chest-effect perk for Earth tokens.
            // With a perk value of 0.1, a 12000-token skin costs 13200 tokens; with no perk it
            // stays 12000.
            var numOfDecorMultiplier = SkyNum.One + game.CountPerkValue(SpecType.CHEST_CUSTOM_EFFECT, SpecType.LIVE_EVENT_TOKEN_EARTH.ToString());
            List<SkySpecialOffer> offers = new List<SkySpecialOffer>();
            foreach (var key in dataIds)
            {
                var offerId = eventId + "_" + key;
                
                DecorData decorData = DecorData.GetDecorById(key);
                // A null lookup routes the key to the skin branch, so every non-decor id must be a
                // known skin id.
                var isDecorType = decorData != null;
                
                Chest cost;
                string name;
                
                int boughtCount;
                Chest rewardChest;

                if (!isDecorType)
                {
                    // Skin Data only

                    var skinData = SkinData.GetSkinDataById(key);
                    name = skinData.name;
                    
                    // Skin prices are set here, not read from skin data. Any skin id in the list
                    // without a case here throws when the store is generated, so adding a skin to
                    // the list also needs a case.
                    switch (key)
                    {
                        case "AttendantEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(12000);
                            break;
                        case "SeerEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(55000);
                            break;
                        case "IcebreakerEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(100000);
                            break;
                        case "ChefEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(12000);
                            break;
                        case "MusicianEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(30000);
                            break;
                        case "WaiterEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(80000);
                            break;
                    
                        case "AccountantEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(85000);
                            break;
                        case "SailorEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(25000);
                            break;
                        case "BakerEarthSkinData":
                            cost = Chest.ChestEventTokenEarth(55000);
                            break;
                        default:
                            throw new UnityException("[SkyLiveEventEarthController].GenerateEventStore does not support skin: " + key);
                    }
                    
                    // Ownership is read from the skins manager, so an owned skin shows one
                    // purchase against a maximum of one and appears sold out.
                    boughtCount = game.skinsManager.GetSkin(key) == null ? 0 : 1;
                    rewardChest = Chest.ChestSkin(key);
                }
                else
                {
                    // Decor Data
                    
                    var eventTokenCostAmount = GetDecorEventCoinCost(key);
                    // Decor prices come from the decor's own cost list, and a zero result means no
                    // Earth-token cost was found. Treating it as an error stops an item from being
                    // listed for free.
                    if (eventTokenCostAmount <= 0)
                    {
                        throw new UnityException("[SkyLiveEventEarthController].GenerateEventStore Expected EventCoinCost to be > 0: " + key);
                    }

                    cost = Chest.ChestEventTokenEarth(eventTokenCostAmount);
                    // The display name comes from the decor slot holding this decor, found through
                    // the decor-to-slot mapping, not from the decor item itself.
                    name = DecorSlotData.GetDecorSlotByTemplateId(DecorSlotData.GetDecorSlotIdByDecorId(key)).name;
                    
                    boughtCount = game.IsDecorUnlocked(key) ? 1 : 0;
                    rewardChest = Chest.ChestDecor(key);
                }
                
                // Only costs paid in Earth tokens are scaled by the perk multiplier, and the
                // scaled amount is what is stored in the offer.
                if (cost.specType == SpecType.LIVE_EVENT_TOKEN_EARTH)
                {
                    cost.dropCount *= numOfDecorMultiplier;
                }
                
                // The title is left empty and the item or slot name goes into the description.
                // Every store item allows one purchase and uses the shared static-store cell
                // prefab.
                offers.Add(new SkySpecialOffer()
                {
                    id = offerId,
                    name = string.Empty,
                    desc = name,
                    cost = cost,
                    buy = new[] { rewardChest },
                    boughtCount = boughtCount,
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.GameAsset, "liveevent/staticstore/shared/prefabs", "LiveEventStaticStoreItemCellView"),
                });
            }

            // The store set spans the full event window from the definition's start to its end.
            var setId = eventId + "_Store";
            return new SkySpecialOfferSet(setId, string.Empty, startAt, endAt, new SkySpecialOfferRow(offers));
        }
        
        private SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            string eventId = GetEventId(startAt);
            
            // -- Daily Offers
            
            var totalStars = game.CountPerkValue(SpecType.STARS).RoundToLong();
            // The day window starts at the server's start-of-day and runs 24 hours, then is
            // clamped to the event window. For example, if the event ends six hours into the
            // current day, the window ends at the event end, not at the next day boundary.
            var curDay = ServerTimeSubManager.startOfDayInLA;
            var nextDay = curDay.AddHours(24);
            
            // If event is currently ending or not started, only show the remaining timeframe of when it's still active.
            if (curDay < startAt)
            {
                curDay = startAt;
            }

            if (nextDay > endAt)
            {
                nextDay = endAt;
            }
            
            // This end-of-window time becomes each special's cdUntil, paired with a one-day cdSec
            // of 86400 seconds.
            var purchasableForDuration = nextDay.ToUnixTimeSeconds();
            // The acorn price scales with the manager's maximum acorns at start: a value of 500
            // gives a price of 4000 acorns.
            var acornCost = new SkyNum(8) * game.liveEventManager.GetMaxAcornAtStart(game);
            
            // All three specials take their ids from the event id, so their bought counts are
            // tracked per event through the live event manager.
            var iapProduct = SkyStoreData.GetData().iapLiveEvent5;
            var offerId_Free                    = eventId + "_EVENT_SPECIALS_FREE";
            var offerId_Gems                    = eventId + "_EVENT_SPECIALS_GEMS";
            var offerId_IAP                     = eventId + "_EVENT_SPECIALS_IAP5";
            var setId                           = eventId + "_EVENT_SPECIALS";
            
            // -- Define DailySpecials

            var dailySpecialOfferSet = new SkySpecialOfferSet(setId, "Papers Please", curDay, nextDay,
                new SkySpecialOfferRow(new List<SkySpecialOffer>()
                {
                    
                    new SkySpecialOffer()   // Free
                    {
                        // Players at or above STORE_ADS_STARS_THRESHOLD stars pay the acorn price
                        // for the free offer; below it they watch an ad instead. This offer gives
                        // 600 tokens with up to 6 purchases.
                        id                  = offerId_Free,
                        name                = string.Empty,
                        desc                = string.Empty,
                        cost                = totalStars >= STORE_ADS_STARS_THRESHOLD ? Chest.ChestAcorn(acornCost.RoundToLong()) : Chest.ChestWatchAd(SkyAdsCategory.DailyStoreChest),
                        buy                 = new[] { Chest.ChestEventTokenEarth(600) },
                        boughtCount         = game.liveEventManager.GetBoughtCount(offerId_Free),
                        maxPurchaseCount    = 6,
                        cdUntil             = purchasableForDuration,
                        cdSec               = 86400,
                        
                        offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.GameAsset, "liveevent/staticstore/earth/textures.hd", "EarthStore", "Earth_Offer1"),
                        bgColor = new Color(1f, 0.845f, 0.825f),
                        textColor = new Color(103.0f/255, 6.0f/255, 13.0f/255),
                    },
                    new SkySpecialOffer()   // Gems
                    {
                        id                  = offerId_Gems,
                        name                = string.Empty,
                        desc                = string.Empty,
                        cost                = Chest.ChestGems(250),
                        buy                 = new[] { Chest.ChestEventTokenEarth(3300) },
                        boughtCount         = game.liveEventManager.GetBoughtCount(offerId_Gems),
                        maxPurchaseCount    = 3,
                        cdUntil             = purchasableForDuration,
                        cdSec               = 86400,
                        
                        offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.GameAsset, "liveevent/staticstore/earth/textures.hd", "EarthStore", "Earth_Offer2"),
                        bgColor = new Color(1f, 0.845f, 0.825f),
                        textColor = new Color(103.0f/255, 6.0f/255, 13.0f/255),
                    },
                    new SkySpecialOffer()   // IAP
                    {
                        id                  = offerId_IAP,
                        name                = string.Empty,
                        desc                = string.Empty,
                        cost                = Chest.ChestIAPProduct(iapProduct.idIos, iapProduct.idAndroid, iapProduct.idIosChina),
                        buy                 = new[] { 
                            Chest.ChestEventTokenEarth(7000),
                            Chest.ChestEventConsumableHarvestSuperFork(3)
                        },
                        boughtCount         = game.liveEventManager.GetBoughtCount(offerId_IAP),
                        maxPurchaseCount    = 2,
                        cdUntil             = purchasableForDuration,
                        cdSec               = 86400,
                        
                        offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.GameAsset, "liveevent/staticstore/earth/textures.hd", "EarthStore", "Earth_Offer3"),
                        bgColor = new Color(1f, 0.845f, 0.825f),
                        textColor = new Color(103.0f/255, 6.0f/255, 13.0f/255),
                    },
                }));
            // The returned set carries the clamped day bounds, not the whole event window.
            return dailySpecialOfferSet;
        }

        /// <summary>
        /// Returns the first Earth-token amount in the decor's cost list, rounded to an int. It
        /// returns 0 when the list is null or holds no Earth-token cost, and GenerateEventStore
        /// treats that 0 as an error.
        /// </summary>
        private int GetDecorEventCoinCost(string decorId)
        {
            DecorData d = DecorData.GetDecorById(decorId);
            if (d.costs == null)
            {
                return 0;
            }

            foreach (var costChest in d.costs)
            {
                if (costChest.specType == SpecType.LIVE_EVENT_TOKEN_EARTH)
                {
                    return costChest.dropCount.RoundToInt();
                }
            }

            return 0;
        }
        
        /// <summary>
        /// Adds nothing to the base behaviour; it only forwards the update.
        /// </summary>
        public override void OnUpdateFourFPS(GameLogicContext context)
        {
            base.OnUpdateFourFPS(context);
        }

        /// <summary>
        /// Sums the Earth-token cost of store offers the player can still buy, using the
        /// multiplier-scaled costs stored in the season data. For example, offers at 12000, 25000
        /// (already bought, max 1) and 55000 give 67000. It returns 0 when there is no season data
        /// or the season belongs to another event.
        /// </summary>
        private int GetTotalTokenCostRemaining(CoreGame game)
        {
            if (game.liveEventManager.liveEventSeasonData == null)
            {
                return 0;
            }

            if (game.liveEventManager.liveEventSeasonData.eventType != GetEventType())
            {
                return 0;
            }
            
            int sum = 0;
            foreach (var row in game.liveEventManager.liveEventSeasonData.eventStore.offerRows)
            {
                foreach (var offer in row.offers)
                {
                    // A negative maxPurchaseCount means no limit, so those offers are always
                    // counted.
                    if (offer.maxPurchaseCount >= 0 && offer.boughtCount >= offer.maxPurchaseCount)
                    {
                        // ignore when there's a limit on purchases and has been maxed out.
                        continue;
                    }

                    if (offer.cost.specType == GetEventTokenType())
                    {
                        sum += offer.cost.dropCount.RoundToInt();
                    }
                }
            }

            return sum;
        }
        
        /// <summary>
        /// Returns null below the star threshold. Otherwise it offers the Earth special unit only
        /// while the token balance is below the remaining store cost. Once everything is bought,
        /// the cost is 0 and no balance is below it, so the unit stops appearing.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game)
        {
            // New accounts
            var is200Stars = game.CountPerkValue(SpecType.STARS).RoundToInt() >= GetEventUnlocksAtStars(game);
            if (!is200Stars)
            {
                return null;
            }
            
            var tokenCost = GetTotalTokenCostRemaining(game);
            // Returning accounts: Earth special unit only shows up when the user doesn't have enough coins to buy all the store items
            if (game.liveEventManager.tokenCount < (SkyNum)tokenCost)
            {
                return new[] { "EarthSpecialUnitData" };
            }

            return null;
        }

        /// <summary>
        /// Units other than the Earth special unit keep a neutral weight of 1. The Earth unit gets
        /// 0 when the current event definition is missing, belongs to another event, or is
        /// inactive.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId)
        {
            if (unitId != "EarthSpecialUnitData")
            {
                return 1;
            }
            var eventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (eventData == null || eventData.eventType != GetEventType() || !eventData.IsActive())
            {
                return 0;
            }

            var bakeryBuffEarth = BuffLibrary.GetBuffById("BuffEarth") as BuffEarth;
            var charges = bakeryBuffEarth.RefreshAndGetVisitCharges(game);
            // The points map 0, 1, 2 and 3 visit charges to weights of 0, 2, 4 and 20, so zero
            // charges keep the unit from being chosen and a full three charges sharply favour it.
            return MathUtil.GetInterpolationValue(new Vector2[]
            {
                new Vector2(0, 0),
                new Vector2(1, 2),
                new Vector2(2, 4),
                new Vector2(3, 20)
            }, charges);
        }
        
        protected override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.GameAsset, "liveevent/staticstore/earth/prefabs", "LiveEventButtonView_Earth");
        }
        
        /// <summary>
        /// Opens the store overlay in its normal mode and returns without waiting for it to close.
        /// </summary>
        public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            OpenOverlay(context, seasonData, false);
        }
        
        /// <summary>
        /// Keeps the coroutine running one frame at a time until the last-chance overlay closes. If
        /// no overlay was returned, the loop ends at once.
        /// </summary>
        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            var overlay = OpenOverlay(context, seasonData, true);
            while (overlay?.isOpen ?? false)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Registers the one-time close callback before opening, so closing always releases the AI
        /// pause lock keyed by this class's name and calls the close hook. The open hook runs after
        /// Open.
        /// </summary>
        private LiveEventStaticStoreOverlay OpenOverlay(GameLogicContext context, LiveEventSeasonData seasonData, bool isLastChance)
        {
            var overlayPrefab = new SkyAssetPrefab(AssetLoadType.GameAsset, "liveevent/staticstore/earth/prefabs", "LiveEventOverlay_Earth");
            LiveEventStaticStoreOverlay overlay = UIOverlayController.instance.CreateOverlay<LiveEventStaticStoreOverlay>(overlayPrefab);
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);
            overlay.AppendOnCloseOneTimeCallback(() =>
            {
                context.ai.DecPauseLock(nameof(SkyLiveEventEarthController));
                OnEventOverlayClose(context.game);
            });
            overlay.Open();
            OnEventOverlayOpen(context.game);
            return overlay;
        }

        /// <summary>
        /// The same static asset instance is added at season start and removed at season end, so
        /// the two calls refer to one object.
        /// </summary>
        private static AssetData textSpriteAsset = new AssetData("liveevent/staticstore/earth/prefabs", "SpriteAsset_LiveEventEarth");

        /// <summary>
        /// Runs the base start logic first, then registers the Earth text sprites and puts the
        /// Earth background on the bakery room named in the core settings.
        /// </summary>
        public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            base.ViewOnSeasonStart(game, gameView, seasonData);

            ViewUtil.AddTextSpriteAsset(textSpriteAsset);
            RoomViewController.SetOverrideBackground(
                gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().bakeryRoomId),
                GetOverrideBakeryBackground()
            );
        }

        /// <summary>
        /// Undoes what ViewOnSeasonStart set: it removes the text sprite asset and the bakery
        /// background override, using the same room lookup and prefab description.
        /// </summary>
        public override void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            base.ViewOnSeasonEnd(game, gameView, seasonData);
            
            ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);
            RoomViewController.RemoveOverrideBackground(
                gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().bakeryRoomId),
                GetOverrideBakeryBackground());
        }

        /// <summary>
        /// A new descriptor is built on each call from the same path and name, so the start and end
        /// hooks describe the same background prefab.
        /// </summary>
        private SkyAssetPrefab GetOverrideBakeryBackground()
        {
            return new SkyAssetPrefab(
                AssetLoadType.GameAsset,
                "liveevent/staticstore/earth/prefabs",
                "RoomBackground_Bakery_Earth");
        }

        public override string GetEventSpecialUnitId()
        {
            return "EarthSpecialUnitData";
        }

        /// <summary>
        /// Returns 0, with no waiting time before the special unit's next showing.
        /// </summary>
        public override long GetEventSpecialUnitNextShowAt(CoreGame game)
        {
            return 0;
        }
        
        /// <summary>
        /// Each popup gets a window defined as a fraction of the season: Pet01 covers 0–33%, Pet02
        /// covers 33–66% and Catchup covers 66–95%. An unknown id keeps both fractions at zero, so
        /// start and end both equal the season start.
        /// </summary>
        public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt)
        {
            startAt = 0;
            endAt = 0;
            
            var seasonData = game.liveEventManager.liveEventSeasonData;

            SkyNum fromPercent = SkyNum.Zero;
            SkyNum toPercent = SkyNum.Zero;

            if (popupOfferId == "EventPopupEarthPet01")
            {
                fromPercent = SkyNum.Zero;
                toPercent = SkyNumUtil.Percent(33);
            }
            else if (popupOfferId == "EventPopupEarthPet02")
            {
                fromPercent = SkyNumUtil.Percent(33);
                toPercent = SkyNumUtil.Percent(66);
            }
            else if (popupOfferId == "EventPopupEarthCatchup")
            {
                fromPercent = SkyNumUtil.Percent(66);
                toPercent = SkyNumUtil.Percent(95);
            }

            // Missing season data makes both the start and the duration zero, so both outputs are
            // 0. For a season of 360000 seconds starting at S, Pet02 runs from S+118800 to
            // S+237600.
            long seasonDataStartAt = seasonData?.startAt ?? 0;
            long seasonDurationInSeconds = (seasonData?.endAt ?? 0) - seasonDataStartAt;
            startAt = seasonDataStartAt + ((SkyNum)seasonDurationInSeconds * fromPercent).RoundToLong();
            endAt = seasonDataStartAt + ((SkyNum)seasonDurationInSeconds * toPercent).RoundToLong();
        }
    }
}
