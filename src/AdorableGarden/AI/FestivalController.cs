/*
 * Defines the shared base for festival controllers and a static cache that makes one instance per
 * festival type, created by reflection on first lookup by type or by currency. Subclasses supply
 * the festival's assets, ids and currency. The base runs two timed mechanics. One is a bear helper
 * with daily drop charges, a click cooldown and AFK currency that builds up by the minute. The
 * other is a special guest with regenerating charges and a chance that rises with each non-guest
 * summon. Persistent values live in game.festivalManager, either its data store or its
 * bearCurrency and specialGuest records; the bear's readiness flag and unit state reference live
 * on the cached instance. Callers must run RefreshBearCurrency before reading accrued currency,
 * and GetSpecialGuestCharges refreshes charges before it returns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Util;
using Miraren.Numeric;
using Miraren.SkyStore;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Every caller of GetFestivalController gets the same cached instance per FestivalType, so
    /// instance fields such as the bear readiness flag and the cached sprites stay set across
    /// calls.
    /// </summary>
    public abstract class FestivalController
    {
        /// <summary>
        /// Filled lazily by GetCurrencySprite; null means the sprite has not been fetched yet, or
        /// its fetch returned null.
        /// </summary>
        protected SkyAssetSprite CurrencySprite_Small;
        protected SkyAssetSprite CurrencySprite_Large;
        /// <summary>
        /// Set on the first GetCurrencyText call and reused after that.
        /// </summary>
        protected string CurrencyText;

        public const int BEAR_CURRENCY_PER_DROP = 10;
        /// <summary>
        /// Bounds on the number of item boxes per bear drop; OnClickBearDropCurrency passes
        /// BEAR_MAX_DROP + 1 as the upper argument of rng.Range.
        /// </summary>
        public const int BEAR_MIN_DROP = 10;
        public const int BEAR_MAX_DROP = 30;
        /// <summary>
        /// Restored into KEY_BEAR_CHARGES by each daily reset in RefreshBearStatus, and used as the
        /// default when OnUpdate_CheckBearClicked reads the charges.
        /// </summary>
        public const int BEAR_DAILY_DROP_TIMES = 3;

        /// <summary>
        /// Unix seconds of the last daily charge reset, stored through festivalManager's data
        /// store.
        /// </summary>
        const string KEY_BEAR_LAST_REFRESH_AT = "BEAR_LAST_REFRESH_AT";
        /// <summary>
        /// Bear drops left in the current day; decremented on each drop and floored at zero.
        /// </summary>
        const string KEY_BEAR_CHARGES = "BEAR_CHARGES";
        /// <summary>
        /// Unix seconds before which the bear cannot become ready again after a drop.
        /// </summary>
        const string KEY_BEAR_NEXT_CLAIM_AT = "BEAR_NEXT_CLAIM_AT";
        
        /// <summary>
        /// Holds the readiness value most recently broadcast, so ModelEventFestBearStateChanged
        /// fires only on transitions. It is not kept in the data store and starts false for each
        /// new instance.
        /// </summary>
        bool isBearReadyToClaimState;
        /// <summary>
        /// Assigned by SetBearReadyToDropState; OnUpdate_CheckBearClicked polls its isClicked flag
        /// every frame.
        /// </summary>
        UnitStateFestBearReadyToDrop unitStateBearReadyToDrop;
        
        public abstract string GetFestivalName();

        public abstract FestivalType GetSupportedFestival();

        public abstract string[] GetHouseTemplateIds();

        public abstract SpecType GetFestivalCurrency();

        public abstract string GetFestivalSpecialGuestTemplateId();

        public abstract string GetFestivalItemTemplateId();

        public abstract SkyAssetPrefab GetHudIconPrefab();

        public abstract SkyAssetPrefab GetEventViewPrefab();
        
        public abstract SkyAssetPrefab GetUnitHudIconPrefab();

        public abstract SkyAssetPrefab GetMamaBearReadyToDropIconPrefab();

        public abstract SkyAssetPrefab GetLastChanceWarningDialogPrefab();

        protected abstract AssetData GetTextSpriteAsset();
        
        /// <summary>
        /// Called by GetCurrencySprite for Small and Large icons whenever the cached sprite for
        /// that size is still null.
        /// </summary>
        protected abstract SkyAssetSprite HandleGetCurrencySprite(ChestIconType iconType);

        // --------- Special Guest Begin

        public abstract void OnSpecialGuestClicked(GardenLogicContext context, Unit unit);

        public abstract void OnSpecialGuestConfirmed(GardenLogicContext context, Unit unit, bool isAccept);

        public abstract UnitStateFestMiniGame GenerateSpecialGuestState(GardenLogicContext context);

        /// <summary>
        /// Filled lazily by GetFestivalController and GetFestivalControllerByCurrency; entries are
        /// never removed.
        /// </summary>
        static Dictionary<FestivalType, FestivalController> controllers = new Dictionary<FestivalType, FestivalController>();

        /// <summary>
        /// Each concrete type is created with Activator.CreateInstance, so it needs a parameterless
        /// constructor. A FestivalType missing from this map makes GetFestivalController throw.
        /// </summary>
        static Dictionary<FestivalType, Type> eventTypeToControllerType =
            new Dictionary<FestivalType, Type> {
                {
                    FestivalType.Valentine,
                    typeof(FestivalValentineController)
                },
                {
                    FestivalType.Spring,
                    typeof(FestivalSpringController)
                },
                {
                    FestivalType.Easter,
                    typeof(FestivalEasterController)
                },
                {
                    FestivalType.MothersDay,
                    typeof(FestivalMothersDayController)
                },
                {
                    FestivalType.Pride,
                    typeof(FestivalPrideController)
                },
                {
                    FestivalType.Summer,
                    typeof(FestivalSummerController)
                },
                {
                    FestivalType.School,
                    typeof(FestivalSchoolController)
                },
                {
                    FestivalType.Fall,
                    typeof(FestivalFallController)
                },
                {
                    FestivalType.Spooky,
                    typeof(FestivalSpookyController)
                },
                {
                    FestivalType.Lantern,
                    typeof(FestivalLanternController)
                },
                {
                    FestivalType.Winter,
                    typeof(FestivalWinterController)
                },
                {
                    FestivalType.NewYear,
                    typeof(FestivalNewYearController)
                },
                
            };

        /// <summary>
        /// Returns null when festivalManager.eventId has no FestivalDef; otherwise it defers to
        /// GetFestivalController, which throws for unmapped types.
        /// </summary>
        public static FestivalController GetCurFestivalController(BaseGame game)
        {
            var eventDef = FestivalDef.GetById(game.festivalManager.eventId);
            if (eventDef == null)
            {
                return null;
            }

            return GetFestivalController(eventDef.eventType);
        }

        /// <summary>
        /// The first call for a type creates and caches its controller, and later calls return that
        /// instance. For example, the first Spring lookup builds a FestivalSpringController and
        /// every later Spring lookup reuses it.
        /// </summary>
        public static FestivalController GetFestivalController(FestivalType eventType)
        {
            if (!controllers.ContainsKey(eventType))
            {
                if (!eventTypeToControllerType.ContainsKey(eventType))
                {
                    throw new UnityException(
                        $"[FestivalController].GetActiveFestivalController Unsupported Type: {eventType}");
                }
                else
                {
                    var controller = (FestivalController)Activator.CreateInstance(eventTypeToControllerType[eventType]);
                    controllers.Add(eventType, controller);
                }
            }

            if (!controllers.ContainsKey(eventType))
            {
                throw new UnityException(
                    $"[FestivalController].GetActiveFestivalController Unsupported Type: {eventType}");
            }

            return controllers[eventType];
        }

        /// <summary>
        /// Throws unless specType is a festival resource. It checks cached controllers first, then
        /// creates uncached ones in map order and returns the first whose currency matches. It
        /// throws if none match.
        /// </summary>
        public static FestivalController GetFestivalControllerByCurrency(SpecType specType)
        {
            if (!specType.IsFestivalResource())
            {
                throw new UnityException(
                    $"[FestivalController].GetFestivalControllerByCurrency not a valid specType [{specType}]");
            }

            foreach (var kv in controllers)
            {
                if (kv.Value.GetFestivalCurrency() == specType)
                {
                    return kv.Value;
                }
            }

            // Types already cached were checked by the first loop, so only newly created instances
            // are tested here. Instances created before a match stay in the cache.
            foreach (var kv in eventTypeToControllerType)
            {
                var controllerType = kv.Value;
                if (!controllers.ContainsKey(kv.Key))
                {
                    var controller = (FestivalController)Activator.CreateInstance(controllerType);
                    controllers.Add(kv.Key, controller);

                    if (controller.GetFestivalCurrency() == specType)
                    {
                        return controller;
                    }
                }
            }

            // normalled should not reach this line
            throw new UnityException($"[FestivalController].GetFestivalControllerByCurrency No controller match [{specType}]");
        }
        
        /// <summary>
        /// Summon chance indexed by countSinceLastSummon. The values rise with each index and reach
        /// 1 at the last entry, index 11. GetSpecialGuestChance clamps the index into this range.
        /// </summary>
        static float[] specialGuestChanceByRolls = new[]
        {
            0.05f,
            0.065651625f,
            0.08620271f,
            0.113186955f,
            0.14861815f,
            0.19514044f,
            0.25622573f,
            0.3364327f,
            0.44174704f,
            0.5800282f,
            0.7615958f,
            1f
        };
        // --------- Bear Begin

        public virtual IdleNum GetMaxBearStoredCurrency()
        {
            // Cap on accrued AFK bear currency. A value of zero or less makes RefreshBearCurrency
            // zero the stash and stop accrual.
            return new IdleNum(1000);
        }

        public virtual IdleNum GetBearCurrencyPerMin()
        {
            // Credited once for each full minute counted in RefreshBearCurrency.
            return new IdleNum(1);
        }

        public virtual void OnUpdate(HouseLogicContext context, float deltaTime)
        {
            // Runs every frame so a click on the ready bear is handled promptly.
            OnUpdate_CheckBearClicked(context);
        }

        public virtual void OnUpdateFourFPS(HouseLogicContext context, float deltaTime)
        {
            // The readiness checks read the data store and store offers, so they run on the slower
            // tick instead of every frame.
            RefreshBearStatus(context);
        }

        /// <summary>
        /// True when UnlockLevel is positive or FestivalLevelUnlock is above 2. For example,
        /// UnlockLevel 0 with FestivalLevelUnlock 3 gives true, and 0 with 2 gives false.
        /// </summary>
        public bool IsFestivalUnlocked(LogicContext context)
        {
            var unlockLevel = context.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.UnlockLevel);

            var festivalLevelUnlock = context.game.playerStatsManager.GetPlayerStat<int>(PlayerStat.FestivalLevelUnlock);
            return unlockLevel > 0 || festivalLevelUnlock > 2;
        }

        /// <summary>
        /// Registers a hidden resource view for the festival currency and adds the text sprite
        /// asset; ViewOnFestivalEnd removes both, so the two calls are meant to pair.
        /// </summary>
        public virtual void ViewOnFestivalStart(GardenLogicContext context, string festivalId)
        {
            var festivalCurrency = GetFestivalCurrency();
            context.View.GetSubView<ResourcesSubView>().AddOrGetHiddenResourceView(festivalCurrency);

            ViewUIUtil.AddTextSpriteAsset(GetTextSpriteAsset());
        }

        public virtual void ViewOnFestivalEnd(GardenLogicContext context, string festivalId)
        {
            var festivalCurrency = GetFestivalCurrency();
            context.View.GetSubView<ResourcesSubView>().RemoveHiddenResourceView(festivalCurrency);
            
            ViewUIUtil.RemoveTextSpriteAsset(GetTextSpriteAsset());
        }

        /// <summary>
        /// Both overlay open and close write the current server time to the same key, so
        /// GetLastEventOverlayOpenAt returns the time of whichever ran last.
        /// </summary>
        public void OnEventOverlayOpen(BaseGame game)
        {
            game.festivalManager.SetDataStoreValue("FestivalOverlayLastSeenAt",
                ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }

        public void OnEventOverlayClose(BaseGame game)
        {
            game.festivalManager.SetDataStoreValue("FestivalOverlayLastSeenAt",
                ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
        }

        /// <summary>
        /// Returns 0 when neither overlay callback has stored a time yet.
        /// </summary>
        public long GetLastEventOverlayOpenAt(BaseGame game)
        {
            return game.festivalManager.GetDataStoreValue("FestivalOverlayLastSeenAt",
                0L);
        }

        /// <summary>
        /// Caches each size's sprite on first use. Because the cache is filled through ??, a null
        /// result is not stored and is fetched again on the next call. Other icon types return null
        /// without calling the subclass.
        /// </summary>
        public SkyAssetSprite GetCurrencySprite(ChestIconType iconType)
        {
            switch (iconType)
            {
                case ChestIconType.Small:
                    return CurrencySprite_Small ?? (CurrencySprite_Small = HandleGetCurrencySprite(iconType));
                case ChestIconType.Large:
                    return CurrencySprite_Large ?? (CurrencySprite_Large = HandleGetCurrencySprite(iconType));
                default:
                    return null;
            }
        }

        public string GetCurrencyText()
        {
            // Rich-text sprite tag for an inline icon named FestIcon, built once and reused.
            return CurrencyText ?? (CurrencyText = "<sprite name=\"FestIcon\">");
        }

        /// <summary>
        /// The base has no daily offers and returns null, so callers must accept null.
        /// </summary>
        public virtual SkySpecialOfferSetBase[] GenerateEventDailyOffers(GardenLogicContext context)
        {
            return null;
        }

        /// <summary>
        /// Checks in order: daily reset, remaining charges, bear skin purchased, cooldown. The
        /// first failing check returns early and broadcasts false only if the bear was ready.
        /// Passing every check broadcasts true only on a false-to-true change.
        /// </summary>
        public virtual void RefreshBearStatus(HouseLogicContext context)
        {
            var lastRefreshAt = context.Game.festivalManager.GetDataStoreValue(KEY_BEAR_LAST_REFRESH_AT, 0L);
            var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // 86400 seconds is one day. The stored refresh time is the start-of-day value rather
            // than now, so the next reset is measured from that day boundary. Since lastRefreshAt
            // defaults to 0, the first call always resets.
            if (now - lastRefreshAt >= 86400)
            {
                context.Game.festivalManager.SetDataStoreValue(KEY_BEAR_CHARGES, BEAR_DAILY_DROP_TIMES);
                context.Game.festivalManager.SetDataStoreValue(KEY_BEAR_LAST_REFRESH_AT, ServerTimeSubManager.startOfDayInLA.ToUnixTimeSeconds());
            }

            // Charges default to 0 when unset, but the reset above always writes the key on the
            // first call.
            if (context.Game.festivalManager.GetDataStoreValue(KEY_BEAR_CHARGES, 0) <= 0)
            {
                if (isBearReadyToClaimState)
                {
                    isBearReadyToClaimState = false;
                    context.Game.ModelEventFestBearStateChanged?.Invoke(
                        EventDataPool.instance.GetModelEventFestBearStateChangedData(isBearReadyToClaimState)
                    );
                }
                return;
            }
            
            // A purchase count of zero or below for this festival's bear skin offer means the bear
            // cannot drop.
            var bearGenerator = SkyOfferFestivalGenerator.GetGenerator<SkyOfferFestivalBearSkinGenerator>(GetSupportedFestival());
            var bearOfferId = bearGenerator.GetOfferId();
            var bearOffer = context.Game.storeManager.skyStoreData.GetOfferSetByOfferId(bearOfferId);
            
            // No skin unlocked
            if (context.Game.festivalManager.GetPurchaseCount(bearOfferId) <= 0)
            {
                if (isBearReadyToClaimState)
                {
                    isBearReadyToClaimState = false;
                    context.Game.ModelEventFestBearStateChanged?.Invoke(
                        EventDataPool.instance.GetModelEventFestBearStateChangedData(isBearReadyToClaimState)
                    );
                }
                return;
            }

            // Cool Down has not passed
            if (context.Game.festivalManager.GetDataStoreValue(KEY_BEAR_NEXT_CLAIM_AT, 0L) > now)
            {
                // Reached while KEY_BEAR_NEXT_CLAIM_AT is in the future; its default of 0 means no
                // cooldown.
                if (isBearReadyToClaimState)
                {
                    isBearReadyToClaimState = false;
                    context.Game.ModelEventFestBearStateChanged?.Invoke(
                        EventDataPool.instance.GetModelEventFestBearStateChangedData(isBearReadyToClaimState)
                    );
                }
                return;
            }
            
            
            // Because the event fires only on this transition, running the check every tick does
            // not repeat it.
            if (!isBearReadyToClaimState)
            {
                isBearReadyToClaimState = true;
                context.Game.ModelEventFestBearStateChanged?.Invoke(
                    EventDataPool.instance.GetModelEventFestBearStateChangedData(isBearReadyToClaimState)
                );
            }
        }

        /// <summary>
        /// Static, so callers may pass a null controller. It finds the bear unit by template id and
        /// does nothing when the id is zero or below. Turning readiness off clears any unit state;
        /// turning it on installs a ready-to-drop state and records it on the controller.
        /// </summary>
        public static void SetBearReadyToDropState(FestivalController controller, GardenLogicContext context, bool isReadyToDrop)
        {
            var unitId = context.Game.GetUnitIdByTemplateId("MamaBear001GuestUnitTemplate");
            if (unitId <= 0)
            {
                return;
            }

            var unit = context.Game.GetUnit(unitId);
            if (!isReadyToDrop)
            {
                if (unit.unitState != null)
                {
                    // This clears whatever state the unit has, not only a ready-to-drop state.
                    unit.SetUnitState(null);
                    if (controller != null)
                    {
                        controller.unitStateBearReadyToDrop = null;
                    }
                }
                return;
            }

            // An existing ready-to-drop state is kept, so the controller's reference and its
            // isClicked flag stay valid.
            if (unit.unitState == null || !(unit.unitState is UnitStateFestBearReadyToDrop))
            {
                var unitState = new UnitStateFestBearReadyToDrop();
                unit.SetUnitState(unitState);
                if (controller != null)
                {
                    controller.unitStateBearReadyToDrop = unitState;
                }
            }
        }

        /// <summary>
        /// Handles a click recorded on the ready-to-drop unit state. It returns at once when no
        /// state is tracked or the state has not been clicked.
        /// </summary>
        public virtual void OnUpdate_CheckBearClicked(HouseLogicContext context)
        {
            if (unitStateBearReadyToDrop == null || !unitStateBearReadyToDrop.isClicked)
            {
                return;
            }
            
            // The flag is cleared first so a single click is handled only once.
            unitStateBearReadyToDrop.isClicked = false;
            
            var bearGenerator = SkyOfferFestivalGenerator.GetGenerator<SkyOfferFestivalBearSkinGenerator>(GetSupportedFestival());
            var bearOfferId = bearGenerator.GetOfferId();

            // No skin unlocked
            if (context.Game.festivalManager.GetPurchaseCount(bearOfferId) <= 0)
            {
                // Without the purchased skin, the click opens the purchase popup and spends no
                // charge or cooldown.
                var offer = context.Game.storeManager.skyStoreData.GetOfferById(bearOfferId);
                View.ViewStoreUtil.OpenPopupView(context.Game, context.View, offer);
            }
            else
            {
                // The drop event goes out first, then readiness is broadcast as false, a charge is
                // spent and the cooldown is set.
                context.Game.ModelEventFestBearDropCurrency?.Invoke(
                    EventDataPool.instance.GetModelEventFestBearDropCurrencyData()
                );
                isBearReadyToClaimState = false;
                context.Game.ModelEventFestBearStateChanged?.Invoke(
                    EventDataPool.instance.GetModelEventFestBearStateChangedData(isBearReadyToClaimState)
                );

                // For example, 3 charges become 2; Mathf.Max keeps the stored count from going
                // below zero.
                var charges = context.Game.festivalManager.GetDataStoreValue(KEY_BEAR_CHARGES, BEAR_DAILY_DROP_TIMES);
                context.Game.festivalManager.SetDataStoreValue(KEY_BEAR_CHARGES, Mathf.Max(0, charges - 1));

                // 4 to 15 mins, determined randomly
                var nextClaimingAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() + context.Game.rng.Range(4 * 60, 15 * 60);
                // The cooldown length is rng.Range(240, 900) seconds added to the current server
                // time.
                context.Game.festivalManager.SetDataStoreValue(KEY_BEAR_NEXT_CLAIM_AT, nextClaimingAt);
                // The immediate recheck sees the new cooldown or zero charges. Since the flag is
                // already false, it broadcasts nothing more.
                RefreshBearStatus(context);
            }
        }

        /// <summary>
        /// Drops count item boxes worth count * 15 festival currency in total. For example, count
        /// 12 gives 180 currency spread over 12 target positions. The boxes fly from the bear's
        /// coin source point on LoungeFloorDef to random spots in the overflow coin placement.
        /// </summary>
        public virtual void OnClickBearDropCurrency(GardenGame game, GardenGameView view)
        {
            // Drop Festival Coins
            var count = game.rng.Range(BEAR_MIN_DROP, BEAR_MAX_DROP + 1);
            // The same chest is passed as both the loot and originalReward.
            var tmpLootChest = new LootChest(GetFestivalCurrency(), new IdleNum(count * 15));
            
            var gardenView = view.GetSubView<GardenSubView>().GardenView;
            var srcPos = gardenView.GetFloorView("LoungeFloorDef")
                .GetPlacementPoint(LoungeFloorDef.GetMamaBearCoinSourcePlacementId()).GetPositionInWorldSpace();
            var destPt = gardenView.GetPlacementPoint("LoungeFloorDef",
                LoungeFloorDef.GetOverflowCoinPlacementId());
            var roomPositions = new List<Vector2>();
            for (var i = 0; i < count; i++)
            {
                // The destination placement point is used as a PlacementRect; each box gets its
                // own random room position inside it.
                var roomPos = (destPt as PlacementRect).GetRandomPosInRoomPos();
                roomPositions.Add(roomPos);
            }
            GardenGameExt.DropItemBoxMulti(game, GetFestivalItemTemplateId(),
                "LoungeFloorDef",
                tmpLootChest, 
                originalReward: tmpLootChest, fromWorldPos: srcPos,
                toRoomPosList: roomPositions
            );
        }

        /// <summary>
        /// Keeps the bear unit's AFK reward state in step with bearCurrency.cachedValue. A zero
        /// value clears only an existing reward state. A positive value installs a fresh reward
        /// state when the unit has none, or when its cached value differs.
        /// </summary>
        public virtual void SetBearUnitState(GardenLogicContext context)
        {
            var unitId = context.Game.GetUnitIdByTemplateId("MamaBear001GuestUnitTemplate");
            if (unitId <= 0)
            {
                return;
            }

            var unit = context.Game.GetUnit(unitId);
            var bearCurrency = context.Game.festivalManager.bearCurrency.cachedValue;
            // Other states, such as ready-to-drop, are left alone when the value is zero.
            if (bearCurrency.isZero && unit.unitState is UnitStateFestAFKBearReward)
            {
                unit.SetUnitState(null);
                return;
            }

            if (bearCurrency > IdleNum.zero)
            {
                if (!(unit.unitState is UnitStateFestAFKBearReward rewardState) || rewardState.cachedValue != bearCurrency)
                {
                    unit.SetUnitState(
                        new UnitStateFestAFKBearReward
                        {
                            specType = GetFestivalCurrency(),
                            maxValue = GetMaxBearStoredCurrency(),
                            cachedValue = bearCurrency
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Accrues AFK currency in whole minutes and caps it at the maximum. For example, with
        /// cdStartAt 1000 and now 1150, 2 minutes are credited and cdStartAt moves to 1120; the
        /// leftover 30 seconds carry into the next call.
        /// </summary>
        public virtual void RefreshBearCurrency(HouseLogicContext context)
        {
            if (GetMaxBearStoredCurrency() <= IdleNum.zero)
            {
                // -1 marks accrual as not started; the next call with a positive maximum restarts
                // the timer from now with zero currency.
                context.Game.festivalManager.bearCurrency.cdStartAt = -1;
                context.Game.festivalManager.bearCurrency.cachedValue = IdleNum.zero;
                return;
            }
            
            if (context.Game.festivalManager.bearCurrency.cdStartAt < 0)
            {
                context.Game.festivalManager.bearCurrency.cdStartAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                context.Game.festivalManager.bearCurrency.cachedValue = IdleNum.zero;
            }

            // Integer division drops partial minutes, which stay in the gap between cdStartAt and
            // now.
            var claimableMinutes = (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() - context.Game.festivalManager.bearCurrency.cdStartAt) / 60;
            if (claimableMinutes <= 0)
            {
                return;
            }

            var cachedValue = context.Game.festivalManager.bearCurrency.cachedValue;
            var newCurrencyValue = IdleNumUtil.Min(cachedValue + claimableMinutes * GetBearCurrencyPerMin(), GetMaxBearStoredCurrency());
            context.Game.festivalManager.bearCurrency.cachedValue = newCurrencyValue;
            // The timer advances by the counted minutes even when the cap clipped the gain, so
            // time spent at the cap is not banked.
            context.Game.festivalManager.bearCurrency.cdStartAt += (claimableMinutes * 60);

            // At the cap the value stops changing, so no further change events fire.
            if (newCurrencyValue != cachedValue)
            {
                context.Game.ModelFestivalAFKResourceChanged?.Invoke(
                    EventDataPool.instance.GetModelFestivalAFKResourceChangedData(GetFestivalCurrency(), cachedValue, newCurrencyValue)
                );
            }
        }

        /// <summary>
        /// Accrues first so the claim includes minutes since the last refresh. It throws when
        /// nothing is claimable, so callers must check the value before claiming.
        /// </summary>
        public virtual void ClaimBearCurrency(HouseLogicContext context)
        {
            RefreshBearCurrency(context);
            var cachedValue = context.Game.festivalManager.bearCurrency.cachedValue;
            if (cachedValue <= IdleNum.zero)
            {
                throw new UnityException("[FestivalController].ClaimBearCurrency Nothing to claim!");
            }
            var lootChest = new LootChest(GetFestivalCurrency(), cachedValue);
            context.Game.GrantLoot(lootChest, AnalyticsSource.AFKResource);
            context.Game.festivalManager.bearCurrency.cachedValue = IdleNum.zero;
            // When the claimed amount was within one of the cap, the timer restarts from now and
            // the partial minute left by RefreshBearCurrency is dropped.
            if (IdleNumUtil.Abs(cachedValue - GetMaxBearStoredCurrency()) < IdleNum.one)
            {
                context.Game.festivalManager.bearCurrency.cdStartAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            }
            context.Game.ModelFestivalAFKResourceChanged?.Invoke(
                EventDataPool.instance.GetModelFestivalAFKResourceChangedData(GetFestivalCurrency(), cachedValue, IdleNum.zero)
            );
        }

        /// <summary>
        /// Opens the store popup for this festival's bear skin offer whatever the purchase state.
        /// </summary>
        public virtual void OnClaimBearRequested(HouseLogicContext context)
        {
            var bearGenerator = SkyOfferFestivalGenerator.GetGenerator<SkyOfferFestivalBearSkinGenerator>(GetSupportedFestival());
            var bearOfferId = bearGenerator.GetOfferId();
            var offer = context.Game.storeManager.skyStoreData.GetOfferById(bearOfferId);
            View.ViewStoreUtil.OpenPopupView(context.Game, context.View, offer);
        }

        // --------- Bear End

        public virtual long GetFestivalSpecialGuestNextShowAt(BaseGame game)
        {
            // A return of 0 means a charge is ready now. Otherwise the result equals
            // chargeCDStartAt plus the charge cooldown. For example, a start of 1000 with a
            // cooldown of 10800 gives 11800.
            if (GetSpecialGuestCharges(game) > 0)
            {
                return 0;
            }

            var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            var timeSinceLastCharge = now - game.festivalManager.specialGuest.chargeCDStartAt;
            var timeRemainForFullCharge = GetSpecialGuestChargeCD() - timeSinceLastCharge;
            var toShowTimeStamp = now + timeRemainForFullCharge;

            return toShowTimeStamp;
        }

        public virtual int GetSpecialGuestMaxCharges()
        {
            // Charges stop regenerating once this count is reached.
            return 4;
        }

        public virtual int GetSpecialGuestChargeCD()
        {
            // 10800 seconds of cooldown per regenerated charge.
            return 3 * 60 * 60;
        }

        /// <summary>
        /// Adds one charge per full cooldown elapsed since chargeCDStartAt and advances the start
        /// by the time counted, so any remainder carries over. For example, start 0, now 25000,
        /// cooldown 10800 and 1 charge give 2 new charges, 3 in total, and a start of 21600. At the
        /// maximum it returns early and leaves the start unchanged.
        /// </summary>
        public void RefreshSpecialGuestCharges(BaseGame game)
        {
            var maxCharges = GetSpecialGuestMaxCharges();
            var chargeCD = GetSpecialGuestChargeCD();
            var specialGuest = game.festivalManager.specialGuest;
            if (specialGuest.charges >= maxCharges)
            {
                return;
            }

            var numCharge = (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() -
                             specialGuest.chargeCDStartAt) / chargeCD;
            if (numCharge > maxCharges)
            {
                numCharge = maxCharges;
            }

            // The elapsed time is negative when chargeCDStartAt lies ahead of server time;
            // clamping keeps the refresh from removing charges.
            if (numCharge < 0)
            {
                numCharge = 0;
            }

            // The start still advances by the full numCharge cooldowns even when the clamp throws
            // away some of those charges.
            specialGuest.charges = Mathf.Clamp(specialGuest.charges + (int)numCharge, 0, maxCharges);
            specialGuest.chargeCDStartAt += numCharge * chargeCD;
        }

        /// <summary>
        /// Refreshes before reading, so this getter can change the stored charges and start time.
        /// </summary>
        public int GetSpecialGuestCharges(BaseGame game)
        {
            RefreshSpecialGuestCharges(game);
            return game.festivalManager.specialGuest.charges;
        }

        /// <summary>
        /// Returns 0 when no charge is left. Otherwise it returns the table entry at
        /// countSinceLastSummon, clamped into the table's range. For example, a count of 3 gives
        /// 0.113186955 and a count of 20 gives 1.
        /// </summary>
        public float GetSpecialGuestChance(BaseGame game)
        {
            if (GetSpecialGuestCharges(game) <= 0)
            {
                return 0f;
            }

            var additionalRolls = game.festivalManager.specialGuest.countSinceLastSummon;
            if (additionalRolls <= 0)
            {
                return specialGuestChanceByRolls[0];
            }

            if (additionalRolls >= specialGuestChanceByRolls.Length)
            {
                return specialGuestChanceByRolls[^1];
            }

            return specialGuestChanceByRolls[additionalRolls];
        }

        /// <summary>
        /// Updates the summon counter. A special guest summon lowers the counter to 6 if it is
        /// higher; any other unit adds one, guarded against int overflow. When no charges remain
        /// afterwards, the counter is clamped into 0 to 10.
        /// </summary>
        public void OnSpecialGuestSummoned(GardenLogicContext context, long unitInstanceId)
        {
            if (!IsFestivalUnlocked(context))
            {
                return;
            }
            
            var unit = context.Game.GetUnit(unitInstanceId);
            if (unit == null)
            {
                return;
            }

            if (unit.templateId == GetFestivalSpecialGuestTemplateId())
            {
                // The table has 12 entries, so the limit is 6. For example, a count of 9 becomes
                // 6, while 4 is unchanged.
                if (context.Game.festivalManager.specialGuest.countSinceLastSummon > specialGuestChanceByRolls.Length / 2)
                {
                    context.Game.festivalManager.specialGuest.countSinceLastSummon =
                        (int)(specialGuestChanceByRolls.Length / 2.0f);
                }
            }
            else
            {
                if (context.Game.festivalManager.specialGuest.countSinceLastSummon < int.MaxValue)
                {
                    context.Game.festivalManager.specialGuest.countSinceLastSummon += 1;
                }
            }

            RefreshSpecialGuestCharges(context.game);
            if (context.Game.festivalManager.specialGuest.charges <= 0)
            {
                // Keeps the counter at 10 or less while charges are empty, so the first roll after
                // a recharge uses at most index 10 and not the final chance of 1.
                context.Game.festivalManager.specialGuest.countSinceLastSummon = Mathf.Clamp(
                    context.Game.festivalManager.specialGuest.countSinceLastSummon,
                    0,
                    10
                );
            }
        }

        /// <summary>
        /// Runs only for a unit of this festival's special guest template: it resets the summon
        /// counter to 0 and spends one charge.
        /// </summary>
        public void OnSpecialGuestUsed(GardenLogicContext context, long unitInstanceId)
        {
            if (!IsFestivalUnlocked(context))
            {
                return;
            }
            
            var unit = context.Game.GetUnit(unitInstanceId);
            if (unit == null)
            {
                return;
            }

            if (unit.templateId != GetFestivalSpecialGuestTemplateId())
            {
                return;
            }

            context.Game.festivalManager.specialGuest.countSinceLastSummon = 0;
            RefreshSpecialGuestCharges(context.game);
            var maxCharges = GetSpecialGuestMaxCharges();
            // Regeneration is paused at full charges because RefreshSpecialGuestCharges returns
            // early. Spending from full therefore starts the cooldown now; otherwise the running
            // timer continues.
            if (context.Game.festivalManager.specialGuest.charges == maxCharges)
            {
                context.Game.festivalManager.specialGuest.chargeCDStartAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            }

            context.Game.festivalManager.specialGuest.charges =
                Mathf.Clamp(context.Game.festivalManager.specialGuest.charges - 1, 0, maxCharges);
        }
        // --------- Special Guest End
    }
}
