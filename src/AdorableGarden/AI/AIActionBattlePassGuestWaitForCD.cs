/*
 * Keeps a unit in a battle-pass cooldown wait state until server UTC time reaches a deadline in
 * Unix seconds, then clears that state and completes.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionBattlePassGuestWaitForCD : AIAction
    {
        private long waitUntil;

        public AIActionBattlePassGuestWaitForCD(long instanceId, long waitUntil) : base(instanceId)
        {
            this.waitUntil = waitUntil;
        }
        
        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
        {
            if (unit.unitState == null || !(unit.unitState is UnitStateBattlePassCDWait))
            {
                unit.SetUnitState(new UnitStateBattlePassCDWait(waitUntil));
            }
            else
            {
                var state = unit.unitState as UnitStateBattlePassCDWait;
                // Checks the installed state's deadline, not the field; with waitUntil 1000,
                // completion happens on the first later tick where server time is 1000 or more.
                if (ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() >= state.waitUntil)
                {
                    isCompleted = true;
                    unit.SetUnitState(null);
                    return;
                }
            }
        }
    }
}
