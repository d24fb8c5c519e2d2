/*
 * Adds the honey a unit carries into an item box's value and clears the unit's carry state,
 * finishing in a single tick.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionDropHoney : AIAction
    {
        private string itemBoxId;
        public AIActionDropHoney(string itemBoxId ,long instanceId):base(instanceId)
        {
            this.itemBoxId = itemBoxId;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            var yardContext = context as YardLogicContext;
            var unitState = unit.unitState as UnitStateCarryHoney;
            // Completion is set before the state check, so a unit without a honey state ends the
            // action with nothing added.
            isCompleted = true;
            if (unitState == null) return;
            var selfCarry = unitState.honeyValue;
            var current = yardContext.Game.GetItemBoxValue(itemBoxId);
            // E.g. a stored 10 plus a carried 3 writes 13.
            yardContext.Game.UpdateItemBox(itemBoxId, current + selfCarry);
            unit.SetUnitState(null);
        }
    }
}
