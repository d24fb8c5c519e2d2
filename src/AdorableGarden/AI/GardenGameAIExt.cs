/*
 * Runs the garden's per-frame and 10 Hz upkeep, spawns the garden's units, and routes rewarded-ad
 * requests. OnUpdate advances buffs, the one-time banner frame-rate decision and the dispatch
 * core; OnUpdate10FPS advances the dispatch core at the slower rate, adds to active play time,
 * rescans the navigation graph on a timer, records the first rewarded-video eCPM and steps the
 * banner through its load, show and hide states. The typed Create methods check the template's
 * subclass, then go through CreateNewUnit or CreateNewUnitWithPlacementSettings, which place the
 * unit on a floor and hand it to the dispatch core. The static fields secTillAIScan and
 * isBannerEnabled are shared by every context and keep their values between calls.
 */
using Miraren.Analytics;
using Miraren.Ads;
using Miraren.AdorableGarden.Buff;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.AI
{
    public static class GardenGameAIExt
    {
        /// <summary>
        /// Seconds left until the next navigation rescan. The first scan comes 2.5 s into the 10 Hz
        /// ticks, and each later one comes 10 s after the one before.
        /// </summary>
        private static float secTillAIScan = 2.5f;
        /// <summary>
        /// Once this is nonzero, OnUpdate_Banner stops measuring. At -1,
        /// OnUpdate10FPS_BannerAdsCheck returns before touching the banner.
        /// </summary>
        private static int isBannerEnabled = 0; // 0 = unspecified, -1 = disabled, 1 = enabled
        
        public static void Initialize(GardenLogicContext context)
        {
            SkyDebug.LogWarning("[GardenGameAIExt].Initialize");
            
            // Only the house button's visibility is set here; the button is found through the HUD
            // sub view.
            ToHouseHudButton toHouseHudButton = 
                context.View.GetSubView<HeadsUpDisplaySubView>().GetButton<ToHouseHudButton>();

            bool GetIsHouse = ConfigUtilExt.GetIsHouse();
            bool isHouseAllowed = true;
            // In the story mode checked here, the house stays hidden until the player has found or
            // holds at least one event item. In any other mode, isHouseAllowed stays true.
            if (ConfigUtilExt.IsMay2025_Story())
            {
                int MayDay2025_FoundItemsCount = context.game.playerStatsManager.GetPlayerStat(PlayerStat.MayDay2025_FoundItemsCount, 0);
                int MayDay2025_InventoryItemsCount =context.game.playerStatsManager.GetPlayerStat(PlayerStat.MayDay2025_InventoryItemsCount, 0);
                
                isHouseAllowed = MayDay2025_FoundItemsCount > 0 || MayDay2025_InventoryItemsCount > 0;
            }


            // The button shows only when the config enables the house and the story gate allows
            // it.
            toHouseHudButton.gameObject.SetActive(GetIsHouse && isHouseAllowed);
        }

        
        /// <summary>
        /// Each frame, buffs tick first, then the banner check, then the dispatch core.
        /// </summary>
        public static void OnUpdate(GardenLogicContext context, float deltaTime)
        {
            OnUpdateBuffOnly(context, deltaTime);
            OnUpdate_Banner(context, deltaTime);
            context.Ai.aiDispatchCore.OnUpdate(context, deltaTime);
        }

        /// <summary>
        /// Lets callers advance buffs alone, without running the banner logic or dispatch.
        /// </summary>
        public static void OnUpdateBuffOnly(GardenLogicContext context, float deltaTime)
        {
            context.Ai.buffManager.OnUpdate(context, deltaTime);
        }

        public static void OnUpdate10FPS(GardenLogicContext context, float deltaTime)
        {
            context.Ai.aiDispatchCore.OnUpdate10FPS(context, deltaTime);

            // Active play time goes up by deltaTime on each 10 Hz tick. WatchAdToBoost later reads
            // this stat to measure how much of its idle timer is left.
            double playTime = context.Game.playerStatsManager.GetPlayerStat(PlayerStat.ActivePlayTimeSecInMemory, 0.0);
            context.Game.SetPlayerStat(PlayerStat.ActivePlayTimeSecInMemory, playTime + deltaTime);

            // With 0.1 s ticks, 25 ticks pass before the first scan and 100 between later scans.
            secTillAIScan -= deltaTime;
            if (secTillAIScan <= 0)
            {
                var navGraph = PathfindingUtil.GetGraphByName(context.View.astarPathGraphName);
                navGraph.Scan();
                
                // The timer resets to a flat 10 s. Any time by which it went below zero is not
                // carried over.
                secTillAIScan = 10.0f;
            }

            OnUpdate10FPS_RewardedVideoEcpmCheck(context);
            OnUpdate10FPS_BannerAdsCheck(context);
        }

        /// <summary>
        /// Records the eCPM of the first rewarded video seen with positive revenue. After a
        /// positive value is stored, each call returns at once.
        /// </summary>
        public static void OnUpdate10FPS_RewardedVideoEcpmCheck(GardenLogicContext context )
        {    
            double firsteCPMValue = context.Game.playerStatsManager.GetPlayerStat(PlayerStat.FirstRVeCPM, 0.0);    
            if (firsteCPMValue > 0)
            {
                return;
            }

            // While no rewarded video is loaded with positive revenue, nothing is written, and the
            // check runs again on the next tick.
            double eCPM = MetaManager.instance.GetSubManager<SkyAdsSubManager>().GetLoadedRewardedVideoRevenue();
            if (eCPM > 0)
            {
                // Multiplying by 1000 turns the loaded revenue into a per-thousand figure, so
                // 0.012 is stored and logged as 12.
                context.Game.playerStatsManager.SetPlayerStat(PlayerStat.FirstRVeCPM, eCPM * 1000.0 );
                SkyAnalyticsSubManager.LogCustomEvent("FirstRVeCPM",  
                    new System.Collections.Generic.KeyValuePair<string, object>("ecpm", eCPM * 1000.0));
            }
        }

        /// <summary>
        /// We want to disable the banner if our fps is 26 fps or less
        /// </summary>
        public static void OnUpdate_Banner(GardenLogicContext context, float deltaTime)
        {
            // Nothing is measured when the config turns the banner off, so isBannerEnabled stays
            // 0.
            if (!ConfigUtilExt.IsAdMon2_ShowBanner())
            {
                return;
            }
            
            // The frame-rate decision is made once; after that, the field keeps its result.
            if (isBannerEnabled != 0)
            {
                return;
            }
            
            SkyFPSSubManager sfsm = MetaManager.instance.GetSubManager<SkyFPSSubManager>();
            float bannerTotalSec = sfsm.GetBannerTotalSec();
            float frameCount = sfsm.GetBannerFramesCount();

            // The check waits for at least 7.2 s of banner timing and one or more counted frames.
            // This also keeps the division below from using a zero frame count.
            if (bannerTotalSec < 7.2f || frameCount <= 0)
            {
                return;
            }

            // For example, 180 frames over 7.2 s gives 25 fps, and the banner is destroyed. 200
            // frames over 7.2 s gives about 27.8 fps, and the banner stays enabled.
            float fps = frameCount / bannerTotalSec;
            // A rate of exactly 26 fps counts as too slow.
            if (fps <= 26f)
            {
                MetaManager.instance.GetSubManager<SkyAdsSubManager>().DestroyBannerAd();
                isBannerEnabled = -1;
                SkyDebug.Log("[GardenGameAIExt].OnUpdate_Banner Disabling Banner with fps: " + fps);
            }
            else
            {
                isBannerEnabled = 1;
            }
            
        }

        /// <summary>
        /// Steps the banner one state per call: a PreLoaded banner is initialised, a Loaded one is
        /// shown, and a Shown one is hidden while a full-screen overlay is open.
        /// </summary>
        public static void OnUpdate10FPS_BannerAdsCheck(GardenLogicContext context )
        {
            int MayDay2025_FoundItemsCount = context.Game.playerStatsManager.GetPlayerStat(PlayerStat.MayDay2025_FoundItemsCount, 0);
            int MayDay2025_InventoryItemsCount = context.Game.playerStatsManager.GetPlayerStat(PlayerStat.MayDay2025_InventoryItemsCount, 0);
            // No banner work starts until the player has found or holds at least one event item.
            if (MayDay2025_FoundItemsCount <= 0 && MayDay2025_InventoryItemsCount <= 0)
            {
                return;
            }
            
            if (!ConfigUtilExt.IsAdMon2_ShowBanner())
            {
                return;
            }

            // This runs while isBannerEnabled is 0 or 1, so the banner can load and show before
            // the frame-rate decision is made.
            if (isBannerEnabled < 0)
            {
                return;
            }
            
            // The check is whether any open overlay has a full-screen widget. The banner must not
            // show over such an overlay.
            bool haveFullScreenOverlay = MetaManager.instance.view
                .GetSubView<OverlaySubView>()
                .IsHaveOverlayWithComponent<UIOverlayWidgetFullScreen>();

            SkyAdsSubManager am = MetaManager.instance.GetSubManager<SkyAdsSubManager>();
            // Any status other than these three is left alone on this tick.
            if (am.GetBannerAdStatus() == SkyAdsSubManager.BannerAdStatus.PreLoaded)
            {
                am.InitBannerAd();
            }
            else if (am.GetBannerAdStatus() == SkyAdsSubManager.BannerAdStatus.Loaded)
            {
                if (!haveFullScreenOverlay)
                {
                    // A loaded banner waits here until no full-screen overlay is open.
                    am.ShowBannerAd();
                }
            }
            else if (am.GetBannerAdStatus() == SkyAdsSubManager.BannerAdStatus.Shown)
            {
                if (haveFullScreenOverlay)
                {
                    // A shown banner is hidden, not destroyed, so it can return to the Loaded path
                    // later.
                    am.HideBannerAd();
                }
            }
        }

        /// <summary>
        /// Takes in a unit arriving from elsewhere: adds it to the lounge floor's units, enters it
        /// at the lounge exit point, and registers it with the dispatch core.
        /// </summary>
        public static void AcceptUnitTransfer(GardenLogicContext context, Unit unit)
        {
            Floor LoungeFloor = context.Game.floorManager.GetFloor("LoungeFloorDef");
            
            // Here the unit is added to the floor's manager by hand. In
            // CreateUnitAndEnterRoomWithSettings, the unit comes from the manager's Create.
            LoungeFloor.unitsManager.Add(unit);
            
            PlacementPt exitPt = context.view.GetSubView<GardenSubView>().GardenView
                .GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetExitPlacementId());
            
            LoungeFloor.UnitEnterFloor(context.Ai.updateFrames, unit, exitPt.ToPlacementSettings());

            // The completed-dispatch list is cleared before AcceptUnit, so the dispatch core
            // receives the unit with an empty list.
            unit.ai.completedDispatch.Clear();
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);
        }

        /// <summary>
        /// Spawns the investor at the lounge's investor placement point and returns its instance
        /// id. Unlike CreateNewUnit, this sets no defaultAIDispatcher before AcceptUnit.
        /// </summary>
        public static long CreateNewInvestor(GardenLogicContext context)
        {
            var unitTemplate = UnitTemplate.GetUnitById("Investor001UnitTemplate");
            if (unitTemplate == null)
            {
                throw new UnityException("[GardenGameAI].CreateNewInvestor failed to find: Investor001UnitTemplate");
            }

            if (!(unitTemplate is InvestorUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewInvestor: Investor001UnitTemplate is not an investor");
            }

            var unit = CreateUnitAndEnterRoom(context, "LoungeFloorDef", unitTemplate,
                LoungeFloorDef.GetInvestorPlacementId());
            
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);
            
            return unit.instanceId;
        }

        /// <summary>
        /// Each typed Create method throws UnityException when the template id is unknown or has
        /// the wrong subclass. Only after both checks pass is CreateNewUnit called, and it looks
        /// the template up again.
        /// </summary>
        public static long CreateNewFestivalUnit( GardenLogicContext context, string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId )
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewFestivalUnit failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is FestUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewFestivalUnit: " + unitTemplateId + " is not a FestUnitTemplate");
            }

            // No post-create step is passed, so the unit keeps the defaults set by creation.
            return CreateNewUnit(context, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }
        
        public static long CreateNewPetSpecialGuestUnit( GardenLogicContext context, string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId )
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewPetSpecialGuestUnit failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is PetTrainerUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewPetSpecialGuestUnit: " + unitTemplateId + " is not a PetTrainerUnitTemplate");
            }

            return CreateNewUnit(context, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }

        public static long CreateNewBoostUnit(GardenLogicContext context, string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewFestivalUnit failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is BoostUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewFestivalUnit: " + unitTemplateId + " is not a FestUnitTemplate");
            }

            return CreateNewUnit(context, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }

        /// <summary>
        /// A negative awakeSecOverride means the awake time is computed; zero or any positive value
        /// is used as given. So -1 takes AIActionHibernate's little-bear value, and 0 leaves the
        /// unit with no awake time.
        /// </summary>
        public static long CreateNewGuest(GardenLogicContext context, string floorId, string unitTemplateId, string spawnPlacementId, float awakeSecOverride, string defaultAIDispatcherId)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is GuestUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff: " + unitTemplateId + " is not a staff");
            }

            // The lambda runs inside CreateNewUnit after the unit enters the floor and before
            // AcceptUnit.
            return CreateNewUnit(context, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId, (unit) =>
            {
                if (awakeSecOverride < 0)
                {
                    unit.ai.awakeSecLeft = AIActionHibernate.GetLittleBearAwakeSec(context);
                }
                else
                {
                    unit.ai.awakeSecLeft = awakeSecOverride;
                }
            });
        }
        
        public static long CreateNewStaff(GardenLogicContext context, string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is StaffUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff: " + unitTemplateId + " is not a staff");
            }

            return CreateNewUnit(context, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }

        /// <summary>
        /// Avatars always spawn on the lounge floor, whatever floor the caller is on.
        /// </summary>
        public static long CreateNewAvatar(GardenLogicContext context, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewAvatar failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is AvatarUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewAvatar: " + unitTemplateId + " is not a avatar");
            }

            return CreateNewUnit(context, "LoungeFloorDef", unitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }
        
        public static long CreateNewPet(GardenLogicContext context, string petUnitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            
            var unitTemplate = UnitTemplate.GetUnitById(petUnitTemplateId);
            // An is-check is false for null, so this one test rejects both a missing id and a
            // template of the wrong type.
            if (!(unitTemplate is PetUnitTemplate))
            {
                throw new UnityException("[GardenGameAI].CreateNewPet failed to find: " + petUnitTemplateId);
            }

            return CreateNewUnit(context, "LoungeFloorDef", petUnitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }

        public static long CreateNewStoryUnit(GardenLogicContext context, string storyUnitTemplateId)
        {
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(storyUnitTemplateId);
            if (!(unitTemplate is StoryUnitTemplate))
            {
                throw new UnityException("[GardenGameAI].CreateNewStoryUnit failed to find: " + storyUnitTemplateId);
            }

            // Story units do not use a named spawn point; they appear above the top crop floor.
            PlacementSettings settings = GetSpecialGuestSpawnSettings(context);

            // The dispatcher id is fixed here, so callers cannot choose it.
            return CreateNewUnitWithPlacementSettings(context, "LoungeFloorDef", storyUnitTemplateId, settings, 
                "AIDispatchStoryUnit", null);
        }

        public static long CreateNewDecorShopGuestUnit(GardenLogicContext context)
        {
            string defId = "DailyDecorShopGuestUnitTemplate";
            UnitTemplate unitTemplate = UnitTemplate.GetUnitById(defId);
            if (!(unitTemplate is DailyDecorShopGuestUnitTemplate))
            {
                throw new UnityException("[GardenGameAI].CreateNewDecorShopGuestUnit failed to find: " + defId);
            }

            // Once the guest tutorial is complete, the guest takes the short flight from above the
            // first crop floor; until then it spawns above the last crop floor.
            PlacementSettings settings = GetSpecialGuestSpawnSettings(context, GuideAIDecorShopGuestTutorialSubController.IsGuestTutorialCompleted(context.Game));

            return CreateNewUnitWithPlacementSettings(context, "LoungeFloorDef", defId, settings, 
                "AIDispatchDecorShopGuest", null);
        }

        /// <summary>
        /// Builds a spawn position above a crop floor's crop placement point. The short flight uses
        /// the first crop floor; otherwise the last one is used.
        /// </summary>
        private static PlacementSettings GetSpecialGuestSpawnSettings(GardenLogicContext context, bool isShortFly = false)
        {
            GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId);
            // With three crop floors, isShortFly false picks index 2. With none, both index
            // choices are out of range and the array access throws.
            CropFloorDef cropFloorDef = gardenTemplate.cropFloorDefs[isShortFly ? 0 : gardenTemplate.cropFloorDefs.Length-1];
            PlacementSettings settings = gardenView.GetPlacementPoint(cropFloorDef.defId, 
                CropFloorDef.GetCropPlacementId()).ToPlacementSettings();
            // Each call draws from the game rng for an x offset between -1.5 and 1.5 and adds 7
            // units of height. So each spawn shifts the rng's later draws.
            settings.roomPos += new Vector3(context.Game.rng.Range(-1.5f, 1.5f), 7f, 0f);

            return settings;
        }

        /// <summary>
        /// Battle-pass guests must use a LegendaryStaffUnitTemplate and always spawn on the lounge
        /// floor.
        /// </summary>
        public static long CreateNewBattlePassSpecialGuest(GardenLogicContext context, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewBattlePassSpecialGuest failed to find: " + unitTemplateId);
            }

            if (!(unitTemplate is LegendaryStaffUnitTemplate))
            {
                throw new UnityException("[CoreGameAI].CreateNewBattlePassSpecialGuest: " + unitTemplateId + " is not a LegendaryStaffUnitTemplate");
            }

            return CreateNewUnit(context, "LoungeFloorDef", unitTemplateId, spawnPlacementId, defaultAIDispatcherId, null);
        }

        /// <summary>
        /// Spawns the unit at a named placement point, runs the optional postCreateUnit step, sets
        /// the default dispatcher, then registers the unit. The step and the dispatcher are applied
        /// before AcceptUnit, so both are on the unit when the dispatch core receives it.
        /// </summary>
        private static long CreateNewUnit( GardenLogicContext context, string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId, System.Action<Unit> postCreateUnit = null)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            var unit = CreateUnitAndEnterRoom(context, floorId, unitTemplate, spawnPlacementId);
            if (postCreateUnit != null)
            {
                postCreateUnit(unit);
            }
            unit.ai.defaultAIDispatcher = defaultAIDispatcherId;
            
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);
            
            return unit.instanceId;
        }

        /// <summary>
        /// Same order as CreateNewUnit, but takes ready-made placement settings. It goes straight
        /// to the settings path, which skips the floor-unlocked check.
        /// </summary>
        private static long CreateNewUnitWithPlacementSettings(GardenLogicContext context, string floorId, string unitTemplateId, PlacementSettings placementSettings, string defaultAIDispatcherId, System.Action<Unit> postCreateUnit = null)
        {
            var unitTemplate = UnitTemplate.GetUnitById(unitTemplateId);
            if (unitTemplate == null)
            {
                throw new UnityException("[CoreGameAI].CreateNewStaff failed to find: " + unitTemplateId);
            }

            var unit = CreateUnitAndEnterRoomWithSettings(context, floorId, unitTemplate, placementSettings);
            if (postCreateUnit != null)
            {
                postCreateUnit(unit);
            }
            unit.ai.defaultAIDispatcher = defaultAIDispatcherId;
            
            context.Ai.aiDispatchCore.AcceptUnit(context, unit);
            
            return unit.instanceId;
        }
        
        
        private static Unit CreateUnitAndEnterRoom( GardenLogicContext context, string floorId, UnitTemplate unitTemplate, string spawnPlacementId)
        {
            // A locked floor throws before any unit is created, so no half-made unit is left on
            // it.
            if (!context.Game.IsFloorUnlocked(floorId))
            {
                throw new UnityException("[GardenGAmeAIExt].CreateUnitAndEnterRoom expected: " + floorId + " to be unlocked");
            }


            // The placement point is turned into settings, so both spawn paths end in the same
            // entry code.
            var placementPoint = context.view.GetSubView<GardenSubView>().GardenView.GetPlacementPoint(floorId, spawnPlacementId);
            
            return CreateUnitAndEnterRoomWithSettings(context, floorId, unitTemplate, placementPoint.ToPlacementSettings());
        }
        
        private static Unit CreateUnitAndEnterRoomWithSettings( GardenLogicContext context, string floorId, 
            UnitTemplate unitTemplate, PlacementSettings placementSettings )
        {
            var floor = context.Game.floorManager.GetFloor(floorId);
            // The floor's units manager makes the unit from the template id, and UnitEnterFloor
            // then places it with the given settings.
            var unit = floor.unitsManager.Create(unitTemplate.templateId, true);
            floor.UnitEnterFloor(context.Ai.updateFrames, unit, placementSettings);

            return unit;
        }
        
        /// <summary>
        /// Plays the AdBoost ad through the AI controller. On success, it extends the shared
        /// ad-boost perk timer and reports true. On any other state, it reports false without
        /// touching the perk.
        /// </summary>
        public static void WatchAdToBoost(GardenLogicContext context, System.Action<bool> doneCallback)
        {
            context.Ai.ShowAd("AdBoost", (state) =>
            {
                if (state != AdViewState.Successful)
                {
                    doneCallback(false);
                    return;
                }
                
                // Watch and reward Ad
                
                var adBoostPerk = context.Game.metaPerksManager.GetOrAddPerk("WatchAdBoostSharedPerkTemplate");
                // Time left on an earlier boost carries over, measured against the active play
                // time stat.
                float oldTimerSec = 0.0f;
                
                if (adBoostPerk != null)
                {
                    IdleTimer adBoostIdleTimer = adBoostPerk.GetVar<IdleTimer>("unlockTillIdleTimer", null);
                    if (adBoostIdleTimer != null)
                    {
                        oldTimerSec =
                            adBoostIdleTimer.GetSecLeftWithActiveSecPlayed(context.Game.playerStatsManager
                                .GetPlayerStat(PlayerStat.ActivePlayTimeSecInMemory, 0.0));
                    }
                }
                
                float baseNewTimerSec = 300.0f; // 5 minutes
                IdleNum heartLvlPerkValue = context.Game.GetHeartLvlPerkValue(SpecType.WatchAdBoostDurationIncrease);
                // The base of 300 s is scaled by the heart-level perk value. For example, a 1.5
                // multiplier gives 450 s.
                baseNewTimerSec *= (float)(double)heartLvlPerkValue;
                // A negative remaining time counts as zero, so an expired timer starts fresh from
                // the base.
                float newTimerSec = Mathf.Max(0.0f, oldTimerSec);
                newTimerSec += baseNewTimerSec;
                // The total is capped at twelve times the scaled base. With a 450 s base, 1000 s
                // left becomes 1450 s, while 5300 s left becomes 5750 s and is capped to 5400 s.
                newTimerSec = Mathf.Min(newTimerSec, baseNewTimerSec * 12);
                
                // The new timer ends at the current server time plus the new length, with the
                // fractional seconds dropped.
                long startTimeSec = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                context.Game.UpdateMetaPerk("WatchAdBoostSharedPerkTemplate", PerkStatus.Consumed, 0,
                    KeyValueGeneric.Create("unlockTillIdleTimer", IdleTimer.Create(startTimeSec + (long)newTimerSec, newTimerSec)));

                // AttemptBoostViaAd goes up only after a successful ad, just before the callback
                // reports true.
                context.Game.ModifyPlayerStatInt(PlayerStat.AttemptBoostViaAd, 1);


                doneCallback(true);
            });
        }
        
        /// <summary>
        /// Hands prestige to the PrestigeGardenAISubController, which holds the prestige logic.
        /// </summary>
        public static void Prestige(GardenLogicContext context)
        {
            context.Ai.GetAISubController<PrestigeGardenAISubController>().Prestige();
        }
        
        /// <summary>
        /// Settles an ad request in priority order. A no-ads perk above level 0 succeeds without an
        /// ad. Failing that, an ad-skip ticket is spent. Failing both, the ad SDK plays an ad. Each
        /// success adds one to TotalRewardedAdViews, but only the SDK path raises
        /// ModelEventAdViewSuccess.
        /// </summary>
        public static void ShowAd(GardenLogicContext context, string adViewContext, System.Action<AdViewState> doneCallback)
        {
            Perk permaNoAdsPerk = context.Game.metaPerksManager.GetPerk("PermaNoAdsSharedPerkTemplate");
            if (permaNoAdsPerk != null && permaNoAdsPerk.lvl > 0)
            {
                context.Game.ModifyPlayerStatInt(PlayerStat.TotalRewardedAdViews, 1);
                doneCallback(AdViewState.Successful);
                return;
            }
            else if (context.Game.metaResourceManager.Get(SpecType.AdSkipTix) > IdleNum.zero )
            {
                //Consume 1 AdSkipTix
                context.Game.ConsumeCost(LootChest.ChestSkipAdTix(1), AnalyticsSource.Watch_AdToSkip_Button_Chest, adViewContext);
                // A ticket is spent only while the balance is above zero, so a skip never draws
                // the balance below zero.
                context.Game.ModifyPlayerStatInt(PlayerStat.TotalRewardedAdViews, 1);
                doneCallback(AdViewState.Successful);
                return;
            }
            else
            {
                var adsSub = MetaManager.instance.GetSubManager<SkyAdsSubManager>();

                // When no ad is ready, the callback gets Failed at once instead of waiting on the
                // SDK.
                if (!adsSub.IsReady(true))
                {
                    doneCallback(AdViewState.Failed);
                    return;
                }

                adsSub.ShowAd(adViewContext, (state) =>
                {
                    if (state == AdViewState.Successful)
                    {
                        context.Game.ModifyPlayerStatInt(PlayerStat.TotalRewardedAdViews, 1);
                        
                        // Errors thrown by event handlers are caught and logged, so they cannot
                        // stop doneCallback from running below.
                        try
                        {
                            context.Game.ModelEventAdViewSuccess?.Invoke(
                                EventDataPool.instance.GetModelEventAdViewSuccess(adViewContext));
                        }
                        catch (System.Exception e)
                        {
                            SkyDebug.Log("[GardenGameAIExt].ShowAd Error when invoking ModelEventAdViewSuccess with this context: " + adViewContext);
                            SkyDebug.Log("[GardenGameAIExt].Show Ad Inner Exception: " + e.StackTrace);
                            SkyDebug.LogError(e.Message);
                        }
                        
                      
                    }
                    
                    // The callback receives the SDK's state whether the ad succeeded or not.
                    doneCallback?.Invoke(state);
                });
                
            }
            
        }
    }
}
