/*
 * Runs the Spooky live event: it reports the event's star unlock threshold, token type and event
 * type, builds the season data, and drives the event's views and special visitor. Generate builds
 * two things from the same start and end times: a static store of decor and skin offers priced in
 * event tokens scaled by perks, and a daily row of three token offers whose window is clamped to
 * the event. The store's still-unbought token total is later compared with the player's tokens to
 * decide whether the special unit may appear, and the unit's choice weight follows the BuffSpooky
 * visit charges. The season start hook adds room backgrounds and a text sprite asset, and the end
 * hook removes the same ones and deletes reward items left by the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LootData;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {
    public class SkyLiveEventSpookyController : SkyLiveEventController {
        /// <summary>
        /// Text sprite asset registered at season start and unregistered at season end, so both
        /// hooks share this one static descriptor.
        /// </summary>
        private static AssetData textSpriteAsset = new AssetData(
            "liveevent/staticstore/spooky/prefabs",
            "SpriteAsset_LiveEventSpooky"
        );
        
        public override int GetEventUnlocksAtStars(CoreGame game) {
            // The event unlocks at 200 stars, and GetEligibileSpecialUnits checks the rounded star
            // count against this value.
            return 200;
        }

        public override SpecType GetEventTokenType() {
            return SpecType.TokenEventSpooky;
        }

        public override LiveEventType GetEventType() {
            return LiveEventType.Spooky;
        }
        
        /// <summary>
        /// Builds the season record from the definition; startAt and endAt are Unix seconds, and
        /// both the store and the daily offers are stamped with the same converted times.
        /// </summary>
        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData) {
            var eventSeasonData = new LiveEventSeasonData(defData) {
                eventTokenType = GetEventTokenType()
            };

            var startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            var endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);

            eventSeasonData.eventStore = GenerateEventStore(game, startAt, endAt);
            eventSeasonData.eventOfferSet = GenerateEventOffer(game, startAt, endAt);
            
            return eventSeasonData;
        }

        /// <summary>
        /// Builds one purchasable offer per entry below, in array order. Entries with DecorData
        /// become decor offers priced from the decor's own event token cost. Entries with no
        /// DecorData are treated as skins with fixed prices.
        /// </summary>
        private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
            var specialStoreItemList = new string[] {

                // Bakery decor
                    "BakeryKiosk1SpookyDecorData",
                    "BakeryPierPostSpookyDecorData",
                    "BakeryDisplaySpookyDecorData",
                    "BakeryStorageRightSpookyDecorData",
                    "BakeryLighthouseSpookyDecorData",
                    "BakeryKiosk2SpookyDecorData",
                    "BakeryStorageLeftSpookyDecorData",
                    "BakeryBoatSpookyDecorData",
                    "BakeryWindmillSpookyDecorData",
                    "BakeryOvenSpookyDecorData",

                // Camp decor
                    "CampTent1SpookyDecorData",
                    "CampBenchSpookyDecorData",
                    "CampLanternSpookyDecorData",
                    "CampTent2SpookyDecorData",
                    "CampVendingMachineSpookyDecorData",
                    "SeerSpookySkinData",
                    "CampOuthouseSpookyDecorData",
                    "CampTent3SpookyDecorData",
                    "CampStatueSpookyDecorData",
                    "TreasureHunterSpookySkinData",
                    "CampBathSpookyDecorData",
                    "IcebreakerSpookySkinData",
                    "CampLodgeSpookyDecorData",

                // Cafe decor
                    "CafeTable3SpookyDecorData",
                    "CafeMatSpookyDecorData",
                    "CafeTable4SpookyDecorData",
                    "CafeHangingLightsSpookyDecorData",
                    "CafeDessertSpookyDecorData",
                    "CafeTable1SpookyDecorData",
                    "CafeMenuSpookyDecorData",
                    "WaiterSpookySkinData",
                    "CafeTable2SpookyDecorData",
                    "CafeCampfireSpookyDecorData",
                    "CafeTable5SpookyDecorData",
                    "MusicianSpookySkinData",
                    "CafeTable6SpookyDecorData",
                    "CafeBeverageSpookyDecorData",
                    "CafeTruckSpookyDecorData",
                    "PromoterSpookySkinData"
            };
            // Each offer id is this event id, an underscore and the item id, so ids stay unique
            // per item within one event.
            var offerIdPrefix = GetEventId(startAt);
            
            // Apply perk
            var tokenCountWithPerk = SkyNum.One + game.CountPerkValue(SpecType.EventTokenCountMultiplier, SpecType.TokenEventSpooky.ToString());
            // The multiplier is 1 plus the summed perk value. For example, a perk value of 0.2
            // gives 1.2, and the lower-cost config then gives 1.2 × 0.75 = 0.9, so a 30000-token
            // skin would cost 27000.
            if (ConfigUtil.IsLowerEventCost()) {
                tokenCountWithPerk *= 0.75;
            }

            var offerList = new List<SkySpecialOffer>();
            foreach (var storeItemId in specialStoreItemList) {
                // Shared attributes
                var offerId = offerIdPrefix + "_" + storeItemId;
                var decorData = DecorData.GetDecorById(storeItemId);

                Chest cost = null;
                string desc = null;
                var boughtCount = 0;
                Chest buy = null;

                // A missing DecorData sends the item down the skin path. An id that is neither
                // decor nor one of the six listed skins throws below rather than producing an
                // offer without a price.
                if (decorData == null) {
                    desc = SkinData.GetSkinDataById(storeItemId).name;

                    if (storeItemId == "SeerSpookySkinData") {
                        cost = Chest.ChestEventTokenSpooky(30000);
                    } else if (storeItemId == "TreasureHunterSpookySkinData") {
                        cost = Chest.ChestEventTokenSpooky(60000);
                    } else if (storeItemId == "IcebreakerSpookySkinData") {
                        cost = Chest.ChestEventTokenSpooky(90000);
                    } else if (storeItemId == "WaiterSpookySkinData") {
                        cost = Chest.ChestEventTokenSpooky(25000);
                    } else if (storeItemId == "MusicianSpookySkinData") {
                        cost = Chest.ChestEventTokenSpooky(45000);
                    } else if (storeItemId == "PromoterSpookySkinData") {
                        cost = Chest.ChestEventTokenSpooky(100000);
                    } else {
                        throw new UnityException(
                            $"[SkyLiveEventSpookyController].GenerateEventStore does not support skin: {storeItemId}"
                        );
                    }

                    // Skins are one-off purchases, so boughtCount is 1 if the player already owns
                    // the skin and 0 otherwise, which matches maxPurchaseCount 1.
                    boughtCount = game.skinsManager.GetSkin(storeItemId) == null ? 0 : 1;
                    buy = Chest.ChestSkin(storeItemId);
                } else {
                    // Gets the decor's own event token price, rounded to an int. A result of 0
                    // means no cost list or no event token entry, which is treated as a data
                    // error.
                    var tokenCost = GetDecorEventCoinCost(storeItemId);

                    if (tokenCost <= 0) {
                        throw new UnityException(
                            $"[SkyLiveEventSpookyController].GenerateEventStore Expected EventCoinCost to be > 0: {storeItemId}"
                        );
                    }
                    
                    cost = Chest.ChestEventTokenSpooky(tokenCost);
                    // The offer's description comes from the name of the slot this decor fills,
                    // not from the decor itself.
                    desc = DecorSlotData.GetDecorSlotByTemplateId(
                        DecorSlotData.GetDecorSlotIdByDecorId(storeItemId)
                    ).name;
                    boughtCount = game.IsDecorUnlocked(storeItemId) ? 1 : 0;
                    buy = Chest.ChestDecor(storeItemId);
                }
                
                // Only token-priced costs are scaled by the perk multiplier, and this is applied
                // after the base price is chosen so that skins and decor are scaled the same way.
                if (cost.specType == SpecType.TokenEventSpooky) {
                    cost.dropCount *= tokenCountWithPerk;
                }

                // Each item is sold at most once, and all items share one cell prefab. The empty
                // name leaves the desc as the only text set here.
                offerList.Add(new SkySpecialOffer {
                    id = offerId,
                    name = string.Empty,
                    desc = desc,
                    cost = cost,
                    buy = new[] {
                        buy
                    },
                    boughtCount = boughtCount,
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(
                        AssetLoadType.AddressableAssets,
                        "liveevent/staticstore/shared/prefabs",
                        "LiveEventStaticStoreItemCellView"
                    )
                });
            }

            // The whole store is a single row under the id "<eventId>_Store", and it is available
            // for the full event span.
            return new SkySpecialOfferSet(
                $"{offerIdPrefix}_Store",
                string.Empty,
                startAt,
                endAt,
                new SkySpecialOfferRow(offerList, null)
            );
        }

        /// <summary>
        /// Builds the daily special row of three token offers: a free one, a gem one and an IAP
        /// one. Their window runs from startOfDayInLA for 24 hours, clamped into the event's start
        /// and end.
        /// </summary>
        SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
            var offerIdPrefix = GetEventId(startAt);
            // The star count is the GameRating perk total. It is rounded to a long only to compare
            // it with STORE_ADS_STARS_THRESHOLD.
            var totalStars = game.CountPerkValue(SpecType.GameRating, null);
            var freeOffersStarThresholdSkyNum = totalStars;
            
            var freeOffersStarThresholdInt = freeOffersStarThresholdSkyNum.RoundToLong();
            
            var startOfDay = ServerTimeSubManager.startOfDayInLA;
            var endOfDay = startOfDay.AddHours(24);

            // Clamp to event start and end times
            if (startOfDay < startAt) {
                startOfDay = startAt;
            }
            
            if (endOfDay > endAt) {
                endOfDay = endAt;
            }

            // The acorn price of the free offer is 8 times the manager's max acorn value at start,
            // rounded when the cost is built.
            var eventUpperBound = (SkyNum)8d * game.liveEventManager.GetMaxAcornAtStart(game);
            var iapSales45 = SkyStoreData.GetData().iapLiveEvent5;
            var freeOffersId = offerIdPrefix + "_EVENT_SPECIALS_FREE"; 
            var gemsOffersId = offerIdPrefix + "_EVENT_SPECIALS_GEMS"; 
            var iapOffersId = offerIdPrefix + "_EVENT_SPECIALS_IAP5"; 
            var rowId = offerIdPrefix + "_EVENT_SPECIALS";

            // If the star count is at or above the threshold, this offer costs acorns; below it,
            // the offer costs an ad view. Either way it grants 600 tokens, up to 6 times per
            // cooldown window.
            var offer45 = new SkySpecialOffer {
                id = freeOffersId,
                name = "",
                desc = "",
                cost = freeOffersStarThresholdInt >= STORE_ADS_STARS_THRESHOLD
                    ? Chest.ChestAcorn(eventUpperBound.RoundToLong())
                    : Chest.ChestWatchAd(SkyAdsCategory.FREE_OFFERS_B),
                buy = new[] {
                    Chest.ChestEventTokenSpooky(600)
                },
                boughtCount = game.liveEventManager.GetBoughtCount(freeOffersId),
                maxPurchaseCount = 6,
                cdUntil = endOfDay.ToUnixTimeSeconds(),
                cdSec = 24*3600,
                offerIconSprite = new SkyAssetSprite(
                    SkyAssetSprite.AssetLoadType.AddressableAssets,
                    "liveevent/staticstore/spooky/textures.hd",
                    "SpookyStoreAssets",
                    "Spooky_Offer1"
                ),
                bgColor = new Color(0.198f, 0.341f, 0.425f),
                textColor = new Color(0.939f, 0.973f, 1f)
            };

            // Trades 250 gems for 3300 tokens, up to 3 times. boughtCount is read back from the
            // live event manager by offer id, so earlier purchases carry over when the row is
            // rebuilt.
            var offer46 = new SkySpecialOffer {
                id = gemsOffersId,
                name = "",
                desc = "",
                cost = Chest.ChestGems(250),
                buy = new[] {
                    Chest.ChestEventTokenSpooky(3300)
                },
                boughtCount = game.liveEventManager.GetBoughtCount(gemsOffersId),
                maxPurchaseCount = 3,
                cdUntil = endOfDay.ToUnixTimeSeconds(),
                cdSec = 24*3600,
                offerIconSprite = new SkyAssetSprite(
                    SkyAssetSprite.AssetLoadType.AddressableAssets,
                    "liveevent/staticstore/spooky/textures.hd",
                    "SpookyStoreAssets",
                    "Spooky_Offer2"
                ),
                bgColor = new Color(0.198f, 0.341f, 0.425f),
                textColor = new Color(0.939f, 0.973f, 1f)
            };
            
            // The price is the store's iapLiveEvent5 product for each platform. The offer grants
            // 7000 tokens plus 5 ad skip tickets, up to 2 times.
            var offer47 = new SkySpecialOffer {
                id = iapOffersId,
                name = "",
                desc = "",
                cost = Chest.ChestIAPProduct(
                    iapSales45.idIos, 
                    iapSales45.idAndroid, 
                    iapSales45.idIosChina
                ),
                buy = new[] {
                    Chest.ChestEventTokenSpooky(7000),
                    Chest.ChestAdSkipTix(5)
                },
                boughtCount = game.liveEventManager.GetBoughtCount(iapOffersId),
                maxPurchaseCount = 2,
                cdUntil = endOfDay.ToUnixTimeSeconds(),
                cdSec = 24*3600,
                offerIconSprite = new SkyAssetSprite(
                    SkyAssetSprite.AssetLoadType.AddressableAssets,
                    "liveevent/staticstore/spooky/textures.hd",
                    "SpookyStoreAssets",
                    "Spooky_Offer3"
                ),
                bgColor = new Color(0.198f, 0.341f, 0.425f),
                textColor = new Color(0.939f, 0.973f, 1f)
            };

            
            // The row holds the offers in this order: free, gems, IAP.
            var specialOfferList = new SkySpecialOfferRow(offer45, offer46, offer47);

            // The row carries the clamped day window rather than the full event span.
            return new SkySpecialOfferSet(
                rowId,
                "Papers Please",
                startOfDay,
                endOfDay,
                specialOfferList,
                null
            );
        }
        
        /// <summary>
        /// Returns the rounded dropCount of the first cost entry with the Spooky token type, or 0
        /// if there are no costs or no such entry. It assumes the decor exists, which
        /// GenerateEventStore ensures before calling it.
        /// </summary>
        private int GetDecorEventCoinCost(string decorId) {
            var decor = DecorData.GetDecorById(decorId);

            if (decor.costs == null) {
                return 0;
            }

            foreach (var c in decor.costs) {
                if (c.specType == SpecType.TokenEventSpooky) {
                    return c.dropCount.RoundToInt();
                }
            }

            return 0;
        }

        public override void OnUpdateFourFPS(GameLogicContext context) {
            base.OnUpdateFourFPS(context);
        }
        
        /// <summary>
        /// Sums the rounded token prices of every store offer the player can still buy. It returns
        /// 0 when no season is loaded or the loaded season belongs to another event type.
        /// </summary>
        private int GetTotalTokenCostRemaining(CoreGame game) {
            if (game.liveEventManager.liveEventSeasonData == null) {
                return 0;
            }
            
            if (game.liveEventManager.liveEventSeasonData.eventType != GetEventType()) {
                return 0;
            }
            
            var total = 0;

            foreach (var offerRow in game.liveEventManager.liveEventSeasonData.eventStore.offerRows) {
                foreach (var offer in offerRow.offers) {
                    // Fully bought offers are skipped. A negative maxPurchaseCount never counts as
                    // fully bought, so such an offer is always included.
                    if (offer.maxPurchaseCount >= 0 && offer.boughtCount >= offer.maxPurchaseCount) {
                        continue;
                    }
                    
                    // Only token-priced offers count. The prices read here already include the
                    // perk scaling applied when the store was generated.
                    if (offer.cost.specType == GetEventTokenType()) {
                        total += offer.cost.dropCount.RoundToInt();
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// The special unit is eligible only at 200 or more stars, and only while the player holds
        /// fewer tokens than the store still needs. For example, with 50000 tokens held and 60000
        /// unclaimed, the unit is returned; with 60000 held, null is returned.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game) {
            var stars = game.CountPerkValue(SpecType.GameRating, null);
            
            if (stars.RoundToInt() < GetEventUnlocksAtStars(game)) {
                return null;
            }
            
            var tokenCostUnclaimed = GetTotalTokenCostRemaining(game);
            var playerTokenCount = game.liveEventManager.tokenCount;
            
            if (playerTokenCount < tokenCostUnclaimed) {
                return new string[] { "SpookySpecialUnitData" };
            }
            return null;
        }

        /// <summary>
        /// Returns a neutral 1 for any other unit. For the Spooky unit, it returns 0 unless the
        /// current event definition exists, is Spooky and is active.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId) {
            if (unitId != "SpookySpecialUnitData") {
                return 1;
            }

            var eventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);

            if (eventData == null || eventData.eventType != GetEventType() || !eventData.IsActive()) {
                return 0;
            }
            
            // Visit charges come from the shared BuffSpooky instance and are refreshed first. The
            // cast assumes that buff id maps to a BuffSpooky.
            var charges = (BuffLibrary.GetBuffById("BuffSpooky") as BuffSpooky).RefreshAndGetVisitCharges(game);
            
            // Maps charges 0, 1, 2 and 3 to weights 0, 2, 4 and 20. With no charges the unit gets
            // weight 0, and the third charge raises the weight sharply.
            return MathUtil.GetInterpolationValue(new[] {
                new Vector2(0f, 0f),
                new Vector2(1f, 2f),
                new Vector2(2f, 4f),
                new Vector2(3f, 20f)
            }, charges);
        }
        
        protected override SkyAssetPrefab GetNotificationViewPrefab() {
            return new SkyAssetPrefab(
                AssetLoadType.AddressableAssets,
                "liveevent/staticstore/spooky/prefabs",
                "LiveEventButtonView_Spooky"
            );
        }

        public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
            OpenOverlay(context, seasonData, false);
        }

        /// <summary>
        /// Coroutine that opens the overlay in last-chance mode and yields once per frame until it
        /// closes. A null overlay ends the loop at once through the null-conditional fallback to
        /// false.
        /// </summary>
        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
            var sceneUI = OpenOverlay(context, seasonData, true);

            while (sceneUI?.isOpen ?? false) {
                yield return null;
            } 
        }

        /// <summary>
        /// Creates the Spooky store overlay from its prefab, initializes it with the season data
        /// and mode, and returns it so callers can wait on isOpen.
        /// </summary>
        private LiveEventStaticStoreOverlay OpenOverlay(
            GameLogicContext context, 
            LiveEventSeasonData seasonData,
            bool isLastChance
        ) {
            var overlayPrefab = new SkyAssetPrefab(
                AssetLoadType.AddressableAssets,
                "liveevent/staticstore/spooky/prefabs",
                "LiveEventOverlay_Spooky"
            );

            var overlay = UIOverlayController.instance.CreateOverlay<LiveEventStaticStoreOverlay>(
                overlayPrefab
            );
            
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);
            
            // The one-time close callback releases the AI pause lock keyed by this class name and
            // then reports the close. It is attached before Open so that no close is missed.
            overlay.AppendOnCloseOneTimeCallback(() => {
                context.ai.DecPauseLock(nameof(SkyLiveEventSpookyController));
                OnEventOverlayClose(context.game);
            });

            overlay.Open();
            // The open notification fires only after Open has been called on the overlay.
            OnEventOverlayOpen(context.game);
            
            return overlay;
        }

        /// <summary>
        /// After the base start hook, each of the three rooms gets a Spooky background override and
        /// the event's text sprite asset is registered. ViewOnSeasonEnd undoes each of these steps.
        /// </summary>
        public override void ViewOnSeasonStart(
            CoreGame game, 
            CoreGameView gameView, 
            LiveEventSeasonData seasonData
        ) {
            base.ViewOnSeasonStart(game, gameView, seasonData);
            
            gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().cafeRoomId)
                .SetOverrideBackground(GetOverrideCafeBackground());
            
            gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().bakeryRoomId)
                .SetOverrideBackground(GetOverrideBakeryBackground());
            
            gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().campRoomId)
                .SetOverrideBackground(GetOverrideCampBackground());
            
            ViewUtil.AddTextSpriteAsset(textSpriteAsset);
        }
        
        /// <summary>
        /// Mirrors the start hook by removing the same three backgrounds and the same sprite asset,
        /// then deletes leftover ghost reward items.
        /// </summary>
        public override void ViewOnSeasonEnd(
            CoreGame game, 
            CoreGameView gameView, 
            LiveEventSeasonData seasonData
        ) {
            base.ViewOnSeasonEnd(game, gameView, seasonData);
            
            gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().cafeRoomId)
                .RemoveOverrideBackground(GetOverrideCafeBackground());
            
            gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().bakeryRoomId)
                .RemoveOverrideBackground(GetOverrideBakeryBackground());
            
            gameView.GetRoomViewByRoomId(CoreGameSettings.GetSettings().campRoomId)
                .RemoveOverrideBackground(GetOverrideCampBackground());
            
            ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);

            CleanUpTokens(game, gameView);
        }

        /// <summary>
        /// The background getters rebuild the descriptor from the same bundle path and name on each
        /// call, so the start and end hooks pass matching values.
        /// </summary>
        private SkyAssetPrefab GetOverrideCafeBackground() {
            return new SkyAssetPrefab(
                AssetLoadType.AddressableAssets,
                "liveevent/staticstore/spooky/prefabs",
                "RoomBackground_Cafe_Spooky"
            );
        }
        
        private SkyAssetPrefab GetOverrideBakeryBackground() {
            return new SkyAssetPrefab(
                AssetLoadType.AddressableAssets,
                "liveevent/staticstore/spooky/prefabs",
                "RoomBackground_Bakery_Spooky"
            );
        }
        
        private SkyAssetPrefab GetOverrideCampBackground() {
            return new SkyAssetPrefab(
                AssetLoadType.AddressableAssets,
                "liveevent/staticstore/spooky/prefabs",
                "RoomBackground_Camp_Spooky"
            );
        }

        /// <summary>
        /// Removes every item in the "BuffPetSpookyGhost-reward" group. The ids are copied first so
        /// that removal does not change the collection while it is being enumerated, and each item
        /// is then fetched again by id before RemoveItem.
        /// </summary>
        private void CleanUpTokens(CoreGame game, CoreGameView gameView) {
            var items = game.itemsManager.GetItemsByGroupId("BuffPetSpookyGhost-reward");
            
            if (items != null) {
                List<long> ids = new List<long>();
                
                foreach (var i in items) {
                    ids.Add(i.instanceId);
                }
                
                foreach (var id in ids) {
                    var i = game.itemsManager.GetItemById(id);
                    game.RemoveItem(i);
                }
            }
        }
        
        public override string GetEventSpecialUnitId() {
            return "SpookySpecialUnitData";
        }
        
        public override long GetEventSpecialUnitNextShowAt(CoreGame game) {
            return 0;
        }

        /// <summary>
        /// Splits the season into popup windows by fraction: Pet01 gets 0–33%, Pet02 gets 33–66%
        /// and Catchup gets 66–95%. For a season starting at S and lasting 100000 seconds, Pet02
        /// runs from S+33000 to S+66000.
        /// </summary>
        public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt) {
            startAt = 0;
            endAt = 0;
            var season = game.liveEventManager.liveEventSeasonData;
            var percentStart = SkyNum.Zero;
            var percentEnd = SkyNum.Zero;
            
            if (popupOfferId == "EventPopupSpookyPet01") {
                percentStart = SkyNum.Zero;
                percentEnd = SkyNumUtil.Percent(33);
            } else  if (popupOfferId == "EventPopupSpookyPet02") {
                percentStart = SkyNumUtil.Percent(33);
                percentEnd = SkyNumUtil.Percent(66);
            } else  if (popupOfferId == "EventPopupSpookyCatchup") {
                percentStart = SkyNumUtil.Percent(66);
                percentEnd = SkyNumUtil.Percent(95);
            }
            
            // With no season, both the start and the length are 0, so both outputs are 0. An
            // unrecognized popup id keeps both fractions at 0, so start and end both equal the
            // season start.
            var eventStart = season == null ? 0 : season.startAt;
            var totalSecondsForEvent = (season == null ? 0 : season.endAt) - eventStart;
            
            startAt = eventStart + (totalSecondsForEvent * percentStart).RoundToLong();
            endAt = eventStart + (totalSecondsForEvent * percentEnd).RoundToLong();
        }
    }
}
