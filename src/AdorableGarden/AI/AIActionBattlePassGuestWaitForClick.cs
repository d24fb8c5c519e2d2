/*
 * Puts a unit into a battle-pass click-wait state and completes, clearing that state, once the
 * state's status turns positive.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionBattlePassGuestWaitForClick : AIAction
    {
        public AIActionBattlePassGuestWaitForClick(long instanceId) : base(instanceId)
        {
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            // The first tick only installs the state, so completion can only be seen from the next
            // tick onward.
            if (unit.unitState == null || !(unit.unitState is UnitStateBattlePassWaitForClick))
            {
                unit.SetUnitState(new UnitStateBattlePassWaitForClick());
            }
            else
            {
                if ((unit.unitState as UnitStateBattlePassWaitForClick).status > 0)
                {
                    isCompleted = true;
                    unit.SetUnitState(null);
                    return;
                }
            }
        }
    }
}
