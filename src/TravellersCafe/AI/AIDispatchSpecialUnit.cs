/*
 * Spawns special guests at the cafe entrance, either automatically on a cooldown or on request
 * from story code, and walks each one through waiting, its special action and leaving. Each 10 FPS
 * tick, once the basic tutorial is done and the special guest perk is above 25, the spawner runs
 * first and then every held unit is advanced one step. Automatic spawns need two clocks to run
 * out: the in-memory cdSec countdown and a server-time deadline kept in the entrance decor slot's
 * data store. Wait points form a shared pool: one is taken when a unit starts moving and given
 * back when it leaves, and unitIdToWaitPt records which unit holds which. ChooseSpecialUnit picks
 * the guest by weighted random, favouring guests that have gone many rolls without being picked.
 */
using System;
using System.Collections.Generic;
using LootData;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;


// Dispatches special guests
// guest chosen based on (# of times guest did not appear in a row)
namespace Miraren.TravellersCafe.AI {
    public class AIDispatchSpecialUnit : AIDispatchBase {
        /// <summary>
        /// A named placement point plus the kinds of unit allowed to use it: story (manually
        /// spawned) units, auto-spawned special guests, or both.
        /// </summary>
        private class WaitPoint {
            public string placementPoint;
            public bool isForStoryUnit;
            public bool isForSpecialGuest;
            public WaitPoint(string placementPt, bool isForStory, bool isForGuest) {
                this.placementPoint = placementPt;
                this.isForStoryUnit = isForStory;
                this.isForSpecialGuest = isForGuest;
            }
        }

        /// <summary>
        /// Takes each unit once its special action is finished; it is ticked at the start of this
        /// dispatcher's own OnUpdate10FPS, even when the tutorial or perk checks below stop the
        /// rest of the tick.
        /// </summary>
        public AIDispatchExit aiDispatcherExit;
        private const String DECORSLOT_ID = "CafeEntranceDecorSlotData";
        /// <summary>
        /// Data-store key for the Unix second before which auto-spawning stays blocked; it lives in
        /// the decor slot rather than in a field of this class.
        /// </summary>
        private const String KEY_CD_UNTIL = "AIDispatchSpecialUnit.cdUntil";
        /// <summary>
        /// Seconds left on the in-memory spawn countdown; it only goes down while no auto-spawned
        /// unit is held, and its first value is drawn when the decor slot is first looked up.
        /// </summary>
        float cdSec;

        DecorSlot decorSlot;

        /// <summary>
        /// Pool of free wait points; an entry is removed when a unit is sent to it and added back
        /// when that unit leaves, and the pool is shuffled on each assignment. The first entry
        /// serves both kinds of unit, the second only auto-spawned guests, the third only story
        /// units.
        /// </summary>
        private List<WaitPoint> eligibleWaitPoint = new List<WaitPoint>() {
            new WaitPoint("CafeSpecialUnitWait0", true, true), // left (story, spawned)
            new WaitPoint("CafeSpecialUnitWait1", false, true), // right (spawned)
            new WaitPoint("CafeSpecialUnitStoryWait0", true, false), // (story)
        };

        /// <summary>
        /// Each list is checked to be empty before an id is added (IsAtMaxCapacityAuto in the
        /// spawner, IsAtMaxCapacityManual in StorySpawnedSpecialUnit), so each holds at most one
        /// unit.
        /// </summary>
        List<long> autoSpawnedUnitIds = new List<long>();
        List<long> manualSpawnedUnitIds = new List<long>();

        /// <summary>
        /// Wait point held by each unit that has started moving; the entry is read and removed when
        /// the unit leaves so the point can go back into the pool.
        /// </summary>
        Dictionary<long, WaitPoint> unitIdToWaitPt = new Dictionary<long, WaitPoint>();

        public AIDispatchSpecialUnit() : base(nameof(AIDispatchSpecialUnit)) {
            aiDispatcherExit = new AIDispatchExit($"{nameof(AIDispatchSpecialUnit)}.Exit");
        }

