/*
 * Runs staff units through two child stages: moving to the spawn position and then idling.
 * AcceptUnit picks the stage from how many MOVE_TO_SPAWN orders the unit has completed, so a unit
 * that has already reached spawn goes straight to idle. ForceMoveToSpawnPos removes a unit from
 * both children and starts it at move-to-spawn again. Each tick only forwards to the children in
 * list order.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI {

    public class AIDispatchStaff : AIDispatchWithChildren {
        public AIDispatchMoveToSpawnPos aiDispatchMoveToSpawn;
        public AIDispatchIdle aiDispatchIdle;
        /// <summary>
        /// Seeded from UnityEngine.Random.state when the dispatcher is constructed.
        /// </summary>
        public RandomUtil.Generator random;

        private List<AIDispatch> updateList;

        private const string ID_MOVE_TO_SPAWN = "MOVE_TO_SPAWN";
        private const string ID_IDLE = "IDLE";

        public AIDispatchStaff() : base(nameof(AIDispatchStaff)) {
            this.random = new RandomUtil.Generator(UnityEngine.Random.state);
            // The move-to-spawn child receives this dispatcher as well as its id.
            this.aiDispatchMoveToSpawn = new AIDispatchMoveToSpawnPos(ID_MOVE_TO_SPAWN, this);
            this.aiDispatchIdle = new AIDispatchIdle(ID_IDLE);
            this.updateList = new List<AIDispatch>() { aiDispatchMoveToSpawn, aiDispatchIdle, };
        }

        /// <summary>
        /// Never full, so any staff unit can be taken.
        /// </summary>
        public override bool IsMaxCapacity(GameLogicContext context) { return false; }

        public override bool IsCanAccept(AIUnit aiUnit) {
            var data = UnitData.GetUnitById(aiUnit.unit.templateId);
            return data is StaffUnitData;
        }
        /// <summary>
        /// A staff unit counts as set up once it has reached the idle stage.
        /// </summary>
        public bool IsInitComplete(AIUnit aiUnit) {
            return aiDispatchIdle.unitIds.Contains(aiUnit.unit.instanceId);
        }

        public override void AcceptUnit(GameLogicContext context, AIUnit aiUnit) {
            if (!IsCanAccept(aiUnit)) {
                return;
            }

            // Actions are cleared only the first time a unit is registered; accepting it again
            // keeps whatever it is doing.
            if (!unitIds.Contains(aiUnit.unit.instanceId)) {
                unitIds.Add(aiUnit.unit.instanceId);
                aiUnit.ClearAiAction();
            }

            int numCompleteMoveToSpawn = aiUnit.CountDispatcherOrderComplete(ID_MOVE_TO_SPAWN);

            // Default to begin
            AIDispatch next = aiDispatchMoveToSpawn;
            // Any completed move-to-spawn order sends the unit to idle instead of moving it again.
            if (numCompleteMoveToSpawn > 0) {
                next = aiDispatchIdle;
            }

            next.AcceptUnit(context, aiUnit);
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime) {
            for (int i = 0; i < this.updateList.Count; i++) {
                this.updateList[i].OnUpdate10FPS(context, deltaTime);
            }
        }

        public void ForceMoveToSpawnPos(GameLogicContext context, Staff staff, Unit unit) {
            AIUnit aiUnit = context.ai.GetAIUnit(unit.instanceId);
            if (!this.unitIds.Contains(unit.instanceId)) {
                this.AcceptUnit(context, aiUnit);
            }
            // Actions are cleared and the unit is removed from every child before the spawn stage
            // takes it, so the idle stage can no longer advance it.
            aiUnit.ClearAiAction();
            
            foreach (AIDispatch dispatch in this.updateList) {
                dispatch.unitIds.Remove(unit.instanceId);
            }

            this.aiDispatchMoveToSpawn.AcceptUnit(context, aiUnit);
        }

    }
}
