/*
 * Runs pets through repeating awake and asleep cycles, each cycle being a list of AI actions that
 * is rebuilt once the previous list finishes. On each tick, expired time-limited pets go to the
 * exit dispatcher first. Then, for each remaining pet, a completed state marker action confirms a
 * pending switch, and a pet whose actions are done draws awake or asleep. The chance in that draw
 * comes from how long it has held its current state. Dictionaries keyed by instance id hold
 * server-time stamps in milliseconds. Pets accepted late are marked new, which forces them awake
 * with a longer first wander.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;
using FullSerializer;
using Pathfinding;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Holds pets with no capacity limit; the only removal in this class is the expiry check, which
    /// hands the pet to the exit dispatcher.
    /// </summary>
    public class AIDispatchPets : AIDispatchBase
    {
        public RandomUtil.Generator random;

        private bool isInit;

        /// <summary>
        /// Server-time stamps, in milliseconds and keyed by instance id, from which
        /// ExpertFairyState measures how long a pet has been awake or asleep.
        /// </summary>
        private Dictionary<long, long> awakeSinceMS = new Dictionary<long, long>();
        private Dictionary<long, long> asleepSinceMS = new Dictionary<long, long>();
        /// <summary>
        /// Pending switches: the stamp of the decision to change state. It moves into awakeSinceMS
        /// or asleepSinceMS only when the matching marker action completes, so while the switch
        /// plays out the pet has no running clock.
        /// </summary>
        private Dictionary<long, long> awakeToSleepSinceMS = new Dictionary<long, long>();
        private Dictionary<long, long> asleepToAwakeSinceMS = new Dictionary<long, long>();

        /// <summary>
        /// Instance ids accepted but not yet given their first actions; membership forces the pet
        /// awake and doubles its first wander.
        /// </summary>
        private HashSet<long> newUnits = new HashSet<long>();
        /// <summary>
        /// Seconds until unitIds is next shuffled; the first shuffle comes 45 seconds in, later
        /// ones every 45 to 60 seconds.
        /// </summary>
        float nextShuffle = 45;

        /// <summary>
        /// Sleepiness by seconds awake: 0 up to 5 s, 0.1 at 10 s, 0.2 at 20 s, 1 at 40 s;
        /// ExpertFairyState returns one minus this as the chance to stay awake.
        /// </summary>
        Vector2[] fairyStateChangeCurve = new Vector2[] { new Vector2(0, 0), new Vector2(5f, 0), new Vector2(10f, 0.1f), new Vector2(20f, 0.2f), new Vector2(40f, 1) };
        /// <summary>
        /// Chance to wake by seconds asleep: 0 up to 3 s, 0.33 at 5 s, 1 at 10 s.
        /// </summary>
        Vector2[] petSleepToWakeCurve = new Vector2[] { new Vector2(0, 0), new Vector2(3f, 0), new Vector2(5f, 0.33f), new Vector2(10f, 1f) };

        /// <summary>
        /// Uses the class name as dispatcher id and has no next dispatcher.
        /// </summary>
        public AIDispatchPets() : base(typeof(AIDispatchPets).Name, null)
        {
            random = new RandomUtil.Generator(UnityEngine.Random.state);
        }

		public override bool IsMaxCapacity(GameLogicContext context)
		{
			return false;
		}

		/// <summary>
		/// Only units whose template resolves to PetUnitData pass; the as cast yields null for any
		/// other template type.
		/// </summary>
		public override bool IsCanAccept(AIUnit aiUnit)
		{
			PetUnitData petUnitData = UnitData.GetUnitById(aiUnit.unit.templateId) as PetUnitData;

			return petUnitData != null;
		}

		public override void AcceptUnit(GameLogicContext context, AIUnit aiUnit)
		{
			if (! IsCanAccept(aiUnit))
			{
				return;
			}

			// A unit already held is ignored, so accepting it again neither clears its actions nor
			// marks it new.
			if (! unitIds.Contains(aiUnit.unit.instanceId))
			{
				unitIds.Add(aiUnit.unit.instanceId);
                // With its actions cleared the unit has none left, so the next update builds an
                // awake cycle for it at once.
                aiUnit.ClearAiAction();
				newUnits.Add(aiUnit.unit.instanceId);
            }
		}

		public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;

            // Expired pets are dropped before the loop so they get no new actions this tick.
            OnUpdate10FPS_CheckForExpiredPets(context);

            nextShuffle -= deltaTime;

            if (nextShuffle <= 0)
            {
                unitIds = unitIds.ShuffleList(context.game.Random);
                nextShuffle = context.game.Random.Range(45f, 60f);
            }

            // One-time split, run only if more than one new pet waits before isInit is set; a lone
            // first pet skips it because isInit becomes true at the end of that tick. Example: 5
            // pets and a fraction of 0.5 give RoundToInt(2.5) = 2, and the i <= numAwake test
            // marks indices 0 to 2 awake and 3 and 4 asleep.
            if (! isInit  && newUnits.Count > 1)
            {
                float fractionAwake = context.game.Random.Range(0.4f, 0.6f);
                int numAwake = Mathf.RoundToInt(unitIds.Count * fractionAwake);
                numAwake = Mathf.Clamp(numAwake, 0, 10);

                long serverTimeMS = ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds();

                for (int i = 0; i < unitIds.Count; i++)
                {
                    // Backdating each stamp by up to 7 seconds staggers the pets so they do not
                    // all cross the curve thresholds on the same tick.
                    int timewarp = game.Random.Range(0, 7000);

                    if (i <= numAwake)
                    {
                        awakeSinceMS.Add(unitIds[i], serverTimeMS - timewarp);
                    }
                    else
                    {
                        asleepSinceMS.Add(unitIds[i], serverTimeMS - timewarp);
                    }

                    // Leaving newUnits means the pet's first cycle is drawn from its stamp instead
                    // of being forced awake.
                    newUnits.Remove(unitIds[i]);
                }

                isInit = true;
            }

            for (int i = 0; i < unitIds.Count; i++)
            {
                long instanceId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(instanceId);
                AIUnit aiUnit = ai.GetAIUnit(instanceId);

                // Marker actions tag which state the current list belongs to; a completed marker
                // confirms the switch and starts that state's clock from the stored decision time.
                int indexAwake = aiUnit.GetAIActionIndexByType<AIActionFairyAwake>();
                int indexSleep = aiUnit.GetAIActionIndexByType<AIActionFairySleep>();

                if (indexAwake >= 0 && aiUnit.GetAIActionByIndex(indexAwake).status == AIActionStatus.Completed)
                {
                    if (asleepToAwakeSinceMS.ContainsKey(instanceId))
                    {
                        awakeSinceMS.Add(instanceId, asleepToAwakeSinceMS[instanceId]);
                        asleepToAwakeSinceMS.Remove(instanceId);
                    }
                }

                if (indexSleep >= 0 && aiUnit.GetAIActionByIndex(indexSleep).status == AIActionStatus.Completed)
                {
                    if (awakeToSleepSinceMS.ContainsKey(instanceId))
                    {
                        asleepSinceMS.Add(instanceId, awakeToSleepSinceMS[instanceId]);
                        awakeToSleepSinceMS.Remove(instanceId);
                    }
                }

                // A new cycle is built when the pet has no state marker, has no actions, or has
                // finished them all; otherwise its current list keeps running.
                if ((indexAwake < 0 && indexSleep < 0) || ! aiUnit.IsHaveActions() || aiUnit.IsActionsCompleted())
                {
                    // Determine if pet is awake
                    bool isAwake = false;
                    if (newUnits.Contains(instanceId))
                    {
                        isAwake = true;
                    }
                    else
                    {
                        isAwake = CalcIsFairyAwake(context, aiUnit, unit);
                    }

                    // If awake, generate wander actions
                    if (isAwake)
                    {
                        // A new pet gets two wander cycles: the first call clears the list and
                        // adds the awake marker, the second finds the marker and only appends
                        // another wait, move, wait set.
                        bool isNew = newUnits.Contains(instanceId);
                        GenerateAIActionsAwake(context, aiUnit, unit, isNew);

                        if (isNew)
                        {
                            GenerateAIActionsAwake(context, aiUnit, unit, isNew);
                        }

                        // Waking from sleep opens a pending switch, and a new pet without a stamp
                        // starts its awake clock at once. A pet already awake keeps its stamp, so
                        // its sleepiness keeps growing across cycles.
                        if (asleepSinceMS.ContainsKey(instanceId))
                        {
                            asleepSinceMS.Remove(instanceId);
                            asleepToAwakeSinceMS.Add(instanceId, ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds());
                        }
                        else if (isNew && ! awakeSinceMS.ContainsKey(instanceId))
                        {
                            awakeSinceMS.Add(instanceId, ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds());
                        }
                    }
                    // otherwise generate sleep
                    else
                    {
                        GenerateAIActionsAsleep(context, aiUnit, unit);

                        // Going from awake to asleep opens a pending switch; a pet already asleep
                        // keeps its stamp, so its chance to wake keeps growing.
                        if (awakeSinceMS.ContainsKey(instanceId))
                        {
                            awakeSinceMS.Remove(instanceId);
                            awakeToSleepSinceMS.Add(instanceId, ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds());
                        }
                    }

                    newUnits.Remove(instanceId);
                }
            }

            // Marks init once any pet has been seen, which blocks the group split for pets
            // arriving later.
            if (unitIds.Count > 0)
			{
                isInit = true;
            }
        }

        /// <summary>
        /// Walks unitIds with an index that advances only when nothing is removed, so the element
        /// shifted into slot i is not skipped. A time-limited pet whose template is not unlocked is
        /// handed to the exit dispatcher and dropped from this list.
        /// </summary>
        private void OnUpdate10FPS_CheckForExpiredPets(GameLogicContext context)
        {
            for (int i = 0; i < unitIds.Count;)
            {
                long instanceId = unitIds[i];
                Unit unit = context.game.GetUnitByInstanceId(instanceId);

                UnitData unitData = UnitData.GetUnitById(unit.templateId);

                if (unitData is TimeLimitedPetUnitData && !(context.game.petManager.IsPetUnlocked(unitData.templateId)))
                {
                    AIUnit aiUnit = context.ai.GetAIUnit(unit.instanceId);

                    AIDispatchExit aiDispatcherExit = (context.ai.aiCoreGame as AIDispatchCoreGame).aiDispatcherExit;
                    aiDispatcherExit.AcceptUnit(context, aiUnit);

                    unitIds.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Called only when a cycle is rebuilt, not every tick: true when a uniform draw in 0 to 1
        /// does not exceed the awake chance. Example: 20 s awake gives sleepiness 0.2, so the
        /// chance is 0.8.
        /// </summary>
        private bool CalcIsFairyAwake(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            float pAwake = ExpertFairyState(context, aiUnit, unit);

            float rand = context.game.Random.Range(0f, 1f);

            if (rand <= pAwake)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the awake chance in 0 to 1. It is 1 for new pets and for pets with no awake or
        /// asleep stamp, such as one in a pending switch; otherwise it is read from the sleep or
        /// awake curve by elapsed server-time seconds and then clamped.
        /// </summary>
        private float ExpertFairyState(GameLogicContext context, AIUnit aiUnit, Unit unit)
		{
            if(newUnits.Contains(unit.instanceId))
            {
                return 1f;
            }    
            if (asleepSinceMS.ContainsKey(unit.instanceId))
            {
                DateTimeOffset asleepSince = DateTimeOffset.FromUnixTimeMilliseconds(asleepSinceMS[unit.instanceId]);
                TimeSpan sleptTime = (ServerTimeSubManager.serverTimeUtc - asleepSince);

                float awakeness = MathUtil.GetInterpolationValue(petSleepToWakeCurve, (float)sleptTime.TotalSeconds);
                awakeness = Mathf.Clamp(awakeness, 0f, 1f);
                return awakeness;
            }
            else if (awakeSinceMS.ContainsKey(unit.instanceId))
			{
                DateTimeOffset awakeSince = DateTimeOffset.FromUnixTimeMilliseconds(awakeSinceMS[unit.instanceId]);
                TimeSpan awakenTime = (ServerTimeSubManager.serverTimeUtc - awakeSince);

                float sleepiness = MathUtil.GetInterpolationValue(fairyStateChangeCurve, (float)awakenTime.TotalSeconds);

                sleepiness = Mathf.Clamp(sleepiness, 0, 1f);

                return 1f - sleepiness;
            }

            return 1f;
        }

        /// <summary>
        /// Appends one wander cycle: a wait, a walk to a random eligible node in the pet's room for
        /// walking pets, then a second wait. The awake marker is added, after clearing the list,
        /// only when missing, which is how a switch from sleep drops the sleep actions.
        /// </summary>
        private void GenerateAIActionsAwake(GameLogicContext context, AIUnit aiUnit, Unit unit, bool isNew)
		{
            if (aiUnit.GetAIActionIndexByType<AIActionFairyAwake>() < 0)
            {
                aiUnit.ClearAiAction();
                aiUnit.AddAiAction(new AIActionFairyAwake());
            }

            RoomsSubView roomsView = context.view.GetSubView<RoomsSubView>();

            RoomView roomView = roomsView?.GetRoomViewByUnit(unit);
            Vector3 randPos = GetRandomEligiblePos(context, roomView.Room.templateId);


            float moveSpeed = unit.GetMoveSpeed();
            Vector3 startPos = roomView.RoomToWorldPosition(unit.pos);

            float restTimeMin = 1;
            float restTimeMax = 2;

            // Rest time shrinks as speed rises: up to 0.4 gives 6 to 8 s, up to 0.66 gives 4 to 6
            // s, up to 1 gives 2 to 3 s, faster gives 0.5 to 1.5 s. New pets always get 4 to 6 s.
            if (moveSpeed <= 0.4f)
            {
                restTimeMin = 6;
                restTimeMax = 8;
            }
            else if (moveSpeed <= 0.66f)
            {
                restTimeMin = 4;
                restTimeMax = 6;
            }
            else if (moveSpeed <= 1f)
            {
                restTimeMin = 2f;
                restTimeMax = 3;
            }
            else
            {
                restTimeMin = 0.5f;
                restTimeMax = 1.5f;
            }

			if (isNew)
			{
                restTimeMin = 4;
                restTimeMax = 6;
            }

            // waitTo splits the rest between before and after the move; a 5 s rest with waitTo 0.3
            // waits 1.5 s, moves, then waits 3.5 s.
            float waitTo = context.game.Random.Range(0f, 1f);
            float restTimeTotal = context.game.Random.Range(restTimeMin, restTimeMax);
            float restTimeA = restTimeTotal * waitTo;       // How long before unit moves

            // Animation plays for restTimeA part
            aiUnit.AddAiAction(new AIActionWait(restTimeA, true));

            // Only walking pets move while awake; other pets just wait out the full rest time.
            if ((UnitData.GetUnitById(unit.templateId) as PetUnitData).moveMode == PetUnitData.PetMoveMode.Walk)
			{
                aiUnit.AddAiAction(GenerateMoveActions(startPos, randPos, unit.GetMoveSpeed(), context.view, false));
            }

            aiUnit.AddAiAction(new AIActionWait((restTimeTotal * (1 - waitTo)), true));
        }

        /// <summary>
        /// Builds one sleep cycle: the sleep marker when missing, a swim to a random spot at speed
        /// 10 for swimming pets, then a 3 to 5 s wait.
        /// </summary>
        private void GenerateAIActionsAsleep(GameLogicContext context, AIUnit aiUnit, Unit unit)
        {
            if (aiUnit.GetAIActionIndexByType<AIActionFairySleep>() < 0)
            {
                aiUnit.ClearAiAction();
                aiUnit.AddAiAction(new AIActionFairySleep());
            }

			if ((UnitData.GetUnitById(unit.templateId) as PetUnitData).moveMode == PetUnitData.PetMoveMode.Swim)
			{
                // move around its pool
                RoomsSubView roomsView = context.view.GetSubView<RoomsSubView>();
                RoomView roomView = roomsView?.GetRoomViewByUnit(unit);

                Vector3 startPos = roomView.RoomToWorldPosition(unit.pos);
                Vector3 randPos = GetRandomEligiblePos(context, roomView.Room.templateId);

                aiUnit.AddAiAction(GenerateMoveActions(startPos, randPos, 10f, context.view, false));
            }

            float restTimeB = context.game.Random.Range(3f, 5f);
            aiUnit.AddAiAction(new AIActionWait(restTimeB, false));
        }

        /// <summary>
        /// Takes a random eligible graph node from the wander dispatcher for the room template and
        /// returns its position cast to Vector3.
        /// </summary>
        public Vector3 GetRandomEligiblePos(GameLogicContext context, string roomId)
        {
            AIDispatchWander aiDispatcherWander = ((AIDispatchCoreGame)context.ai.aiCoreGame).GetAIDispatchWanderByRoomTemplateId(roomId);

            GraphNode randNode = aiDispatcherWander.GetRandomEligibleNode(context.view, context.game);
            Vector3 randPos = (Vector3)randNode.position;

            return randPos;
        }
    }
}