        public override bool IsMaxCapacity(GameLogicContext context) {
            // Two matches the limit of one auto-spawned plus one story-spawned unit.
            return unitIds.Count >= 2;
        }
        /// <summary>
        /// While true the spawner returns before decrementing cdSec, so the countdown is frozen for
        /// as long as an auto-spawned guest is present.
        /// </summary>
        public bool IsAtMaxCapacityAuto() {
            return autoSpawnedUnitIds.Count > 0;
        }
        public bool IsAtMaxCapacityManual() {
            return manualSpawnedUnitIds.Count > 0;
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime) {
            aiDispatcherExit.OnUpdate10FPS(context, deltaTime);

            CoreGame game = context.game;
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            if (!game.tutorialManager.IsTutorialComplete(settings.lastBasicTutorialId)) {
                return;
            }

            // The perk value must be strictly above 25; at 25 or below the whole tick ends here,
            // so held units are not advanced either.
            if (game.CountPerkValue(SpecType.SpecialGuestChance) <= (Miraren.Numeric.SkyNum)25d) {
                return;
            }

            // Lazy lookup on the first tick that passes the checks above; the first cdSec is drawn
            // from Range(10, 20) at the same moment.
            if (decorSlot == null) {
                decorSlot = game.GetDecorSlot(DECORSLOT_ID);
                cdSec = context.game.Random.Range(10, 20);
            }
            // A missing entrance slot throws on every tick rather than silently disabling special
            // guests.
            if (decorSlot == null) {
                throw new UnityException($"{nameof(AIDispatchSpecialUnit)} failed to find decorSlot: {DECORSLOT_ID}");
            }

            OnUpdate10FPSSpawner(context, deltaTime);
            if (unitIds.Count > 0) {
                OnUpdate10FPSHasChild(context);
            }
        }

        // Special Unit that only spawns from story
        public long StorySpawnedSpecialUnit(GameLogicContext context, string specialUnitId) {
            
            // Only one story unit may be present at a time; a second request throws instead of
            // queuing.
            if (IsAtMaxCapacityManual()) {
                throw new UnityException($"{nameof(AIDispatchSpecialUnit)}.StorySpawnedSpecialUnit already have a special unit spawned");
            }
            // Recording the id as manual makes InitMoveToWait send it to a story wait point and
            // makes its departure skip the cooldown update.
            long id = context.ai.CreateNewGuest(specialUnitId, dispatcherId);
            manualSpawnedUnitIds.Add(id);
            return id;
        }

