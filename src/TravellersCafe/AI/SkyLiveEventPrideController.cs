/*
 * Builds and runs the Pride live event. Generate turns the definition's Unix-second bounds into a
 * season holding two things: a store where each item can be bought once for event tokens, and a
 * daily specials set. The store's unbought token total, compared with the player's token balance,
 * decides whether the event special unit may appear. A shared buff's visit charges weight how
 * often that unit is chosen and when it next shows. Overlays open from the notification or the
 * last-chance flow, and popup offer windows are cut from fixed fractions of the season's duration.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI {
    public class SkyLiveEventPrideController : SkyLiveEventController {
        private static List<string> eventDecors = null;

        /// <summary>
        /// Static, so every controller instance shares it; it is added to the text sprite assets at
        /// season start and removed at season end.
        /// </summary>
        private static AssetData textSpriteAsset = new AssetData(
            "liveevent/staticstore/pride/prefabs",
            "SpriteAsset_LiveEventPride");

        /// <summary>
        /// Fixed regardless of game state; GetEligibileSpecialUnits compares the rounded star count
        /// against this value.
        /// </summary>
        public override int GetEventUnlocksAtStars(CoreGame game) {
            return 200;
        }

        public override LiveEventType GetEventType() {
            return LiveEventType.Pride;
        }

        /// <summary>
        /// The store spans the whole event window, while the specials set is clamped to the current
        /// day inside it, so its window reflects the moment Generate runs.
        /// </summary>
        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData) {
            LiveEventSeasonData liveEventSeasonData = new LiveEventSeasonData(defData);
            liveEventSeasonData.eventTokenType = SpecType.BP3;

            DateTimeOffset startDto = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            DateTimeOffset endDto = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
            liveEventSeasonData.eventStore = GenerateEventStore(game, startDto, endDto);
            liveEventSeasonData.eventOfferSet = GenerateEventOffer(game, startDto, endDto);

            return liveEventSeasonData;
        }

        /// <summary>
        /// The order of storeDecors is the order of offers in the single store row. An id that
        /// DecorData does not resolve is treated as a skin.
        /// </summary>
        private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
            string[] storeDecors = {
                "CampLanternPrideDecorData", "CampTent1PrideDecorData", "CampBathPrideDecorData", "AttendantPrideSkinData", "CampStatuePrideDecorData", "CampTent2PrideDecorData", "CampOuthousePrideDecorData", "IcebreakerPrideSkinData", "CampTent3PrideDecorData", "CampVendingMachinePrideDecorData", "CampBenchPrideDecorData", "TreasureHunterPrideSkinData", "CampLodgePrideDecorData", "BakeryPierPostPrideDecorData", "BakeryKiosk1PrideDecorData", "BakeryStorageLeftPrideDecorData", "BakeryLighthousePrideDecorData", "SailorPrideSkinData", "BakeryKiosk2PrideDecorData", "BakeryStorageRightPrideDecorData", "BakeryWindmillPrideDecorData", "BakerPrideSkinData", "BakeryDisplayPrideDecorData", "BakeryBoatPrideDecorData", "SalesmanPrideSkinData", "BakeryOvenPrideDecorData", "SanctuaryPot1PrideDecorData", "SanctuaryPot2PrideDecorData", "SanctuaryMaker1PrideDecorData", "SanctuaryHatchery1PrideDecorData", "SanctuaryPot3PrideDecorData", "SanctuaryHedgePrideDecorData", "SanctuaryPot4PrideDecorData", "GardenerPrideSkinData", "SanctuaryFencePrideDecorData", "SanctuaryMaker2PrideDecorData", "ConfectionerPrideSkinData", "SanctuaryHatchery2PrideDecorData", "ChocolatierPrideSkinData", "SanctuaryBarnPrideDecorData", "CafeMenuPrideDecorData", "CafeTruckPrideDecorData", "CafeTable1PrideDecorData", "CafeTable2PrideDecorData", "CafeTable3PrideDecorData", "CafeCampfirePrideDecorData", "CafeTable4PrideDecorData", "CafeTable5PrideDecorData", "CafeTable6PrideDecorData", "CafeDessertPrideDecorData", "CafeBeveragePrideDecorData", "CafeMatPrideDecorData", "CafeHangingLightsPrideDecorData"
            };
            // Every offer id is this season prefix plus "_" plus the template id, so ids differ
            // between seasons that start at different times.
            string idPrefix = GetEventId(startAt);

            // Multiplier applied to token prices below: with a PBOO perk value of 0.25 for BP3,
            // bonusDec is 1.25 and a 1000-token decor costs 1250.
            SkyNum bonusDec = SkyNum.One + game.CountPerkValue(SpecType.PBOO, SpecType.BP3.ToString());

            List<SkySpecialOffer> offers = new List<SkySpecialOffer>();
            foreach (string templateId in storeDecors) {
                string offerId = idPrefix + "_" + templateId;
                DecorData decorData = DecorData.GetDecorById(templateId);

                Chest costChest = null;
                string offerName = null;

                int alreadyBought = 0;

                Chest buyChest = null;
                // Skin prices are hard-coded per id here, not read from data, so adding a skin to
                // storeDecors needs a matching branch or the final else throws.
                if (decorData == null) {
                    SkinData skinData = SkinData.GetSkinDataById(templateId);
                    offerName = (string) skinData.name;
                    if (templateId == "GardenerPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(30000);
                    } else if (templateId == "ConfectionerPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(60000);
                    } else if (templateId == "ChocolatierPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(100000);
                    } else if (templateId == "SailorPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(20000);
                    } else if (templateId == "SalesmanPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(95000);
                    } else if (templateId == "BakerPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(50000);
                    } else if (templateId == "IcebreakerPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(40000);
                    } else if (templateId == "AttendantPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(10000);
                    } else if (templateId == "TreasureHunterPrideSkinData") {
                        costChest = Chest.ChestEventTokenPride(90000);
                    } else {
                        throw new UnityException(
                            "[SkyLiveEventPrideController].GenerateEventStore does not support skin: " + templateId);
                    }
                    // Marks an owned skin as bought once, which with maxPurchaseCount 1 leaves it
                    // with no purchases left.
                    alreadyBought = game.skinsManager.GetSkin(templateId) == null ? 0 : 1;
                    buyChest = Chest.ChestSkin(templateId);
                } else {
                    // The decor's own BP3 cost entry is the store price; zero means the decor has
                    // no such entry and is rejected.
                    int decorCost = GetDecorEventCoinCost(templateId);
                    if (decorCost <= 0) {
                        throw new UnityException(
                            "[SkyLiveEventPrideController].GenerateEventStore Expected EventCoinCost to be > 0: "
                            + templateId);
                    }

                    costChest = Chest.ChestEventTokenPride(decorCost);
                    // The offer's display name comes from the decor slot that this decor fills,
                    // found via the slot id, not from the decor itself.
                    DecorSlotData decorSlotData =
                        DecorSlotData.GetDecorSlotByTemplateId(
                            DecorSlotData.GetDecorSlotIdByDecorId(templateId));
                    offerName = (string) decorSlotData.name;
                    alreadyBought = game.IsDecorUnlocked(templateId) ? 1 : 0;
                    buyChest = Chest.ChestDecor(templateId);
                }

                // Only token-priced costs are scaled: a 10000-token skin with bonusDec 1.5 becomes
                // 15000.
                if (costChest.specType == SpecType.BP3) {
                    costChest.dropCount *= bonusDec;
                }

                // The visible name is left empty and the display name goes in desc; every item
                // uses the shared static-store cell prefab.
                SkySpecialOffer offer = new SkySpecialOffer() {
                    id = offerId,
                    name = string.Empty,
                    desc = offerName,
                    cost = costChest,
                    buy = new Chest[] {
                        buyChest
                    },
                    boughtCount = alreadyBought,
                    maxPurchaseCount = 1,
                    offerPrefab =
                        new SkyAssetPrefab(
                            AssetLoadType.Resources,
                            "liveevent/staticstore/shared/prefabs",
                            "LiveEventStaticStoreItemCellView"),
                };
                offers.Add(offer);
            }

            // The whole store is one row valid for the full event window, under the id prefix plus
            // "_Store".
            return new SkySpecialOfferSet(
                offerId: idPrefix + "_Store",
                name: "",
                startAt: startAt,
                endAt: endAt,
                new SkySpecialOfferRow(offers)); ;
        }

        /// <summary>
        /// Three daily specials that reset each day: a free or acorn-priced token pack, a gem pack
        /// and an IAP bundle.
        /// </summary>
        private SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
            string idPrefix = GetEventId(startAt);
            SkyNum numStars = game.CountPerkValue(SpecType.Star);
            long numStarsLong = numStars.RoundToLong();

            // The window is the current Los Angeles day clamped to the event: if the event starts
            // at 15:00 that day the window opens at 15:00, and if it ends at 20:00 the window
            // closes there.
            DateTimeOffset startOfDay = ServerTimeSubManager.startOfDayInLA;
            DateTimeOffset startOfNextDay = startOfDay.AddHours(24);

            if (startOfDay < startAt) {
                startOfDay = startAt;
            }

            if (startOfNextDay > endAt) {
                startOfNextDay = endAt;
            }

            // Acorn price is eight times the maximum acorns at the event start, used only for
            // players past the ads threshold.
            SkyNum maxAcorn = (SkyNum) 8d * game.liveEventManager.GetMaxAcornAtStart(game);

            IapProduct iapProduct = SkyStoreData.GetData().iapLiveEvent5;


            // These ids stay the same for the whole season, so GetBoughtCount keeps the daily
            // counts when the set is regenerated.
            string offerEventSpecialsFreeId = idPrefix + "_EVENT_SPECIALS_FREE";
            string offerEventSpecialsGemsId = idPrefix + "_EVENT_SPECIALS_GEMS";
            string offerEventSpecialsIAPId = idPrefix + "_EVENT_SPECIALS_IAP5";

            // The first offer costs an ad below STORE_ADS_STARS_THRESHOLD stars and acorns at or
            // above it. Limits are 3, 3 and 2 purchases, cdUntil is the end of the clamped day,
            // and cdSec turns the day's milliseconds into seconds (86400 for a 24-hour day).
            return new SkySpecialOfferSet(
                offerId: idPrefix + "_EVENT_SPECIALS",
                name: "Papers Please",
                startAt: startOfDay,
                endAt: startOfNextDay,
                new SkySpecialOfferRow(
                    new SkySpecialOffer() {
                        id = offerEventSpecialsFreeId,
                        name = "",
                        desc = "",
                        cost =
                            numStarsLong >= STORE_ADS_STARS_THRESHOLD
                                ? Chest.ChestAcorn(maxAcorn.RoundToLong())
                                : Chest.ChestWatchAd(Miraren.Ads.SkyAdsCategory.STORE_ADS),
                        buy = new Chest[] { Chest.ChestEventTokenPride(600) },
                        boughtCount = game.liveEventManager.GetBoughtCount(offerEventSpecialsFreeId),
                        maxPurchaseCount = 3,
                        cdUntil = startOfNextDay.ToUnixTimeSeconds(),
                        cdSec = (int) ServerTimeSubManager.MS_IN_A_DAY / 1000,
                        offerIconSprite = new SkyAssetSprite(
                            SkyAssetSprite.AssetLoadType.Resources,
                            "liveevent/staticstore/pride/textures.hd",
                            "LiveEvent_Pride_Assets",
                            "Pride_Offer1"),
                        bgColor = new UnityEngine.Color(1, 0.875f, 0.965f),
                        textColor = new UnityEngine.Color(0.425f, 0.214f, 0.365f),
                    },
                    new SkySpecialOffer() {
                        id = offerEventSpecialsGemsId,
                        name = "",
                        desc = "",
                        cost = Chest.ChestGems(500),
                        buy = new Chest[] { Chest.ChestEventTokenPride(3300) },
                        boughtCount = game.liveEventManager.GetBoughtCount(offerEventSpecialsGemsId),
                        maxPurchaseCount = 3,
                        cdUntil = startOfNextDay.ToUnixTimeSeconds(),
                        cdSec = (int) ServerTimeSubManager.MS_IN_A_DAY / 1000,
                        offerIconSprite = new SkyAssetSprite(
                            SkyAssetSprite.AssetLoadType.Resources,
                            "liveevent/staticstore/pride/textures.hd",
                            "LiveEvent_Pride_Assets",
                            "Pride_Offer2"),
                        bgColor = new UnityEngine.Color(1, 0.875f, 0.965f),
                        textColor = new UnityEngine.Color(0.425f, 0.214f, 0.365f),
                    },
                    new SkySpecialOffer() {
                        id = offerEventSpecialsIAPId,
                        name = "",
                        desc = "",
                        cost =
                            Chest.ChestIAPProduct(
                                iapProduct.idIos,
                                iapProduct.idAndroid,
                                iapProduct.idIosChina),
                        buy = new Chest[] {
                            Chest.ChestEventTokenPride(7000),
                            Chest.ChestAdSkipTix(5)
                        },
                        boughtCount = game.liveEventManager.GetBoughtCount(offerEventSpecialsIAPId),
                        maxPurchaseCount = 2,
                        cdUntil = startOfNextDay.ToUnixTimeSeconds(),
                        cdSec = (int) ServerTimeSubManager.MS_IN_A_DAY / 1000,
                        offerIconSprite = new SkyAssetSprite(
                            SkyAssetSprite.AssetLoadType.Resources,
                            "liveevent/staticstore/pride/textures.hd",
                            "LiveEvent_Pride_Assets",
                            "Pride_Offer3"),
                        bgColor = new UnityEngine.Color(1, 0.875f, 0.965f),
                        textColor = new UnityEngine.Color(0.425f, 0.214f, 0.365f),
                    }));
        }

        /// <summary>
        /// Returns the first BP3 cost entry rounded to an int, or 0 when the decor has no costs or
        /// none in BP3; GenerateEventStore calls it only after the decor is found.
        /// </summary>
        private int GetDecorEventCoinCost(string decorId) {
            DecorData d = DecorData.GetDecorById(decorId);
            if (d.costs != null) {
                foreach (Chest c in d.costs) {
                    if (c.specType == SpecType.BP3) {
                        return c.dropCount.RoundToInt();
                    }
                }
            }

            return 0;
        }

        public override SpecType GetEventTokenType() {
            return SpecType.BP3;
        }

        /// <summary>
        /// Sums the token prices of store offers that can still be bought, counting offers with a
        /// negative maxPurchaseCount as repeatable. Returns 0 when there is no season or the active
        /// season belongs to another event type.
        /// </summary>
        private int GetTotalTokenCostRemaining(CoreGame game) {
            if (game.liveEventManager.liveEventSeasonData == null) {
                return 0;
            }

            if (game.liveEventManager.liveEventSeasonData.eventType != GetEventType()) {
                return 0;
            }

            int totalTokenCost = 0;
            foreach (SkySpecialOfferRow r in game.liveEventManager.liveEventSeasonData.eventStore.offerRows) {
                foreach (SkySpecialOffer o in r.offers) {
                    // Is this offer repeatable, or can be bought.
                    if (o.maxPurchaseCount < 0 || o.boughtCount < o.maxPurchaseCount) {
                        // Only token-priced offers count; cost already includes the bonusDec
                        // scaling applied when the store was generated.
                        if (o.cost.specType == GetEventTokenType()) {
                            totalTokenCost += o.cost.dropCount.RoundToInt();
                        }
                    }
                }
            }

            return totalTokenCost;
        }

        /// <summary>
        /// Offers the special unit only at 200 stars or more and only while the token balance is
        /// below the remaining store cost. For example, with 30000 tokens still needed and 25000
        /// held the unit is eligible, but at 30000 held it returns null.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game) {
            if (game.CountPerkValue(SpecType.Star).RoundToInt() < GetEventUnlocksAtStars(game)) {
                return null;
            }

            int totalTokenCost = GetTotalTokenCostRemaining(game);
            if (game.liveEventManager.tokenCount < (SkyNum) (double) totalTokenCost) {
                return new[] { "PrideSpecialUnitData" };
            } else {
                return null;
            }
        }

        public override void OnUpdateFourFPS(GameLogicContext context) {
            base.OnUpdateFourFPS(context);
        }

        /// <summary>
        /// Other units keep weight 1. The Pride unit gets 0 unless the current live event
        /// definition exists, is of this type and is active.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId) {
            if (unitId != "PrideSpecialUnitData") {
                return 1.0f;
            }

            LiveEventDefData eventDefData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (eventDefData == null
                || eventDefData.eventType != GetEventType()
                || !eventDefData.IsActive()) {
                return 0f;
            } else {
                // Passes the visit charge count to MathUtil.GetInterpolationValue with points
                // pairing 0, 1, 2 and 3 charges with weights 0, 2, 4 and 20; at 2 charges the
                // matching point gives 4.
                int dayNum = (BuffLibrary.GetBuffById("BuffPride") as BuffPride).RefreshAndGetVisitCharges(game);
                return MathUtil.GetInterpolationValue(
                    new Vector2[] {
                        new Vector2(0, 0f), new Vector2(1, 2f), new Vector2(2, 4f),
                        new Vector2(3, 20f),
                    },
                    dayNum);
            }
        }

        /// <summary>
        /// Prefab for this event's notification button.
        /// </summary>
        protected override SkyAssetPrefab GetNotificationViewPrefab() {
            return new SkyAssetPrefab(
                AssetLoadType.Resources,
                "liveevent/staticstore/pride/prefabs",
                "LiveEventButtonView_Pride");
        }

        /// <summary>
        /// A notification tap opens the store in its normal mode, not last-chance mode.
        /// </summary>
        public override void OnNotificationClickedAIHandler(
            GameLogicContext context,
            LiveEventSeasonData seasonData) {
            OpenOverlay(context, seasonData, false);
        }

        /// <summary>
        /// Coroutine that opens the store in last-chance mode and yields once per frame until the
        /// overlay closes; a null overlay ends it at once.
        /// </summary>
        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
            LiveEventStaticStoreOverlay overlay = OpenOverlay(context, seasonData, true);
            while (overlay?.isOpen ?? false) {
                yield return null;
            }
        }

        private LiveEventStaticStoreOverlay OpenOverlay(
            GameLogicContext context,
            LiveEventSeasonData seasonData,
            bool isLastChance) {
            SkyAssetPrefab prefab = new SkyAssetPrefab(
                AssetLoadType.Resources,
                "liveevent/staticstore/pride/prefabs",
                "LiveEventOverlay_Pride");
            // Overlay created from the Pride prefab and then given game, view and season data
            // before it is opened.
            var overlay = UIOverlayController.instance.CreateOverlay<LiveEventStaticStoreOverlay>(
                prefab,
                null,
                true);
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);

            // One-time close callback, registered before Open: it decrements the AI pause lock
            // held under this class's name, then calls the base close hook.
            overlay.AppendOnCloseOneTimeCallback(
                () => {
                    context.ai.DecPauseLock(nameof(SkyLiveEventPrideController));
                    OnEventOverlayClose(context.game);
                },
                true);

            // The overlay is opened before the base open hook runs, and is returned so
            // OnLastChanceHandler can watch isOpen.
            overlay.Open();
            OnEventOverlayOpen(context.game);
            return overlay;
        }

        /// <summary>
        /// Reads a stored Unix timestamp from the live event data store, or 0 if none has been
        /// saved.
        /// </summary>
        public static long GetPrideOverlayLastSeenAt(CoreGame game) {
            return game.liveEventManager.GetDataStoreValue("PrideOverlayLastSeenAt", 0L);
        }

        /// <summary>
        /// Registers the Pride text sprite asset so text can use its sprites while the season runs.
        /// </summary>
        public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData) {
            base.ViewOnSeasonStart(game, gameView, seasonData);
            ViewUtil.AddTextSpriteAsset(textSpriteAsset);
        }

        /// <summary>
        /// Removes the sprite asset added at season start.
        /// </summary>
        public override void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData) {
            base.ViewOnSeasonEnd(game, gameView, seasonData);
            ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);
        }

        public override string GetEventSpecialUnitId() {
            return "PrideSpecialUnitData";
        }

        /// <summary>
        /// Returns 0, meaning the unit may show now, while the Pride buff has visit charges;
        /// otherwise the buff's time of the next charge.
        /// </summary>
        public override long GetEventSpecialUnitNextShowAt(CoreGame game) {
            BuffPride buffPride = BuffLibrary.GetBuffById("BuffPride") as BuffPride;
            if (buffPride.RefreshAndGetVisitCharges(game) > 0) {
                return 0;
            } else {
                return buffPride.GetNextChargeAt(game);
            }
        }

        /// <summary>
        /// Each popup gets a slice of the season: Pet01 runs from 0 to 33 percent, Pet02 from 33 to
        /// 66 and Catchup from 66 to 95. In a 100-hour season Pet02 opens 33 hours and closes 66
        /// hours after the start.
        /// </summary>
        public override void GetPopUpOffersStartAndEnd(
            CoreGame game,
            string popupOfferId,
            out long startAt,
            out long endAt) {
            startAt = 0;
            endAt = 0;
            LiveEventSeasonData ledsd = game.liveEventManager.liveEventSeasonData;
            SkyNum startPercent = SkyNum.Zero;
            SkyNum endPercent = SkyNum.Zero;
            // An unknown id keeps both percents at zero, so its start and end both equal the event
            // start.
            if (popupOfferId == "EventPopupPridePet01") {
                startPercent = SkyNum.Zero;
                endPercent = SkyNumUtil.Percent(33);
            } else if (popupOfferId == "EventPopupPridePet02") {
                startPercent = SkyNumUtil.Percent(33);
                endPercent = SkyNumUtil.Percent(66);
            } else if (popupOfferId == "EventPopupPrideCatchup") {
                startPercent = SkyNumUtil.Percent(66);
                endPercent = SkyNumUtil.Percent(95);
            }

            // Without season data both the start and the duration are 0, so both outputs stay 0.
            long eventStartAt = ledsd == null ? 0 : ledsd.startAt;
            long eventDuration = (ledsd == null ? 0 : ledsd.endAt) - eventStartAt;
            startAt = eventStartAt + ((SkyNum) (double) eventDuration * startPercent).RoundToLong();
            endAt = eventStartAt + ((SkyNum) (double) eventDuration * endPercent).RoundToLong();
        }
    }
}
