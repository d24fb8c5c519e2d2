/*
 * Sets up a planes-themed gacha live event on top of SkyLiveEventGachaController. It names the
 * event type, the token commodity and the assets, and supplies the gacha pool of two skins and
 * twelve decor items split into tiers. Generate turns the definition's Unix-second bounds into
 * DateTimeOffsets and builds two offer sets. The store spends tokens on 1 or 10 rolls, and the
 * daily specials grant tokens for an ad, acorns or gems. Both sets derive their ids from
 * GetEventId(startAt). The PlaneFoxSpecialUnitData unit is tied to BuffPlanes visit charges, which
 * set its selection multiplier and its next show time.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using I2.Loc;
using Miraren.Ads;
using System;
using System.Collections.Generic;
using Miraren;

namespace Miraren.TravellersCafe.AI
{
    public class SkyLiveEventPlanesGachaController : SkyLiveEventGachaController
    {
        private Dictionary<int, List<string>> decorIdListByTier;

        #region LiveEventController Interface
        
        public override LiveEventType GetEventType()
        {
            return LiveEventType.LIVE_EVENT_GACHA_PLANES;
        }

        /// <summary>
        /// Generate writes this same commodity straight into eventTokenType instead of calling this
        /// method, so the two must be changed together.
        /// </summary>
        public override SpecType GetEventTokenType()
        {
            return SpecType.COMMODITY_EVENT_TOKEN_6;
        }

        public override string GetDescription()
        {
            return ScriptLocalization.LiveEvent_GachaPlanes.Desc;
        }

        public override SkyAssetPrefab GetChestOpenIcon()
        {
            return new SkyAssetPrefab(AssetLoadType.Resource_Merge, "liveevent/gacha/planes/prefabs", "GachaPlanes_ChestIcon");
        }

        public override LiveEventSeasonData Generate(CoreGame game, LiveEventDefData defData)
        {
            LiveEventSeasonData eventData = new LiveEventSeasonData(defData)
            {
                eventTokenType = SpecType.COMMODITY_EVENT_TOKEN_6
            };
            
            // defData.startAt and endAt are read as Unix seconds, and FromUnixTimeSeconds gives
            // UTC offsets.
            DateTimeOffset startAt = DateTimeOffset.FromUnixTimeSeconds(defData.startAt);
            DateTimeOffset endAt   = DateTimeOffset.FromUnixTimeSeconds(defData.endAt);
            
            // The store covers the whole event window, while the specials set covers only the
            // current daily cycle.
            eventData.eventStore    = GenerateEventStore(game, startAt, endAt);
            eventData.eventOfferSet = GenerateEventOffer(game, startAt, endAt);

            return eventData;
        }
        
        /// <summary>
        /// Builds one row with a single-roll and a ten-roll offer, each paid in event tokens. The
        /// ten-roll costs 9000 against 10 × 1000 = 10000 for ten single rolls, a saving of 1000
        /// tokens.
        /// </summary>
        private SkySpecialOfferSet GenerateEventStore(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            string eventId     = GetEventId(startAt);
            string sp1Id       = eventId + "_GACHA_1";
            string sp2Id       = eventId + "_GACHA_10";
            string storeOfferId = eventId + "_EVENT_GACHA";

            // The event name is a literal cast to StringParamLoc, unlike GetDescription, which
            // reads ScriptLocalization.
            StringParamLoc eventName = (StringParamLoc)"Planes Please";

            // Single purchase: 1 roll for 1000 Planes
            SkySpecialOffer sp1 = new SkySpecialOffer
            {
                id              = sp1Id,
                name            = (StringParamLoc)"",
                desc            = (StringParamLoc)"",
                cost            = LootData.Chest.ChestEventTokenPlanes(1000),
                buy             = new[] { LootData.Chest.ChestEventGacha(eventId, 1) },
                maxPurchaseCount = -1,
                offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Resource_Merge,
                    "liveevent/gacha/planes/textures.hd",
                    "LiveEvent_GachaPlanes_Offer1"),
                bgColor   = new UnityEngine.Color(0.873f, 1f,    0.911f),
                textColor = new UnityEngine.Color(0f,     0.613f, 0.327f)
            };

            // Multi purchase: 10 rolls for 9000 Planes
            SkySpecialOffer sp2 = new SkySpecialOffer
            {
                id              = sp2Id,
                name            = (StringParamLoc)"",
                desc            = (StringParamLoc)"",
                cost            = LootData.Chest.ChestEventTokenPlanes(9000),
                buy             = new[] { LootData.Chest.ChestEventGacha(eventId, 10) },
                maxPurchaseCount = -1,
                offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Resource_Merge,
                    "liveevent/gacha/planes/textures.hd",
                    "LiveEvent_GachaPlanes_Offer2"),
                bgColor   = new UnityEngine.Color(0.873f, 1f,    0.911f),
                textColor = new UnityEngine.Color(0f,     0.613f, 0.327f)
            };

            // Only the first two slots of the row are filled; the other two are passed as null.
            SkySpecialOfferRow row = new SkySpecialOfferRow(sp1, sp2, null, null);

            return new SkySpecialOfferSet(storeOfferId, eventName, startAt, endAt, row, null, null);
        }
        
        /// <summary>
        /// Builds the daily specials row: a free or acorn offer and a gems offer, both paying out
        /// event tokens and both limited to the current cycle.
        /// </summary>
        private SkySpecialOfferSet GenerateEventOffer(CoreGame game, DateTimeOffset startAt, DateTimeOffset endAt)
        {
            string eventId = GetEventId(startAt);

            // The star total is rounded and compared with STORE_ADS_STARS_THRESHOLD below to pick
            // the free offer's cost.
            SkyNum starsCount = game.CountPerkValue(SpecType.COMMODITY_STARS);
            long starsVal = starsCount.RoundToLong();

            // Cycle runs 24 hours from the start of the current Los Angeles day,
            // clamped to event boundaries.
            DateTimeOffset cycleStart = ServerTimeSubManager.startOfDayInLA;
            // cycleEnd is taken from the LA day start before any clamping, so it is always that
            // day's start plus 24 hours unless endAt cuts it short. For example, an event starting
            // at 15:00 LA gets a first cycle from 15:00 to the next LA midnight. If the event ends
            // at 18:00 on its last day, that cycle ends at 18:00.
            DateTimeOffset cycleEnd = cycleStart.AddHours(24);
            if (cycleStart < startAt)
            {
                cycleStart = startAt;
            }

            if (cycleEnd > endAt)
            {
                cycleEnd = endAt;
            }

            // If GetMaxAcornAtStart returns 50, the acorn price of the free offer is 8 × 50 = 400
            // after RoundToLong.
            SkyNum directThreshold = 8 * game.liveEventManager.GetMaxAcornAtStart(game);

            string freeReqId  = eventId + "_EVENT_SPECIALS_FREE";
            string gemsReqId  = eventId + "_EVENT_SPECIALS_GEMS";
            string offerSetId = eventId + "_EVENT_SPECIALS";

            StringParamLoc eventName = (StringParamLoc)"Planes Please";

            // At or above the star threshold the offer costs acorns; below it, the cost is
            // watching an ad. boughtCount is read back from liveEventManager by id, so purchases
            // made earlier in the cycle carry over when the set is regenerated. The cap of 3 buys
            // gives up to 3 × 750 = 2250 tokens, enough for two single rolls. cdSec 86400 is 24
            // hours, matching the cycle length.
            SkySpecialOffer freeOffer = new SkySpecialOffer
            {
                id   = freeReqId,
                name = (StringParamLoc)"",
                desc = (StringParamLoc)"",
                cost = starsVal >= STORE_ADS_STARS_THRESHOLD
                    ? LootData.Chest.ChestAcorn(directThreshold.RoundToLong())
                    : LootData.Chest.ChestWatchAd(SkyAdsCategory.EVENT_SPECIALS_FREE),
                buy = new[]
                {
                    LootData.Chest.ChestEventTokenPlanes(750)
                },
                boughtCount = game.liveEventManager.GetBoughtCount(freeReqId),
                maxPurchaseCount = 3,
                cdUntil = cycleEnd.ToUnixTimeSeconds(),
                cdSec = 86400,
                offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Resource_Merge,
                    "liveevent/gacha/planes/textures.hd",
                    "LiveEvent_GachaPlanes_Offer1"),
                bgColor = new UnityEngine.Color(0.873f, 1f, 0.911f),
                textColor = new UnityEngine.Color(0f, 0.613f, 0.327f)
            };

            // Trades 500 gems for 5000 tokens with a cap of 2. Two buys give 10000 tokens, which
            // covers one ten-roll at 9000.
            SkySpecialOffer premiumOffer = new SkySpecialOffer
            {
                id   = gemsReqId,
                name = (StringParamLoc)"",
                desc = (StringParamLoc)"",
                cost = LootData.Chest.ChestGems(500),
                buy = new[]
                {
                    LootData.Chest.ChestEventTokenPlanes(5000)
                },
                boughtCount = game.liveEventManager.GetBoughtCount(gemsReqId),
                maxPurchaseCount = 2,
                cdUntil = cycleEnd.ToUnixTimeSeconds(),
                cdSec = 86400,
                offerIconSprite = new SkyAssetSprite(SkyAssetSprite.AssetLoadType.Resource_Merge,
                    "liveevent/gacha/planes/textures.hd",
                    "LiveEvent_GachaPlanes_Offer2"),
                bgColor = new UnityEngine.Color(0.873f, 1f, 0.911f),
                textColor = new UnityEngine.Color(0f, 0.613f, 0.327f)
            };

            SkySpecialOfferRow row = new SkySpecialOfferRow(freeOffer, premiumOffer, null, null);

            // The set uses the clamped cycle bounds, so it never shows outside the event window.
            return new SkySpecialOfferSet(offerSetId, eventName, cycleStart, cycleEnd, row, null, null);
        }

        /// <summary>
        /// Returns null instead of an empty array when the rounded star count is below the unlock
        /// level. Otherwise the fox is the only eligible unit.
        /// </summary>
        public override string[] GetEligibileSpecialUnits(CoreGame game)
        {
            if (game.CountPerkValue(SpecType.COMMODITY_STARS).RoundToInt() < GetEventUnlocksAtStars(game))
            {
                return null;
            }

            return new[]
            {
                "PlaneFoxSpecialUnitData"
            };
        }

        /// <summary>
        /// Units other than the fox keep a neutral weight of 1. The fox gets 0 unless the manager's
        /// current event is an active event of this type.
        /// </summary>
        public override float GetChooseSpecialUnitMultiplier(CoreGame game, string unitId)
        {
            if (unitId != "PlaneFoxSpecialUnitData")
            {
                return 1f;
            }

            LiveEventDefData eventData = LiveEventDefData.GetById(game.liveEventManager.liveEventId);
            if (eventData == null || eventData.eventType != GetEventType() || !eventData.IsActive())
            {
                return 0f;
            }

            // The visit charge count from BuffPlanes drives the weight through the points (0,0),
            // (1,2), (2,4) and (3,20). One charge gives 2, two give 4 and three give 20, so a full
            // third charge makes the fox far more likely than a second one.
            int visits = (BuffLibrary.GetBuffById("BuffPlanes") as BuffPlanes).RefreshAndGetVisitCharges(game);

            return MathUtil.GetInterpolationValue(
                new[]
                {
                    new UnityEngine.Vector2(0f, 0f),
                    new UnityEngine.Vector2(1f, 2f),
                    new UnityEngine.Vector2(2f, 4f),
                    new UnityEngine.Vector2(3f, 20f)
                }, visits);
        }
        #endregion

        #region LiveEventGachaController Interface

        protected override SkyAssetPrefab GetNotificationViewPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Resource_Merge, "liveevent/gacha/planes/prefabs",
                "LiveEventButtonView_GachaPlanes");
        }

        public override SkyAssetPrefab GetOverlayPrefab()
        {
            return new SkyAssetPrefab(AssetLoadType.Resource_Merge, "liveevent/gacha/planes/prefabs",
                "LiveEventGachaOverlay_Planes");
        }

        /// <summary>
        /// Skin ids that the gacha pool can award for this event.
        /// </summary>
        protected override List<string> CreateGachaSkinIds()
        {
            return new List<string>
            {
                "ChefLegoSkinData",
                "MusicianLegoSkinData"
            };
        }

        /// <summary>
        /// Groups the decor ids by the tier number paired with each one. Each of tiers 1, 2 and 3
        /// ends up with four ids.
        /// </summary>
        protected override Dictionary<int, List<string>> CreateGachaDecorIdListByTier()
        {
            Dictionary<int, List<string>> decorIdListByTier = new Dictionary<int, List<string>>();

            foreach (var item in new Dictionary<string, int>
                     {
                         { "CafeTable1LegoDecorData", 1 },
                         { "CafeTable4LegoDecorData", 1 },
                         { "CafeHangingLightsLegoDecorData", 1 },
                         { "CafeMenuLegoDecorData", 1 },
                         { "CafeTable2LegoDecorData", 2 },
                         { "CafeTable5LegoDecorData", 2 },
                         { "CafeMatLegoDecorData", 2 },
                         { "CafeDessertLegoDecorData", 2 },
                         { "CafeTable3LegoDecorData", 3 },
                         { "CafeTable6LegoDecorData", 3 },
                         { "CafeBeverageLegoDecorData", 3 },
                         { "CafeCampfireLegoDecorData", 3 }
                     })
            {
                int tier = item.Value;
                // A tier's list is created the first time that tier appears. Without this guard,
                // the indexer below would throw KeyNotFoundException.
                if (!decorIdListByTier.ContainsKey(tier))
                {
                    decorIdListByTier.Add(tier, new List<string>());
                }

                decorIdListByTier[tier].Add(item.Key);
            }

            return decorIdListByTier;
        }

        /// <summary>
        /// Returns null for every lifetimeCount, so this event sets no special roll chest.
        /// </summary>
        protected override LootData.Chest GetGachaRollOverride(CoreGame game, int lifetimeCount)
        {
            return null;
        }
        #endregion

        #region LiveEventController Interface

        /// <summary>
        /// Must match the id that GetEligibileSpecialUnits and GetChooseSpecialUnitMultiplier check
        /// for.
        /// </summary>
        public override string GetEventSpecialUnitId()
        {
            return "PlaneFoxSpecialUnitData";
        }

        /// <summary>
        /// Returns 0 while a visit charge is available; otherwise it returns the time BuffPlanes
        /// reports for the next charge.
        /// </summary>
        public override long GetEventSpecialUnitNextShowAt(CoreGame game)
        {
            BuffPlanes buffPlanes = BuffLibrary.GetBuffById("BuffPlanes") as BuffPlanes;
            if (buffPlanes.RefreshAndGetVisitCharges(game) > 0)
            {
                return 0L;
            }

            return buffPlanes.GetNextChargeAt(game);
        }
        #endregion
    }
}