        /// <summary>
        /// Per-unit state machine: no actions means the unit is sent to a wait point; finished
        /// actions without an AIActionSpecialUnit get that action; a finished AIActionSpecialUnit
        /// releases the unit to the exit dispatcher.
        /// </summary>
        private void OnUpdate10FPSHasChild(GameLogicContext context) {
            for (int i = 0; i < unitIds.Count; i++) {
                AIUnit aiUnit = context.ai.GetAIUnit(unitIds[i]);
                Unit unit = context.game.GetUnitByInstanceId(unitIds[i]);
                int idx = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();

                if (aiUnit.GetNumAIActions() <= 0) {
                    InitMoveToWait(context, unit, aiUnit);;
                    continue;
                }
                // Clearing drops the finished move actions, so the list then holds only the
                // special action.
                if (aiUnit.IsActionsCompleted() && idx < 0) {
                    aiUnit.ClearAiAction();
                    aiUnit.AddAiAction(new AIActionSpecialUnit());
                    continue;
                }

                if (aiUnit.IsActionsCompleted() && idx >= 0) {
                    AIActionSpecialUnit aiAction = aiUnit.GetAIActionByIndex(idx) as AIActionSpecialUnit;
                    // The guest counts as served only if its special action reports it was used.
                    if (aiAction.isUsed) {
                        context.game.ServedGuest(unit);
                    }
                    aiUnit.OnDispatcherDone(dispatcherId);
                    aiDispatcherExit.AcceptUnit(context, aiUnit);
                    // Removing in place and stepping i back keeps the loop from skipping the unit
                    // that moves into this slot.
                    unitIds.RemoveAt(i);
                    i--;

                    // Gives the unit's wait point back to the pool before the id is forgotten.
                    WaitPoint waitPt = unitIdToWaitPt[unit.instanceId];
                    eligibleWaitPoint.Add(waitPt);
                    unitIdToWaitPt.Remove(unit.instanceId);

                    // Read before the removals below, which would make Contains false.
                    bool isAutoSpawned = autoSpawnedUnitIds.Contains(unit.instanceId);
                    autoSpawnedUnitIds.Remove(unit.instanceId);
                    manualSpawnedUnitIds.Remove(unit.instanceId);

                    if (!isAutoSpawned) {
                        continue;
                    }
                    // After an auto-spawned guest leaves, a 90 to 150 second roll scaled by the
                    // special-guest cooldown multiplier replaces cdSec only if it is larger, so
                    // this step can raise the countdown but never shorten it.
                    int perkAdjustedCD = MathUtil.RoundToInt(context.game.Random.Range(90, 150) * ConfigUtil.GetSpecialGuestCDMul());
                    if (perkAdjustedCD <= cdSec) {
                        continue;
                    }
                    cdSec = perkAdjustedCD;
                    continue;
                }
            }
        }

        private void OnUpdate10FPSSpawner(GameLogicContext context, float deltaTime) {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            if (!context.game.tutorialManager.IsTutorialComplete(settings.lastBasicTutorialId)) {
                return;
            }
            if (IsAtMaxCapacityAuto()) {
                return;
            }
            // Only reached while no auto-spawned guest is present, so time spent with a guest on
            // screen does not count down.
            cdSec -= deltaTime;

            {
                // A missing key reads as 0, the Unix epoch, which is already past and does not
                // block spawning.
                DateTimeOffset cdUntil = DateTimeOffset.FromUnixTimeSeconds(decorSlot.GetDataStoreValue<long>(KEY_CD_UNTIL, 0));
                TimeSpan timeSpan = cdUntil - ServerTimeSubManager.serverTimeUtc;
                // A stored deadline ten minutes or more ahead is pulled back to exactly ten
                // minutes from now, and this tick does nothing else; for example, a deadline 30
                // minutes ahead is rewritten to 10.
                if (timeSpan.TotalSeconds >= (10 * 60)) {
                    cdUntil = ServerTimeSubManager.serverTimeUtc.AddSeconds(10 * 60);
                    decorSlot.SetDataStoreValue(KEY_CD_UNTIL, cdUntil.ToUnixTimeSeconds());
                    return;
                }
                // Both the persisted deadline and cdSec below must have run out before a spawn.
                if (cdUntil > ServerTimeSubManager.serverTimeUtc) {
                    return;
                }
            }

            if (cdSec > 0) {
                return;
            }
            // With no candidate the cooldowns are left as they are, so the choice is tried again
            // on the next tick.
            string unitId = ChooseSpecialUnit(context);
            if (string.IsNullOrEmpty(unitId)) {
                return;
            }
            SkyDebug.LogWarning($"[AIDispatchSpecialUnit] Spawning: {unitId}");
            {
                long uniqueUnitId = context.ai.CreateNewGuest(unitId, base.dispatcherId);
                autoSpawnedUnitIds.Add(uniqueUnitId);

                // Persisted deadline of 3.5 to 5 minutes scaled by the cooldown multiplier; a roll
                // of 4 with a multiplier of 1 blocks spawning for 240 seconds of server time.
                float specialGuestCD = context.game.Random.Range(3.5f, 5f) * ConfigUtil.GetSpecialGuestCDMul();
                var cdUntil = ServerTimeSubManager.serverTimeUtc.AddSeconds(specialGuestCD * 60);
                decorSlot.SetDataStoreValue(KEY_CD_UNTIL, cdUntil.ToUnixTimeSeconds());

                const int ANTIMATTER_SPECIAL_GUEST_MIN_CD_SEC = 180;
                // cdSec is set to 180 seconds times the multiplier (90 with a multiplier of 0.5)
                // and stays frozen until the guest leaves, so this wait only starts then.
                cdSec = ANTIMATTER_SPECIAL_GUEST_MIN_CD_SEC * ConfigUtil.GetSpecialGuestCDMul();
            }
        }

