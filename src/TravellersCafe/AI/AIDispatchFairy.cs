/*
 * Decides, for every fairy unit it holds, whether it should be awake and wandering or asleep, and
 * queues matching actions on its AI unit. Each 10 FPS tick it may reshuffle the unit order and,
 * once, seeds initial awake and asleep timers. It then moves fairies whose AIActionFairyAwake or
 * AIActionFairySleep has completed into the settled awake or asleep maps, and re-plans any fairy
 * whose queue has run out. A re-plan rolls against the lower of two chances: one from how many
 * fairies are awake or falling asleep, and one from how long this fairy has been in its current
 * state. Newly accepted fairies skip the roll and start awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RandomUtil;
using Pathfinding;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.AI
{
    public class AIDispatchFairy : AIDispatchBase
    {
        public Generator random;

        bool isInit;

        /// <summary>
        /// Values are Unix milliseconds of server time, keyed by unit instance id. awakeSinceMS
        /// holds fairies settled awake and asleepSinceMS those settled asleep. The two transition
        /// maps hold fairies whose sleep or awake action is queued but not yet completed, keyed to
        /// when that switch started.
        /// </summary>
        private Dictionary<long, long> awakeSinceMS = new Dictionary<long, long>();
        private Dictionary<long, long> asleepSinceMS = new Dictionary<long, long>();
        private Dictionary<long, long> awakeToSleepSinceMS = new Dictionary<long, long>();
        private Dictionary<long, long> asleepToAwakeSinceMS = new Dictionary<long, long>();
        /// <summary>
        /// Ids accepted but not yet planned. While an id is listed, both expert checks return 1 and
        /// its first plan forces it awake.
        /// </summary>
        private HashSet<long> newUnits = new HashSet<long>();

        /// <summary>
        /// Seconds until unitIds is reshuffled; it counts down by deltaTime and is then reset to a
        /// random 45-60.
        /// </summary>
        private float nextShuffle = 45f;

        /// <summary>
        /// Chance of waking or staying awake by the number of fairies counted awake: 1 up to 9, 0.4
        /// at 12, 0 from 20, read through GetInterpolationValue and clamped to 0-1.
        /// </summary>
        Vector2[] unitsAwakeCurve = new Vector2[]
        {
            new Vector2 ( 0f, 1f ),
            new Vector2 ( 9f, 1f ),
            new Vector2 ( 12f, .4f ),
            new Vector2 ( 20f, 0f )
        };

        /// <summary>
        /// Maps seconds spent in the current state to a value: 0 for the first 3 s, 0.1 at 5 s, 0.2
        /// at 20 s, 1 at 40 s. For a sleeping fairy it is the chance to wake; for an awake one, 1
        /// minus it is the chance to stay awake.
        /// </summary>
        Vector2[] fairyStateChangeCurve = new Vector2[]
        {
            new Vector2 ( 0f, 0f ),
            new Vector2 ( 3f, 0f ),
            new Vector2 ( 5f, .1f ),
            new Vector2 ( 20f, .2f ),
            new Vector2 ( 40f, 1f )
        };

        public AIDispatchFairy() : base(typeof(AIDispatchFairy).Name)
        {
            random = new RandomUtil.Generator(UnityEngine.Random.state);
        }

        /// <summary>
        /// Fairies are never refused for capacity.
        /// </summary>
        public override bool IsMaxCapacity(GameLogicContext context)
        {
            return false;
        }

        public override bool IsCanAccept(AIUnit aiUnit)
        {
            UnitData typeForUnit = UnitData.GetUnitById(aiUnit.unit.templateId);
            // Only units whose template resolves to FairyUnitData are accepted.
            return typeForUnit is FairyUnitData;
        }

        public override void AcceptUnit(GameLogicContext context, AIUnit aiUnit)
        {
            if (!IsCanAccept(aiUnit))
                return;

            // A unit already held is ignored. Clearing its actions empties the queue so the next
            // tick re-plans it, and newUnits makes that plan an awake one.
            if (!unitIds.Contains(aiUnit.unit.instanceId))
            {
                unitIds.Add(aiUnit.unit.instanceId);
                aiUnit.ClearAiAction();
                newUnits.Add(aiUnit.unit.instanceId);
            }
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;
            
            nextShuffle -= deltaTime;
            if (nextShuffle <= 0f)
            {
                // Changes the order in which fairies are promoted and re-planned within a tick, so
                // which fairy sees which awake count varies over time.
                unitIds = unitIds.ShuffleList<long>(context.game.Random, -1);
                nextShuffle = context.game.Random.Range(45f, 60f);
            }

            // Runs only while isInit is false and more than one fairy is new. Since isInit is set
            // at the end of any tick with units, this only happens when the first tick with units
            // sees two or more new fairies.
            if (!isInit && newUnits.Count > 1)
            {
                float percAwake = context.game.Random.Range(.4f, .6f);
                // Example: 8 fairies and percAwake 0.5 give 4; the clamp caps large groups at 10.
                int numInitAwake = (int)Mathf.RoundToInt(unitIds.Count * percAwake);
                numInitAwake = (int)Mathf.Clamp(numInitAwake, 0, 10);

                long curMs = ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds();
                for (int i = 0; i < unitIds.Count; i++)
                {
                    // Backdating each start by 0-7 s spreads the fairies' timers so they don't all
                    // move along the state-change curve together.
                    int randTime = game.Random.Range(0, 7000);
                    // Indices 0 through numInitAwake start awake and the rest start asleep; for
                    // example, numInitAwake 4 makes indices 0-4 awake.
                    if (i <= numInitAwake)
                        awakeSinceMS.Add(unitIds[i], curMs - randTime);
                    else
                        asleepSinceMS.Add(unitIds[i], curMs - randTime);

                    // Once removed from newUnits, a fairy's first plan goes through
                    // CalcIsFairyAwake, where the fresh timers make its seeded state likely to
                    // hold.
                    newUnits.Remove(unitIds[i]);
                }
                isInit = true;
            }

            for (int i = 0; i < unitIds.Count; i++)
            {
                long id = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(id);
                AIUnit aiUnit = ai.GetAIUnit(id);

                int awakeIndex = aiUnit.GetAIActionIndexByType<AIActionFairyAwake>();
                // A completed AIActionFairyAwake means the wake-up is finished, so the fairy moves
                // from the transition map into awakeSinceMS and keeps the time the switch began.
                if (awakeIndex >= 0 && aiUnit.GetAIActionByIndex(awakeIndex).status == AIActionStatus.Completed)
                {
                    if (asleepToAwakeSinceMS.ContainsKey(id))
                    {
                        awakeSinceMS.Add(id, asleepToAwakeSinceMS[id]);
                        asleepToAwakeSinceMS.Remove(id);
                    }
                }

                int sleepyIndex = aiUnit.GetAIActionIndexByType<AIActionFairySleep>();
                // Likewise, a completed sleep action settles the fairy into asleepSinceMS.
                if (sleepyIndex >= 0 && aiUnit.GetAIActionByIndex(sleepyIndex).status == AIActionStatus.Completed)
                {
                    if (awakeToSleepSinceMS.ContainsKey(id))
                    {
                        asleepSinceMS.Add(id, awakeToSleepSinceMS[id]);
                        awakeToSleepSinceMS.Remove(id);
                    }
                }

                // Re-plan when the queue has neither a fairy awake nor a sleep action, when it is
                // empty, or when all its actions are completed.
                if (((awakeIndex < 0 && sleepyIndex < 0) || !aiUnit.IsHaveActions()) ||
                    aiUnit.IsActionsCompleted())
                {
                    bool awake = false;
                    if (newUnits.Contains(id))
                    {
                        awake = true;
                    }
                    else
                    {
                        awake = CalcIsFairyAwake(context, aiUnit, unit);
                    }

                    if (awake)
                    {
                        // Fly around insanely
                        bool isNew = newUnits.Contains(id);

                        // A new fairy gets a second move leg queued, so it makes two trips with
                        // 4-6 s waits before its next re-plan.
                        GenerateAIActionsAwake(context, aiUnit, unit, isNew);
                        if (isNew)
                        {
                            GenerateAIActionsAwake(context, aiUnit, unit, isNew);
                        }
                        
                        // Waking from settled sleep moves the fairy into asleepToAwakeSinceMS
                        // until its awake action completes. A fairy that was already awake keeps
                        // its awakeSinceMS entry.
                        if (asleepSinceMS.ContainsKey(id))
                        {
                            asleepSinceMS.Remove(id);
                            asleepToAwakeSinceMS.Add(id, ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds());
                        }
                        else if (isNew)
                        {
                            // New fairies start awake straight away.
                            awakeSinceMS.Add(id, ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds());
                        }
                    }
                    else
                    {
                        // Fall asleep
                        GenerateAIActionsAsleep(context, aiUnit, unit);
                        
                        // Only a fairy settled awake starts a sleep transition; one already asleep
                        // stays in asleepSinceMS and just gets another wait.
                        if (awakeSinceMS.ContainsKey(id))
                        {
                            awakeSinceMS.Remove(id);
                            awakeToSleepSinceMS.Add(id, ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds());
                        }
                    }

                    newUnits.Remove(id);
                }
            }

            // After any tick with units, seeding never runs again, even if more fairies arrive
            // later.
            if (unitIds.Count > 0)
                isInit = true;
        }

        private bool CalcIsFairyAwake(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            float perAwakeFromAwake = ExpertFairiesAwake(context, aiUnit, unit);
            float perAwakeFromSleeping = ExpertFairyState(context, aiUnit, unit);

            // Taking the minimum lets either expert veto waking. Example: 12 fairies counted awake
            // (0.4) and 20 s asleep (0.2) give 0.2, so a roll of 0.2 or less wakes the fairy.
            float perAwake = Mathf.Min(perAwakeFromAwake, perAwakeFromSleeping);

            if (context.game.Random.Range(0f, 1f) <= perAwake)
                return true;

            return false;
        }

        private float ExpertFairiesAwake(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            if (newUnits.Contains(unit.instanceId))
                return 1f;

            // Counts fairies settled awake plus those falling asleep; fairies still waking up are
            // not counted.
            int awakenFairies = awakeSinceMS.Count + awakeToSleepSinceMS.Count;
            return Mathf.Clamp(unitsAwakeCurve.GetInterpolationValue(awakenFairies), 0f, 1f);
        }

        private float ExpertFairyState(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            if (newUnits.Contains(unit.instanceId))
                return 1f;

            // The curve gives 0 for the first 3 s of settled sleep, so a fairy that has just
            // fallen asleep will not wake then.
            if (asleepSinceMS.ContainsKey(unit.instanceId))
            {
                DateTimeOffset asleepOffset = DateTimeOffset.FromUnixTimeMilliseconds(asleepSinceMS[unit.instanceId]);
                TimeSpan timeSinceMS = ServerTimeSubManager.serverTimeUtc - asleepOffset;
                return Mathf.Clamp(fairyStateChangeCurve.GetInterpolationValue((float)timeSinceMS.TotalSeconds), 0f, 1f);
            }
            else if (awakeSinceMS.ContainsKey(unit.instanceId))
            {
                DateTimeOffset awakeOffset = DateTimeOffset.FromUnixTimeMilliseconds(awakeSinceMS[unit.instanceId]);
                TimeSpan timeSinceMS = ServerTimeSubManager.serverTimeUtc - awakeOffset;
                float perc = fairyStateChangeCurve.GetInterpolationValue((float)timeSinceMS.TotalSeconds);
                perc = Mathf.Clamp(perc, 0f, 1f);
                // Inverse since we are awake
                return 1f - perc;
            }
            else
                return 1f;
        }

        private void GenerateAIActionsAwake(GameLogicContext context, AIUnit aiUnit, Unit unit, bool isNew)
        {
            // The queue is cleared and the awake action added only on a switch to awake. A fairy
            // already awake keeps its queue and gets another leg appended.
            if (aiUnit.GetAIActionIndexByType<AIActionFairyAwake>() < 0)
            {
                aiUnit.ClearAiAction();
                aiUnit.AddAiAction(new AIActionFairyAwake());
            }

            Vector3 pos = GetRandomEligiblePos(context.view);
            RoomView roomView = context.view.GetSubView<RoomsSubView>()?.GetRoomViewByUnit(unit);

            float thisSpeed = unit.GetMoveSpeed();
            Vector3 curPos = (Vector3)roomView.RoomToWorldPosition(unit.pos);

            float minWait = 1f;
            float maxWait = 2f;
            // Slower fairies wait longer: speed 0.4 or less waits 6-8 s, up to 0.66 waits 4-6 s,
            // up to 1 waits 2-3 s, and anything faster waits 0.5-1.5 s.
            if (thisSpeed <= .4f)
            {
                minWait = 6f;
                maxWait = 8f;
            }
            else if (thisSpeed <= .66f)
            {
                minWait = 4f;
                maxWait = 6f;
            }
            else if (thisSpeed <= 1f)
            {
                minWait = 2f;
                maxWait = 3f;
            }
            else
            {
                minWait = .5f;
                maxWait = 1.5f;
            }
            // New fairies use 4-6 s whatever their speed.
            if (isNew)
            {
                minWait = 4f;
                maxWait = 6f;
            }
            float percWaitPre = context.game.Random.Range(0f, 1f);
            float totalWait = context.game.Random.Range(minWait, maxWait);
            // The total wait is split at a random point around the move. For example, 5 s with
            // percWaitPre 0.3 waits 1.5 s before the move and 3.5 s after it.
            float waitPre = totalWait * percWaitPre;
            aiUnit.AddAiAction(new AIActionWait(waitPre));
            aiUnit.AddAiAction(GenerateMoveActions(curPos, pos, unit.GetMoveSpeed(), context.view, false));
            // Wait post
            aiUnit.AddAiAction(new AIActionWait(totalWait * (1f - percWaitPre)));
        }

        private void GenerateAIActionsAsleep(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            // As with waking, the queue is reset only on a switch to sleep.
            if (aiUnit.GetAIActionIndexByType<AIActionFairySleep>() < 0)
            {
                aiUnit.ClearAiAction();
                aiUnit.AddAiAction(new AIActionFairySleep());
            }

            // This 3-5 s wait ends the queue, so the fairy is rolled again once it completes.
            float timeWait = context.game.Random.Range(3f, 5f);
            aiUnit.AddAiAction(new AIActionWait(timeWait));
        }

        public Vector3 GetRandomEligiblePos(CoreGameView view)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();

            // The target comes from the "SancutaryFairyWander" placement point in the room whose
            // id is the settings' sanctuaryRoomId.
            RoomView fairyPlazaView = view.GetRoomViewByRoomId(settings.sanctuaryRoomId);
            Vector2 pos = fairyPlazaView.GetPlacementPoint("SancutaryFairyWander").GetPositionInRoomSpace();
            Vector2 worldPos = fairyPlazaView.RoomToWorldPosition(pos);

            // The world position is snapped to the nearest A* node that is walkable, so the move
            // targets a walkable node rather than the raw point.
            NNConstraint constraint = NNConstraint.None;
            constraint.walkable = true;
            constraint.constrainWalkability = true;
            Vector3 result = (Vector3)AstarPath.active.GetNearest((Vector3)worldPos, constraint).node.position;

            return result;
        }
    }
}
