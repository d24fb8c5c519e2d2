/*
 * Keeps units parked. Each tick it drops ids whose unit or AI unit no longer resolves, and gives
 * any unit with an empty queue a single AIActionWait(-1f), so that queue is not empty on later
 * ticks. It never reports full and hands no unit on.
 */
using System;
using UnityEngine;
using Pathfinding;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.AI
{
    public class AIDispatchIdle : AIDispatchBase
    {
        AIDispatchIdle() : base(null) { }

        public AIDispatchIdle(string dispatcherId) : base(dispatcherId) { }

        public override bool IsMaxCapacity(GameLogicContext context)
        {
            return false;
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            CoreGame game = context.game;

            int i = 0;
            // A while loop is used because RemoveAt shifts the next id into index i; i only
            // advances when nothing was removed.
            while (i < unitIds.Count)
            {
                long unitId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(unitId);

                AIUnit aiUnit = context.ai.GetAIUnit(unitId);

                if (unit == null || aiUnit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }

                // Not used atm
                Room fromRoom = game.GetRoomByUnit(unit);

                if (!aiUnit.IsHaveActions())
                {
                    // Add a placeholder of doing nothing if it's the first time through
                    aiUnit.AddAiAction(new AIActionWait(-1f));
                }

                i++;
            }
        }
    }
}
