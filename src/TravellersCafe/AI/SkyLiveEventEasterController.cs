/*
 * Builds and runs the Easter live event. From a season definition it generates a one-time store of
 * Easter decor and skins priced in event tokens, plus a set of daily offers that sell those
 * tokens. During the season it reads the generated store back to decide whether the Easter special
 * unit may appear and how strongly it is weighted. View hooks register the event's text sprite
 * asset at season start, then remove it and delete leftover carrot reward items at season end.
 * Notification clicks and the last-chance coroutine both open the same store overlay, whose close
 * callback releases an AI pause lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.AI
{
    public class SkyLiveEventEasterController : SkyLiveEventController
    {
        /// <summary>
        /// Shared by every instance and season; the same reference is passed to add at season start
        /// and to remove at season end, so both calls name the same asset.
        /// </summary>
        static AssetData textSpriteAsset = new AssetData("liveevent/staticstore/easter/prefabs", "SpriteAsset_LiveEventEaster", null);

        public override int GetEventUnlocksAtStars(CoreGame game)
        {
            return 200;
        }

        public override SpecType GetEventTokenType()
        {
            return SpecType.TokenEaster;
        }

        public override LiveEventType GetEventType()
        {
            return LiveEventType.Easter;
        }

        /// <summary>
        /// Converts the definition's Unix-second bounds to DateTimeOffset once. Both generated sets
        /// then share the same window and the same event id, which is derived from the start time.
        /// </summary>
        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData)
        {
            var seasonData = new LiveEventSeasonData(defData)
            {
                eventTokenType = SpecType.TokenEaster,
            };
            
            DateTimeOffset startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            DateTimeOffset endAt = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);

            seasonData.eventStore = GenerateEventStore(game, startAt, endAt);
            seasonData.eventOfferSet = GenerateEventOffer(game, startAt, endAt);

            return seasonData;
        }

        /// <summary>
        /// Builds one single-purchase offer per id in the list, in list order. Ids that resolve to
        /// decor use the decor's own event-token cost. Any other id is treated as a skin with a
        /// fixed token price. A skin id without a price entry, or a decor without a positive token
        /// cost, throws and aborts generation.
        /// </summary>
        SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            var easterDecorIds = new string[]
            {
                "CafeMatEasterDecorData",
                "CafeTable1EasterDecorData",
                "CafeHangingLightsEasterDecorData",
                "CafeTable2EasterDecorData",
                "ChefEasterSkinData",
                "CafeTable3EasterDecorData",
                "CafeBeverageEasterDecorData",
                "CafeTable4EasterDecorData",
                "CafeMenuEasterDecorData",
                "CafeTable5EasterDecorData",
                "CafeDessertEasterDecorData",
                "MusicianEasterSkinData",
                "CafeTable6EasterDecorData",
                "CafeCampfireEasterDecorData",
                "PromoterEasterSkinData",
                "CafeTruckEasterDecorData",
                "BakeryKiosk1EasterDecorData",
                "BakeryStorageRightEasterDecorData",
                "BakeryPierPostEasterDecorData",
                "BakeryLighthouseEasterDecorData",
                "BakeryDisplayEasterDecorData",
                "BakeryKiosk2EasterDecorData",
                "BakerEasterSkinData",
                "BakeryBoatEasterDecorData",
                "BakeryStorageLeftEasterDecorData",
                "BakeryWindmillEasterDecorData",
                "SailorEasterSkinData",
                "BakeryOvenEasterDecorData",
                
                "SanctuaryPot1EasterDecorData",
                "SanctuaryFenceEasterDecorData",
                "SanctuaryPot2EasterDecorData",
                "SanctuaryMaker1EasterDecorData",
                "SanctuaryHatchery1EasterDecorData",
                "GardenerEasterSkinData",
                "SanctuaryPot3EasterDecorData",
                "SanctuaryHedgeEasterDecorData",
                "GodmotherEasterSkinData",
                "SanctuaryMaker2EasterDecorData",
                "SanctuaryPot4EasterDecorData",
                "SanctuaryHatchery2EasterDecorData",
                "ChocolatierEasterSkinData",
                "SanctuaryBarnEasterDecorData",
            };

            var eventId = GetEventId(startAt);
            // Starts at 1 plus the summed perk value for event cost on this token. With no perk
            // the multiplier is 1, and the lower-cost config makes it 0.75, so a 20000-token skin
            // is listed at 15000.
            var eventStarCostPercentMultiplier = SkyNum.One + game.CountPerkValue(SpecType.EventCostPercent, SpecType.TokenEaster.ToString()); 
            if (ConfigUtil.IsLowerEventCost())
            {
                eventStarCostPercentMultiplier *= (SkyNum)0.75;
            } 
            
            var offers = new List<SkySpecialOffer>();
            foreach (var itemId in easterDecorIds)
            {
                // Prefixing the event id keeps offer ids unique per season, so the same item in a
                // later season gets a new id.
                string offerId = $"{eventId}_{itemId}";
                var decorData = DecorData.GetDecorById(itemId);
                
                LootData.Chest priceChest;
                string nameStr;
                int isOwned;
                LootData.Chest itemChest;
                // A missing decor entry is what routes an id to the skin branch. The skin lookup
                // result is used without a null check.
                if (decorData == null)
                {
                    // -> skin
                    var skinData = SkinData.GetSkinDataById(itemId);
                    SkyDebug.LogWarning($"{itemId} --> {skinData}");

                    nameStr = (string)skinData.name;

                    if (itemId == "BakerEasterSkinData") 
                        priceChest = LootData.Chest.ChestEventTokenEaster(35000);
                    else if (itemId == "SailorEasterSkinData") 
                        priceChest = LootData.Chest.ChestEventTokenEaster(100000);
                    else if (itemId == "GodmotherEasterSkinData") 
                       priceChest = LootData.Chest.ChestEventTokenEaster(40000);
                   else if (itemId == "GardenerEasterSkinData") 
                       priceChest = LootData.Chest.ChestEventTokenEaster(20000);
                   else if (itemId == "ChocolatierEasterSkinData") 
                       priceChest = LootData.Chest.ChestEventTokenEaster(90000);
                   else if (itemId == "ChefEasterSkinData") 
                       priceChest = LootData.Chest.ChestEventTokenEaster(12000);
                   else if (itemId == "MusicianEasterSkinData") 
                       priceChest = LootData.Chest.ChestEventTokenEaster(45000);
                   else if (itemId == "PromoterEasterSkinData") 
                       priceChest = LootData.Chest.ChestEventTokenEaster(75000);
                    else
                        throw new UnityException("[SkyLiveEventEasterController].GenerateEventStore does not support skin: " + itemId);
                    // Ownership is stored as a bought count of 0 or 1. With a maximum purchase
                    // count of 1, an owned item is shown as already bought.
                    isOwned = game.skinsManager.GetSkin(itemId) != null ? 1 : 0;
                    itemChest = LootData.Chest.ChestSkin(itemId);
                }
                else
                {
                    // -> decor
                    int eventCoinCost = GetDecorEventCoinCost(itemId);
                    if (eventCoinCost <= 0)
                        throw new UnityException("[SkyLiveEventEasterController].GenerateEventStore Expected EventCoinCost to be > 0: " + itemId);

                    priceChest = LootData.Chest.ChestEventTokenEaster(eventCoinCost);
                    // The displayed name is the name of the decor slot the item belongs to, not a
                    // name taken from the decor entry.
                    nameStr = (string)DecorSlotData.GetDecorSlotByTemplateId(DecorSlotData.GetDecorSlotIdByDecorId(itemId)).name;
                    isOwned = game.IsDecorUnlocked(itemId) ? 1 : 0;
                    itemChest = LootData.Chest.ChestDecor(itemId);
                }

                // Only prices paid in the Easter token are scaled, so the perk and config
                // multiplier never touch other currencies.
                if (priceChest.specType == SpecType.TokenEaster)
                    priceChest.dropCount *= eventStarCostPercentMultiplier;

                offers.Add(new SkySpecialOffer
                {
                    id = offerId,
                    name = new BattlePop.Localize.StringParamLoc(string.Empty),
                    desc = new BattlePop.Localize.StringParamLoc((string)nameStr),
                    cost = priceChest,
                    buy = new[] { itemChest },
                    boughtCount = isOwned,
                    maxPurchaseCount = 1,
                    offerPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, new []{"liveevent/staticstore/shared/prefabs", "LiveEventStaticStoreItemCellView"}),
                });
            }
            
            return new SkySpecialOfferSet(
                eventId + "_Store",
                new BattlePop.Localize.StringParamLoc(""),
                startAt,
                endAt,
                new SkySpecialOfferRow(offers)
            );
        }
        
        /// <summary>
        /// Builds three daily offers that grant Easter tokens: one paid with acorns or an ad, one
        /// with gems, and one with an in-app purchase that also grants ad-skip tickets. Bought
        /// counts come from the live event manager under per-season row ids, so purchases persist
        /// across regeneration within a season.
        /// </summary>
        SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            var eventId = GetEventId(startAt);

            var stars = game.CountPerkValue(SpecType.Star).RoundToLong();

            // Mark start/end at most as 24 hours from today
            var todayStartLa = ServerTimeSubManager.startOfDayInLA;
            // The day is the LA calendar day from the server time manager, then clipped to the
            // season. On the season's first day the window starts at the season start. On its last
            // day it ends at the season end.
            var todayEndLa = todayStartLa.AddHours(24);
            if (todayStartLa < startAt) 
                todayStartLa = startAt;
            if (todayEndLa > endAt)
                todayEndLa = endAt;
            
            // Eight times the maximum acorns at event start. This cost applies only to players at
            // or above the ad threshold, as chosen below.
            var acornCost = (SkyNum)8 * game.liveEventManager.GetMaxAcornAtStart(game);

            // The offer with the in-app purchase cost reads its three platform product ids from
            // this store entry.
            var iap = SkyStoreData.GetData().iapLiveEvent5;

            var row1Id = eventId + "_EVENT_SPECIALS_FREE";
            var row2Id = eventId + "_EVENT_SPECIALS_GEMS";
            var row3Id = eventId + "_EVENT_SPECIALS_IAP5";
            
            // event special
            return new SkySpecialOfferSet(
                eventId + "_EVENT_SPECIALS",
                "Papers Please",
                todayStartLa,
                todayEndLa,
                new SkySpecialOfferRow(
                        new SkySpecialOffer
                        {
                            id = row1Id,
                            name = "",
                            desc = "",
                            cost = stars >= STORE_ADS_STARS_THRESHOLD
                                ? LootData.Chest.ChestAcorn(acornCost.RoundToLong())
                                : LootData.Chest.ChestWatchAd(SkyAdsCategory.PapersPlease),
                            buy = new[]
                            {
                                LootData.Chest.ChestEventTokenEaster(600)
                            },
                            boughtCount = game.liveEventManager.GetBoughtCount(row1Id),
                            maxPurchaseCount = 6,
                            cdUntil = todayEndLa.ToUnixTimeSeconds(),
                            cdSec = 24 * 3600,
                            offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressable,
                                new[] { "liveevent/staticstore/easter/textures.hd", "EasterStoreAssets", "Easter_Offer1" }),
                            bgColor = new Color(0.781f, 0.818f, 0.915f),
                            textColor =  new Color(0.169f, 0.439f, 0.491f),
                        },
                        new SkySpecialOffer
                        {
                            id = row2Id,
                            name = "",
                            desc = "",
                            cost = LootData.Chest.ChestGems(250),
                            buy = new[]
                            {
                                 LootData.Chest.ChestEventTokenEaster(3300)
                            },
                            boughtCount = game.liveEventManager.GetBoughtCount(row2Id),
                            maxPurchaseCount = 3,
                            cdUntil = todayEndLa.ToUnixTimeSeconds(),
                            cdSec = 24 * 3600,
                            offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressable,
                                new[] { "liveevent/staticstore/easter/textures.hd", "EasterStoreAssets", "Easter_Offer2" }),
                            bgColor = new Color(0.781f, 0.818f, 0.915f),
                            textColor =  new Color(0.169f, 0.439f, 0.491f),
                        },
                        new SkySpecialOffer
                        {
                            id = row3Id,
                            name = "",
                            desc = "",
                            cost = LootData.Chest.ChestIAPProduct(iap.idIos, iap.idAndroid, iap.idIosChina),
                            buy = new[]
                            {
                                LootData.Chest.ChestEventTokenEaster(7000),
                                LootData.Chest.ChestAdSkipTix(5)
                            },
                            boughtCount = game.liveEventManager.GetBoughtCount(row3Id),
                            maxPurchaseCount = 2,
                            cdUntil = todayEndLa.ToUnixTimeSeconds(),
                            cdSec = 24 * 3600,
                            offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Addressable,
                                new[] { "liveevent/staticstore/easter/textures.hd", "EasterStoreAssets", "Easter_Offer3" }),
                            bgColor = new Color(0.781f, 0.818f, 0.915f),
                            textColor =  new Color(0.169f, 0.439f, 0.491f),
                        }
                )
            );
        }

        /// <summary>
        /// Returns the first Easter-token cost on the decor, rounded to an int. It returns 0 when
        /// the decor has no cost list or no cost in that token, and the caller treats 0 as an
        /// error.
        /// </summary>
        int GetDecorEventCoinCost(string decorId)
        {
            var decorData = DecorData.GetDecorById(decorId);
            if (decorData.costs == null)
                return 0;
            foreach(var cost in decorData.costs)
                if (cost.specType == SpecType.TokenEaster)
                    return cost.dropCount.RoundToInt();

            return 0;
        }
        
        public override void OnUpdateFourFPS(GameLogicContext context)
        {
           base.OnUpdateFourFPS(context);
        }

        /// <summary>
        /// Sums the token prices of store offers that can still be bought. Offers with a negative
        /// maximum count are treated as unlimited, and all others count until their bought count
        /// reaches the maximum. It returns 0 when no season is loaded or the loaded season belongs
        /// to another event type. The prices summed are the stored ones, so they already include
        /// the cost multiplier.
        /// </summary>
        int GetTotalTokenCostRemaining(CoreGame game)
        {
            var seasonData = game.liveEventManager.liveEventSeasonData;
            if (seasonData == null)
                return 0;
            if (seasonData.eventType != GetEventType())
                return 0;
        
            int totalCost = 0;
        
            foreach (var row in seasonData.eventStore.offerRows)
            {
                foreach (var offer in row.offers)
                {
                    if (offer.maxPurchaseCount < 0 || offer.boughtCount < offer.maxPurchaseCount)
                    {
                        if (offer.cost.specType == GetEventTokenType())
                            totalCost += offer.cost.dropCount.RoundToInt();
                    }
                }
            }
        
            return totalCost;
        }

        /// <summary>
        /// Offers the Easter special unit only when the player has at least the unlock stars (200)
        /// and still holds fewer tokens than the store needs. For example, with 3000 tokens and
        /// 5000 left to spend the unit is eligible. With 5000 or more it is not, and once
        /// everything is bought the remaining cost is 0 and null is returned.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game)
        {
            var stars = game.CountPerkValue(SpecType.Star).RoundToInt();
            
            if (GetEventUnlocksAtStars(game) > stars)
                return null;
            
            var tokenCostRemaining = GetTotalTokenCostRemaining(game);
            var tokensNeeded = game.liveEventManager.tokenCount < (SkyNum)(double)tokenCostRemaining;
            if (tokensNeeded)
                return new string[] { "EasterSpecialUnitData" };

            return null;
        }
        
        /// <summary>
        /// Leaves other units at weight 1. The Easter unit gets weight 0 unless the current event
        /// definition exists, is Easter and is active. Otherwise its weight follows the buff's
        /// visit charges through the point table: 0 charges give 0, 1 gives 2, 2 gives 4 and 3
        /// gives 20.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId)
        {
            if (unitId != "EasterSpecialUnitData")
                return 1f;

            var liveEventDefData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (liveEventDefData == null || liveEventDefData.eventType != GetEventType() ||
                !liveEventDefData.IsActive())
                return 0f;
            
            var buffEaster = BuffLibrary.GetBuffById("BuffEaster") as BuffEaster;
            // The charges are refreshed before being read, so the weight reflects the game's
            // current state.
            int charges = buffEaster.RefreshAndGetVisitCharges(game); 
            return MathUtil.GetInterpolationValue(new[]
                { new Vector2(0, 0f), new Vector2(1, 2f), new Vector2(2, 4.0f), new Vector2(3, 20.0f) }, charges);
        }
        
        protected override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Addressable, new []{"liveevent/staticstore/easter/prefabs", "LiveEventButtonView_Easter"});
        }

        /// <summary>
        /// Opens the store in its normal mode; nothing waits for the overlay to close.
        /// </summary>
        public override void OnNotificationClickedAIHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            OpenOverlay(context, seasonData, false);
        }

        /// <summary>
        /// Opens the overlay in last-chance mode and yields one frame at a time until it closes. If
        /// no overlay is returned, the loop ends at once.
        /// </summary>
        public override IEnumerator OnLastChanceHandler(GameLogicContext context, LiveEventSeasonData seasonData)
        {
            var overlay = OpenOverlay(context, seasonData, true);
            while (overlay?.isOpen == true)
                yield return null;
        }

        /// <summary>
        /// Creates, initializes and opens the Easter store overlay, and runs the open hook after
        /// Open. The one-time close callback releases the AI pause lock registered under this
        /// class's name, then runs the close hook, so the AI can resume only after the overlay
        /// closes.
        /// </summary>
        LiveEventStaticStoreOverlay OpenOverlay(GameLogicContext context, LiveEventSeasonData seasonData, bool isLastChance)
        {
            var overlayPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, new []{"liveevent/staticstore/easter/prefabs", "LiveEventOverlay_Easter"});
            var overlay = MonoBehaviourSingleton<Miraren.UI.MetaUI.UIOverlayController>.instance.CreateOverlay<LiveEventStaticStoreOverlay>(overlayPrefab);
            overlay.Initialize(context.game, context.view, seasonData, isLastChance);
            overlay.AppendOnCloseOneTimeCallback(() =>
            {
                context.ai.DecPauseLock(nameof(SkyLiveEventEasterController));
                OnEventOverlayClose(context.game);
            }, true);
            overlay.Open();
            OnEventOverlayOpen(context.game);
            return overlay;
        }

        /// <summary>
        /// The base start hook runs first, and then the text sprite asset is added so Easter token
        /// sprites can render in text.
        /// </summary>
        public override void ViewOnSeasonStart(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            base.ViewOnSeasonStart(game, gameView, seasonData);
            ViewUtil.AddTextSpriteAsset(textSpriteAsset);
        }

        /// <summary>
        /// After the base end hook, the sprite asset is removed and the season's carrot rewards are
        /// deleted.
        /// </summary>
        public override void ViewOnSeasonEnd(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            base.ViewOnSeasonEnd(game,gameView, seasonData);
            ViewUtil.RemoveTextSpriteAsset(textSpriteAsset);
            CleanUpTokens(game, gameView);
        }

        SkyAssetPrefab GetOverrideCampBackground()
        {
            return new SkyAssetPrefab(AssetLoadType.Addressable, new[]
                { "liveevent/staticstore/easter/prefabs", "RoomBackground_Bakery_Easter" });
        }

        /// <summary>
        /// Copies the instance ids of every item in the carrot reward group before removing any of
        /// them. This way the removals never happen while the group collection is being iterated.
        /// When the group lookup returns null, nothing is removed.
        /// </summary>
        void CleanUpTokens(CoreGame game, CoreGameView gameView)
        {
            var easterPetCarrots = game.itemsManager.GetItemsByGroupId("BuffPetEasterCarrot-reward");
            var petCarrotRewards = new List<long>();
            if (easterPetCarrots != null)
                foreach(var reward in easterPetCarrots)
                    petCarrotRewards.Add(reward.instanceId);

            foreach (var instanceId in petCarrotRewards)
            {
                var item = game.itemsManager.GetItemById(instanceId);
                game.RemoveItem(item);
            }
        }

        public override string GetEventSpecialUnitId()
        {
            return "EasterSpecialUnitData";
        }

        public override long GetEventSpecialUnitNextShowAt(CoreGame game)
        {
            return 0L;
        }

        /// <summary>
        /// Places each known popup offer in a fixed share of the season: the first pet popup covers
        /// 0 to 33%, the second 33 to 66%, and the catch-up popup 66 to 95%. For a ten-day season
        /// (864000 s), the second popup starts 285120 s and ends 570240 s after the season start.
        /// Unknown ids keep both shares at zero, so start and end equal the season start. With no
        /// season loaded, both come out as 0.
        /// </summary>
        public override void GetPopUpOffersStartAndEnd(CoreGame game, string popupOfferId, out long startAt, out long endAt)
        {
            startAt = 0;
            endAt = 0;
            
            var liveEventSeasonData = game.liveEventManager.liveEventSeasonData;
            var startPercentile = SkyNum.Zero;
            var endPercentile = SkyNum.Zero;
            
            if (popupOfferId == "EventPopupEasterPet01")
            {
                startPercentile = SkyNum.Zero;
                endPercentile = SkyNumUtil.Percent(33);
            }
            else if (popupOfferId == "EventPopupEasterPet02")
            {
                startPercentile = SkyNumUtil.Percent(33);
                endPercentile = SkyNumUtil.Percent(66);
            }
            else if (popupOfferId == "EventPopupEasterCatchup")
            {
                startPercentile = SkyNumUtil.Percent(66);
                endPercentile = SkyNumUtil.Percent(95);
            }
            
            var seasonStartAt = liveEventSeasonData?.startAt ?? 0;
            var seasonDurationInSec = (liveEventSeasonData?.endAt ?? 0) - seasonStartAt;
    
            // The duration goes through double into SkyNum so the percentage multiply is done in
            // that numeric type before rounding back to seconds.
            startAt = seasonStartAt + ((SkyNum)(double)seasonDurationInSec * startPercentile).RoundToLong();
            endAt   = seasonStartAt + ((SkyNum)(double)seasonDurationInSec * endPercentile).RoundToLong();
        }
    }
}