        private string ChooseSpecialUnit(GameLogicContext context) {
            // Until the "LoginReward" tutorial is completed, the Erika unit id from settings is
            // returned every time, with no weighting and no update to the pick history.
            if (!context.game.IsTutorialCompleted("LoginReward")) {
                // special-case erika
                return CoreGameSettings.GetSettings().erikaSpecialUnitId;
            }

            SkyLiveEventController currentSeasonController = null;
            List<string> eligibleUnits = new List<string>();
            // Units named by the active live-event season controller are collected here; they are
            // let in even without unlocks and their weights are multiplied further down.
            if (context.game.liveEventManager.liveEventSeasonData != null) {
                if (context.game.liveEventManager.liveEventSeasonData.IsActive()) {
                    currentSeasonController = SkyLiveEventController.GetControllerByEventType(context.game.liveEventManager.liveEventSeasonData.eventType);
                    string[] special = currentSeasonController.GetEligibileSpecialUnits(context.game);
                    if (special != null) {
                        eligibleUnits.AddRange(special);
                    }
                }
            }

            List<UnitData> allUnits = UnitData.GetAllUnitDatas();
            List<UnitData> items = new List<UnitData>();
            foreach (UnitData v in allUnits) {
                // Only exact SpecialUnitData instances count, and a guestIndex of 0 or below is
                // skipped because guestIndex keys the pick history.
                if (v.GetType() != typeof(SpecialUnitData)) {
                    continue;
                }
                if (v.guestIndex <= 0) {
                    continue;
                }
                SpecialUnitData data = (SpecialUnitData)v;
                bool allow = true;
                if (data.unlockRequirements != null) {
                    foreach(var r in data.unlockRequirements) {
                        if (!context.game.IsHaveEnough(r)) {
                            allow = false;
                            break;
                        }
                    }
                }
                // Being season-eligible overrides any unmet unlock requirement.
                if (eligibleUnits.Contains(data.templateId)) {
                    allow = true;
                }
                if (allow) {
                    items.Add(data);
                }
            }

            if (items.Count <= 0) {
                return null;
            }

            List<float> relativeWeight = new List<float>();
            float totalWeight = 0;

            var gm = context.game.guestsManager;
            const float EXPONENT_MIN = 1f;
            // Base of the weight curve is 1 + 1/n for n candidates; with 4 candidates it is 1.25.
            float multiplier = EXPONENT_MIN + (1f / items.Count);
            foreach (var item in items) {

                // A guest with no history entry counts as n * 10 rolls since its last pick, so new
                // guests start with a high weight.
                int lastPickDist = items.Count * 10;
                if (gm.specialUnitLastPicked.ContainsKey(item.guestIndex)) {
                    lastPickDist = gm.specialUnitLastPicked[item.guestIndex];
                }
                // Weight is 0.1 plus (base^distance - 1), with the power capped below float
                // overflow; with base 1.25 a guest picked last roll (distance 0) weighs 0.1,
                // distance 3 weighs about 1.05, and distance 40 weighs about 7522.
                float weight = 0.1f + (Mathf.Min(3.4028235e+37f, Mathf.Pow(multiplier, lastPickDist)) - 1);

                // The seasonal multiplier applies only to season-eligible units and only when a
                // season controller was found.
                if (eligibleUnits.Contains(item.templateId) && currentSeasonController != null) {
                    float seasonalWeightMul = currentSeasonController.GetChooseSpecialUnitMultiplier(context.game, item.templateId);
                    weight *= seasonalWeightMul;
                }
                totalWeight += weight;
                relativeWeight.Add(weight);
            }

            // Roulette selection: subtract each weight from a roll in [0, totalWeight] until it
            // reaches zero or below.
            var randomDouble = context.game.Random.Range(0f, totalWeight);
            int chosenIndex = -1;
            for (var i = 0; i < relativeWeight.Count; i++) {

                randomDouble -= relativeWeight[i];
                var item = items[i];

                // The chosen guest's distance resets to 0, and setting the roll to float.MaxValue
                // keeps any later index from also matching while the loop continues.
                if (randomDouble <= 0) {
                    randomDouble = float.MaxValue; // prevent subsequent iter from chosen
                    chosenIndex = i;
                    if (!gm.specialUnitLastPicked.ContainsKey(item.guestIndex)) {
                        gm.specialUnitLastPicked.Add(item.guestIndex, 0);
                    } else {
                        gm.specialUnitLastPicked[item.guestIndex] = 0;
                    }
                    continue;
                }
                // Every other candidate that already has a history entry moves one roll further
                // from its last pick; those without an entry keep the n * 10 default until first
                // chosen.
                if (gm.specialUnitLastPicked.ContainsKey(item.guestIndex)) {
                    gm.specialUnitLastPicked[item.guestIndex]++;
                }
            }

            // Returns null when no index was chosen, which the spawner treats as no candidate.
            if (chosenIndex < 0) {
                return null;
            }
            return items[chosenIndex].templateId;
        }

