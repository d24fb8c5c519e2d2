/*
 * Removes a unit for its context: from its current floor in a garden, or from the room in a yard;
 * it completes in one tick either way.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionExit : AIAction
    {
        public AIActionExit(long instanceId):base(instanceId)
        {
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            if (context is GardenLogicContext)
            {
                var gameLogicContext = context as GardenLogicContext;
                // The floor is looked up from the unit's instance id before the unit leaves it.
                var floorId = gameLogicContext.Game.GetFloorIdByUnitId(unit.instanceId);
                gameLogicContext.Game.floorManager.GetFloor(floorId).UnitExitFloor(unit);
            }
            //处理大宅的UnitExit
            else if ((context is YardLogicContext))
            {
                var yardLogicContext = context as YardLogicContext;
                yardLogicContext.Game.UnitExitRoom(unit);
            }

            isCompleted = true;
        }
    }
}
