/*
 * Defines the summer live event: its unlock threshold and token type, how its season data is
 * built, how its special visitor is chosen and weighted, how its store overlay opens, and when its
 * popup offers run. Generate builds a static store of decor and skins priced in summer tokens,
 * plus a rotating set of three daily token offers, both from the event definition's start and end
 * times. Items the player already owns are marked as bought out. The special-unit methods later
 * read that stored season data back to decide whether the summer visitor may appear. Season end
 * removes the shared text sprite asset and leftover reward pets.
 */
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI {
    /// <summary>
    /// Summer Live Event
    /// </summary>
    public class SkyLiveEventSummerController : SkyLiveEventController {

        /// <summary>
        /// Shared by every instance; it is registered with ViewUtil at season start and
        /// unregistered at season end, so the two calls must stay paired.
        /// </summary>
        private static AssetData textSpriteAsset = new AssetData("liveevent/staticstore/summer/prefabs", "SpriteAsset_LiveEventSummer");

        #region SkyLiveEventController Interface

        /// <summary>
        /// Star threshold that GetEligibileSpecialUnits compares against the rounded CafeStar perk
        /// value; it is fixed at 200 and ignores the game passed in.
        /// </summary>
        public override int GetEventUnlocksAtStars(CoreGame game) {
            return 200;
        }

        public override SpecType GetEventTokenType() {
            return SpecType.EventToken600;
        }

        public override LiveEventType GetEventType() {
            return LiveEventType.Summer;
        }

        /// <summary>
        /// Converts the definition's Unix-second bounds once, so the store and the daily offers
        /// share the same event window.
        /// </summary>
        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData) {
            var seasonData = new LiveEventSeasonData(defData) {
                eventTokenType = SpecType.EventToken600,
            };

            var startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            var endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
            seasonData.eventStore = this.GenerateEventStore(game, startAt, endAt);
            seasonData.eventOfferSet = this.GenerateEventOffer(game, startAt, endAt);

            return seasonData;
        }

        /// <summary>
        /// Builds one store cell per entry in the list below, in list order. Any id that DecorData
        /// does not know is handled as a skin.
        /// </summary>
        private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
            // A skin id must also appear in the price chain further down, or generation throws.
            // Decor ids take their price from the decor's own cost data instead.
            var skinList = new string[] {
                "CafeMatSummerDecorData",
                "CafeTable1SummerDecorData",
                "CafeHangingLightsSummerDecorData",
                "CafeTable2SummerDecorData",
                "WaiterSummerSkinData",
                "CafeTable3SummerDecorData",
                "CafeBeverageSummerDecorData",
                "CafeTable4SummerDecorData",
                "CafeMenuSummerDecorData",
                "CafeTable5SummerDecorData",
                "CafeDessertSummerDecorData",
                "MusicianSummerSkinData",
                "CafeTable6SummerDecorData",
                "CafeCampfireSummerDecorData",
                "ChefSummerSkinData",
                "CafeTruckSummerDecorData",

                "SanctuaryPot1SummerDecorData",
                "SanctuaryHatchery1SummerDecorData",
                "SanctuaryMaker1SummerDecorData",
                "SanctuaryPot2SummerDecorData",
                "GodmotherSummerSkinData",
                "SanctuaryPot3SummerDecorData",
                "SanctuaryFenceSummerDecorData",
                "SanctuaryHatchery2SummerDecorData",
                "ChocolatierSummerSkinData",
                "SanctuaryPot4SummerDecorData",
                "SanctuaryHedgeSummerDecorData",
                "SanctuaryMaker2SummerDecorData",
                "GardenerSummerSkinData",
                "SanctuaryBarnSummerDecorData",

                "BakeryKiosk1SummerDecorData",
                "BakeryStorageLeftSummerDecorData",
                "BakeryPierPostSummerDecorData",
                "BakeryDisplaySummerDecorData",
                "BakeryKiosk2SummerDecorData",
                "BakerSummerSkinData",
                "BakeryLighthouseSummerDecorData",
                "BakeryBoatSummerDecorData",
                "BakeryStorageRightSummerDecorData",
                "SailorSummerSkinData",
                "BakeryWindmillSummerDecorData",
                "AccountantSummerSkinData",
                "BakeryOvenSummerDecorData",
            };

            // Offer and group ids are prefixed with the event id, so each season's store ids
            // differ from other seasons'.
            var eventId = this.GetEventId(startAt);
            var groupId = eventId + "_Store";
            var offerRows = new List<SkySpecialOffer>();

            // The multiplier is one plus the CraftDiscount perk value for this token, then scaled
            // by 0.75 when the lower event cost config is on. For example, with a perk value of
            // zero and the config on, the multiplier is 0.75, so a 12000-token skin is stored as
            // 9000.
            var discount = SkyNum.One + game.CountPerkValue(SpecType.CraftDiscount, SpecType.EventToken600.ToString());
            if (ConfigUtil.IsLowerEventCost()) {
                discount *= 0.75f;
            }

            foreach (var offerId in skinList) {
                var id = eventId + "_" + offerId;

                var decorData = DecorData.GetDecorById(offerId);

                Chest cost = null;

                string name = "";
                var maxPurchaseCount = 0;
                Chest buy = null;
                // A null decor lookup routes the id to the skin branch, where the displayed name
                // comes from SkinData.
                if (decorData == null) {
                    name = SkinData.GetSkinDataById(offerId).name;
                    if (offerId == "BakerSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(35000);
                    } else if (offerId == "SailorSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(65000);
                    } else if (offerId == "AccountantSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(90000);
                    } else if (offerId == "ChocolatierSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(40000);
                    } else if (offerId == "GardenerSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(85000);
                    } else if (offerId == "GodmotherSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(15000);
                    } else if (offerId == "MusicianSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(45000);
                    } else if (offerId == "WaiterSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(12000);
                    } else if (offerId == "ChefSummerSkinData") {
                        cost = Chest.ChestEventTokenSummer(75000);
                    } else {
                        throw new UnityException("[SkyLiveEventSummerController].GenerateEventStore does not support skin: " + offerId);
                    }

                    // The local maxPurchaseCount actually feeds the offer's boughtCount. An owned
                    // skin gives 1, which equals the offer's fixed max of 1, so it shows as
                    // already bought.
                    var hasGotSkin = game.skinsManager.GetSkin(offerId) != null;
                    maxPurchaseCount = hasGotSkin ? 1 : 0;
                    buy = Chest.ChestSkin(offerId);
                } else {
                    // A result of zero means the decor has no EventToken600 entry in its costs,
                    // which is treated as a data error.
                    var coinCost = this.GetDecorEventCoinCost(offerId);
                    if (coinCost <= 0) {
                        throw new UnityException("[SkyLiveEventSummerController].GenerateEventStore Expected EventCoinCost to be > 0: " + offerId);
                    }

                    cost = Chest.ChestEventTokenSummer(coinCost);
                    // The display name comes from the decor slot that holds this decor, not from
                    // the decor itself.
                    name = DecorSlotData
                        .GetDecorSlotByTemplateId(DecorSlotData.GetDecorSlotIdByDecorId(offerId))
                        .name;
                    // Same bought-out rule as skins: an unlocked decor starts at one purchase,
                    // which is the limit.
                    maxPurchaseCount = game.IsDecorUnlocked(offerId) ? 1 : 0;
                    buy = Chest.ChestDecor(offerId);
                }

                // The discount only scales EventToken600 costs; a cost in any other currency keeps
                // its price.
                if (cost.specType == SpecType.EventToken600) {
                    cost.dropCount *= discount;
                }

                // The title is left empty and the item name goes in desc.
                offerRows.Add(
                    new SkySpecialOffer() {
                        id = id,
                        name = string.Empty,
                        desc = name,
                        cost = cost,
                        buy = new Chest[] { buy },
                        boughtCount = maxPurchaseCount,
                        maxPurchaseCount = 1,
                        offerPrefab = new SkyAssetPrefab(
                            AssetLoadType.BUNDLE_PREFAB,
                            "liveevent/staticstore/shared/prefabs",
                            "LiveEventStaticStoreItemCellView")
                    });
            }

            // The whole store is a single row, visible for the full event window.
            return new SkySpecialOfferSet(
                groupId,
                "",
                startAt,
                endAt,
                new SkySpecialOfferRow(offerRows, null),
                null,
                null,
                1
            );
        }

        /// <summary>
        /// Builds the daily specials: a free or acorn offer, a gem offer and an IAP offer, all
        /// sharing one 24-hour window.
        /// </summary>
        private SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt) {
            var eventId = this.GetEventId(startAt);

            // The rounded star count decides the free offer's cost: at or above
            // STORE_ADS_STARS_THRESHOLD it costs acorns instead of watching an ad.
            var specGems = game.CountPerkValue(SpecType.CafeStar);
            var specGemsLong = specGems.RoundToLong();

            // Starting expiry time: 24 hours, capped by ends at
            var offerCDEnd = ServerTimeSubManager.startOfDayInLA;
            // The window end is taken from the unclamped day start. For example, if the day starts
            // six hours before the event, offerCDEnd moves to the event start, but the window
            // still ends 18 hours after it.
            var offerCDOffset = offerCDEnd.AddHours(24);
            if (offerCDEnd < startAt) {
                offerCDEnd = startAt;
            }

            // Clamping to endAt stops the last day's window from outlasting the event.
            if (offerCDOffset > endAt) {
                offerCDOffset = endAt;
            }

            // Max acorns = 800% of current player
            var maxAcorns = 8 * game.liveEventManager.GetMaxAcornAtStart(game);

            // The third offer's price is the store product behind this SKU, with separate ids for
            // iOS, Android and iOS China.
            var iapLiveEventSku = SkyStoreData.GetData().iapLiveEvent5;

            // These ids are also the keys for GetBoughtCount, so renaming them would reset
            // players' purchase counts.
            string id1 = eventId + "_EVENT_SPECIALS_FREE",
                id2 = eventId + "_EVENT_SPECIALS_GEMS",
                id3 = eventId + "_EVENT_SPECIALS_IAP5";

            var groupId = eventId + "_EVENT_SPECIALS";

            // The set is shown from offerCDEnd to offerCDOffset. Each offer's cooldown ends at
            // that window end and repeats every 24 hours.
            return new SkySpecialOfferSet(
                groupId,
                "Papers Please",
                offerCDEnd,
                offerCDOffset,
                new SkySpecialOfferRow(
                    new SkySpecialOffer() {
                        id = id1,
                        name = "",
                        desc = "",
                        cost = specGemsLong >= STORE_ADS_STARS_THRESHOLD ? Chest.ChestAcorn(maxAcorns.RoundToLong()) : Chest.ChestWatchAd(SkyAdsCategory.EventStoreFree),
                        buy = new [] {Chest.ChestEventTokenSummer(600)},
                        boughtCount = game.liveEventManager.GetBoughtCount(id1),
                        maxPurchaseCount = 6,
                        cdUntil = offerCDOffset.ToUnixTimeSeconds(),
                        cdSec = 24 * 60 * 60,
                        offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.BUNDLE_SPRITE, "liveevent/staticstore/summer/textures.hd", "SummerStoreAssets", "Summer_Offer1"),
                        bgColor = new Color(0.778f, 0.98f, 1f),
                        textColor = new Color(0.169f, 0.439f, 0.491f),
                    },
                    new SkySpecialOffer() {
                        id = id2,
                        name = "",
                        desc = "",
                        cost = Chest.ChestGems(250),
                        buy = new [] {Chest.ChestEventTokenSummer(3300)},
                        boughtCount = game.liveEventManager.GetBoughtCount(id2),
                        maxPurchaseCount = 3,
                        cdUntil = offerCDOffset.ToUnixTimeSeconds(),
                        cdSec = 24 * 60 * 60,
                        offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.BUNDLE_SPRITE, "liveevent/staticstore/summer/textures.hd", "SummerStoreAssets", "Summer_Offer2"),
                        bgColor = new Color(0.778f, 0.98f, 1f),
                        textColor = new Color(0.169f, 0.439f, 0.491f),
                    },
                    new SkySpecialOffer() {
                        id = id3,
                        name = "",
                        desc = "",
                        cost = Chest.ChestIAPProduct(iapLiveEventSku.idIos, iapLiveEventSku.idAndroid, iapLiveEventSku.idIosChina),
                        buy = new [] {Chest.ChestEventTokenSummer(7000), Chest.ChestAdSkipTix(5)},
                        boughtCount = game.liveEventManager.GetBoughtCount(id3),
                        maxPurchaseCount = 2,
                        cdUntil = offerCDOffset.ToUnixTimeSeconds(),
                        cdSec = 24 * 60 * 60,
                        offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.BUNDLE_SPRITE, "liveevent/staticstore/summer/textures.hd", "SummerStoreAssets", "Summer_Offer3"),
                        bgColor = new Color(0.778f, 0.98f, 1f),
                        textColor = new Color(0.169f, 0.439f, 0.491f),
                    },
                    null
                ),
                null,
                null,
                1
            );
        }

        /// <summary>
        /// Returns the first EventToken600 cost, rounded. It returns 0 when the decor has no costs
        /// or no such entry, and the caller rejects 0. It expects the decor to exist, since it is
        /// only called after a non-null lookup.
        /// </summary>
        private int GetDecorEventCoinCost(string decorId) {
            var decorData = DecorData.GetDecorById(decorId);
            if (decorData.costs == null)
                return 0;

            foreach (var chest in decorData.costs) {
                if (chest.specType == SpecType.EventToken600)
                    return chest.dropCount.RoundToInt();
            }

            return 0;
        }

        public override void OnUpdateFourFPS(GameLogicContext context) {
            base.OnUpdateFourFPS(context);
        }

        /// <summary>
        /// Sums the stored, already discounted token prices of store offers not yet bought out. It
        /// returns 0 unless the current season data belongs to the summer event.
        /// </summary>
        private int GetTotalTokenCostRemaining(CoreGame game) {
            if (game.liveEventManager.liveEventSeasonData == null) {
                return 0;
            }

            if (game.liveEventManager.liveEventSeasonData.eventType != this.GetEventType()) {
                return 0;
            }

            var total = 0;
            foreach (var row in game.liveEventManager.liveEventSeasonData.eventStore.offerRows) {
                foreach (var offer in row.offers) {
                    // A negative maxPurchaseCount is never skipped here, so such an offer always
                    // counts. For example, unbought offers of 12000 and 15000 with a 35000 one
                    // owned give a total of 27000.
                    if (offer.maxPurchaseCount >= 0 && offer.boughtCount >= offer.maxPurchaseCount) {
                        continue;
                    }

                    // Offers priced in another currency do not add to the token total.
                    if (offer.cost.specType != this.GetEventTokenType()) {
                        continue;
                    }

                    total += offer.cost.dropCount.RoundToInt();
                }
            }

            return total;
        }

        /// <summary>
        /// Returns the summer visitor only while the player has enough stars and still needs more
        /// tokens than they hold; otherwise it returns null.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game) {
            // Check if we've reached threshold
            if (game.CountPerkValue(SpecType.CafeStar).RoundToInt() < this.GetEventUnlocksAtStars(game)) {
                return null;
            }

            var totalTokenCost = this.GetTotalTokenCostRemaining(game);

            // For example, with 27000 tokens still needed, holding 20000 makes the visitor
            // eligible, but holding exactly 27000 does not.
            var isMoreTokensToBeSpentThanInInventory = game.liveEventManager.tokenCount < totalTokenCost;

            // Got less than required, can summon
            if (isMoreTokensToBeSpentThanInInventory) {
                return new [] {"SummerSpecialUnitData"};
            }

            return null;
        }

        /// <summary>
        /// Units other than the summer visitor keep a neutral weight of 1. The summer visitor gets
        /// 0 unless the current event definition exists, is the summer type and is active.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId) {
            if (unitId != "SummerSpecialUnitData") {
                return 1f;
            }

            var defData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (defData == null || defData.eventType != this.GetEventType() || !defData.IsActive()) {
                return 0f;
            }

            // The summer buff's visit charges drive the weight. Charges of 0, 1, 2 and 3 map to 0,
            // 2, 4 and 20, so the third charge raises the weight sharply.
            var buffLibrarySummerCharges = BuffLibrary.GetBuffById("BuffSummer") as BuffSummer;
            var totalCharges = buffLibrarySummerCharges.RefreshAndGetVisitCharges(game);

            return MathUtil.GetInterpolationValue(new[] {
                new Vector2(0, 0),
                new Vector2(1, 2),
                new Vector2(2, 4),
                new Vector2(3, 20),
            }, totalCharges);
        }

        protected override SkyAssetPrefab GetNotificationViewPrefab() {
            return new SkyAssetPrefab(
                AssetLoadType.BUNDLE_PREFAB,
                "liveevent/staticstore/summer/prefabs",
                "LiveEventButtonView_Summer");
        }

        /// <summary>
        /// Opens the store in normal mode and returns without waiting for it to close.
        /// </summary>
        public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
            OpenOverlay(context, seasonData, false);
        }

        /// <summary>
        /// Opens the store in last-chance mode and yields each frame until it closes; a null
        /// overlay ends the coroutine at once.
        /// </summary>
        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData) {
            var overlay = OpenOverlay(context, seasonData, true);
            while (overlay?.isOpen ?? false) {
                yield return null;
            }
        }

        private LiveEventStaticStoreOverlay OpenOverlay(
            GameLogicContext context,
            LiveEventSeasonData seasonData,
            bool isLastChance) {
            var overlayPrefab = new SkyAssetPrefab(
                AssetLoadType.BUNDLE_PREFAB,
                "liveevent/staticstore/summer/prefabs",
                "LiveEventOverlay_Summer");

            // The overlay is initialized with the game, view and season data before any callback
            // is attached or Open is called.
            var overlay = UIOverlayController.instance.CreateOverlay<LiveEventStaticStoreOverlay>(overlayPrefab);
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);

            // The close callback runs once and releases the AI pause lock keyed by this class
            // name. That lock name must match wherever the lock is taken.
            overlay.AppendOnCloseOneTimeCallback(() => {
                context.ai.DecPauseLock(nameof(SkyLiveEventSummerController));
                OnEventOverlayClose(context.game);
            });
            overlay.Open();
            // The base open hook runs after Open, while the matching close hook runs from the
            // callback above.
            OnEventOverlayOpen(context.game);

            return overlay;
        }

        public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData) {
            base.ViewOnSeasonStart(game, gameView, seasonData);
            
            // Registers the summer sprite asset so text can show event glyphs during the season.
            ViewUtil.AddTextSpriteAsset(textSpriteAsset);
        }

        public override void ViewOnSeasonEnd(
            CoreGame game,
            CoreGameView gameView,
            LiveEventSeasonData seasonData) {
            base.ViewOnSeasonEnd(game, gameView, seasonData);
            
            ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);
            // Removes the summer reward pets when the season ends.
            this.CleanUpTokens(game, gameView);
        }

        /// <summary>
        /// Returns the summer bakery room background prefab from the summer bundle.
        /// </summary>
        private SkyAssetPrefab GetOverrideCampBackground() {
            return new SkyAssetPrefab(
                AssetLoadType.BUNDLE_PREFAB,
                "liveevent/staticstore/summer/prefabs",
                "RoomBackground_Bakery_Summer");
        }

        private void CleanUpTokens(CoreGame game, CoreGameView gameView) {
            // Clean up Pre-season pet
            var itemGroupList = game.itemsManager.GetItemsByGroupId("BuffPetSummerAxolotl-reward");
            // Instance ids are collected first and the items removed in a second pass, so removal
            // never changes the collection being iterated.
            var idsToRemove = new List<long>();
            if (itemGroupList != null) {
                foreach (var item in itemGroupList) {
                    idsToRemove.Add(item.instanceId);
                }
                foreach (var idToRemove in idsToRemove) {
                    // Each item is looked up again by id before it is passed to RemoveItem.
                    var item = game.itemsManager.GetItemById(idToRemove);
                    game.RemoveItem(item);
                }
            }
        }

        public override string GetEventSpecialUnitId() {
            return "SummerSpecialUnitData";
        }

        public override long GetEventSpecialUnitNextShowAt(CoreGame game) {
            // Always 0, the same for every game.
            return 0;
        }

        /// <summary>
        /// Maps each popup to a slice of the season: Pet01 covers 0–33%, Pet02 33–66% and Catchup
        /// 66–95%. For example, in a 100-hour season starting at S, Pet02 runs from S+33h to S+66h.
        /// </summary>
        public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt) {
            // Unknown ids keep both percents at zero, so start and end both equal the season
            // start. With no season data both are 0.
            startAt = 0;
            endAt = 0;

            var seasonData = game.liveEventManager.liveEventSeasonData;

            var percentStart = SkyNum.Zero;
            var percentEnd = SkyNum.Zero;
            if (popupOfferId == OfferPopupEvent.EventPopupSummerPet01) {
                percentStart = SkyNum.Zero;
                percentEnd = SkyNumUtil.Percent(33);
            }
            else if (popupOfferId == OfferPopupEvent.EventPopupSummerPet02) {
                percentStart = SkyNumUtil.Percent(33);
                percentEnd = SkyNumUtil.Percent(66);
            }
            else if (popupOfferId == OfferPopupEvent.EventPopupSummerCatchup) {
                percentStart = SkyNumUtil.Percent(66);
                percentEnd = SkyNumUtil.Percent(95);
            }

            var evStartAt = seasonData == null ? 0 : seasonData.startAt;
            var evLength = (seasonData == null ? 0 : seasonData.endAt) - evStartAt;

            // The length is converted to SkyNum before scaling, and the result is rounded back to
            // whole seconds.
            startAt = evStartAt + ((SkyNum)evLength * percentStart).RoundToLong();
            endAt = evStartAt + ((SkyNum)evLength * percentEnd).RoundToLong();
        }
        #endregion
    }
}