        // Internal for AIDispatchSpecialUnit.OnUpdate10FPS
        void InitMoveToWait(GameLogicContext context, Unit unit, AIUnit aiUnit) {
            // Assignment starts from an empty action list, so a unit cut short here is sent
            // through this method again on the next tick.
            aiUnit.ClearAiAction();

            RoomView curRoomView = context.view.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);
            // Returning before any action is added leaves the action count at 0, so the next tick
            // retries.
            if (curRoomView == null) {
                SkyDebug.LogWarning("[AIDispatchSpecialUnit].OnUpdate10FPS curRoomView is null");
                return;
            }

            // Shuffling the pool first makes the first matching point a random one.
            eligibleWaitPoint = ArrayUtil.ShuffleList(eligibleWaitPoint, context.game.Random);
            bool isManualSpawned = manualSpawnedUnitIds.Contains(unit.instanceId);

            int idx = -1;
            for (int i = 0; i < eligibleWaitPoint.Count; i++) {
                // && binds tighter than ||, so story units take any point marked isForStoryUnit
                // and auto-spawned units take any point marked isForSpecialGuest.
                if (isManualSpawned && eligibleWaitPoint[i].isForStoryUnit || !isManualSpawned && eligibleWaitPoint[i].isForSpecialGuest) {
                    idx = i;
                    break;
                }
            }
            // The point leaves the pool and is recorded for the unit, so two units never share
            // one.
            WaitPoint wpt = eligibleWaitPoint[idx];
            eligibleWaitPoint.RemoveAt(idx);
            unitIdToWaitPt.Add(unit.instanceId, wpt);
            SkyDebug.LogWarning($"[AIDispatchSpecialUnit].InitMoveToWait {unit.templateId} => {wpt.placementPoint}");
            
            // The unit then walks from its current world position to the wait point's world
            // position.
            RoomView placementRoomView = context.view.GetRoomViewByPlacementId(wpt.placementPoint);
            PlacementPoint waitPlacementPt = placementRoomView.GetPlacementPoint(wpt.placementPoint);
            // curRoomView was checked for null above before it is used here.
            aiUnit.AddAiAction(GenerateMoveActions(curRoomView.RoomToWorldPosition(unit.pos), waitPlacementPt.GetPositionInWorldSpace(), unit.GetMoveSpeed(), context.view));
        }
    }
}
