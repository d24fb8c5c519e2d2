/*
 * Walks each staff unit to the spawn placement point named in its staff template, then hands it
 * on. A unit with an empty queue gets a path move from its current world position to that point,
 * followed by a face-direction action for the same placement. Once all its actions are complete,
 * the unit is passed to the next dispatcher and dropped from this one. It never reports full.
 */
using System;
using UnityEngine;
using Pathfinding;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.AI
{
    public class AIDispatchMoveToSpawnPos : AIDispatchBase
    {
        AIDispatchMoveToSpawnPos() : base(null) { }

        public AIDispatchMoveToSpawnPos ( string dispatcherId, AIDispatch next ) : base ( dispatcherId, next )
        {

        }

        public override bool IsMaxCapacity ( GameLogicContext context )
        {
            return false;
        }

        public override bool IsCanAccept(AIUnit aiUnit)
        {
            // Confirm it's a Staff
            UnitData typeForUnit = UnitData.GetUnitById(aiUnit.unit.templateId);
            // Only units whose template resolves to StaffUnitData are accepted.
            return typeForUnit is StaffUnitData;
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;
            CoreGameView view = context.view;

            int i = 0;
            while ( i < unitIds.Count )
            {
                long unitId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(unitId);
                // Ids whose unit or AI unit no longer resolves are dropped without advancing i.
                if (unit == null) { unitIds.RemoveAt(i); continue; }
                Room fromRoom = game.GetRoomByUnit(unit);
                AIUnit aiUnit = ai.GetAIUnit(unitId);
                if (aiUnit == null) { unitIds.RemoveAt(i); continue; }

                // The route is planned once, while the queue is empty; later ticks only wait for
                // it to complete.
                if (!aiUnit.IsHaveActions())
                {
                    // Time to find a home
                    StaffUnitData staffData = UnitData.GetUnitById(unit.templateId) as StaffUnitData;
                    RoomView spawnRoom = view.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);
                    // The spawn placement id picks both the room view and the point within it.
                    PlacementPoint moveToPoint = view.GetRoomViewByPlacementId(staffData.spawnPlacementId).GetPlacementPoint(staffData.spawnPlacementId);
                    
                    // Move to spawn point
                    aiUnit.AddAiAction(GenerateMoveActions(spawnRoom.RoomToWorldPosition(unit.pos), moveToPoint.GetPositionInWorldSpace(), unit.GetMoveSpeed(), view, false));
                    aiUnit.AddAiAction(new AIActionFaceDirection(staffData.spawnPlacementId));
                }
                else if ( aiUnit.IsActionsCompleted() )
                {
                    // The unit is marked done for this dispatcher before it is passed on. After
                    // removal, continue skips i++ because the list has shifted.
                    aiUnit.OnDispatcherDone(dispatcherId);
                    nextDispatcher.AcceptUnit(context, aiUnit);
                    unitIds.RemoveAt(i);
                    continue;
                }

                i++;
            }
        }
    }
}
