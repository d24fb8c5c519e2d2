/*
 * Drives a special guest that, once tapped, waits until the "LoginReward" tutorial is completed,
 * then finishes its special AI action and clears its state. Each update first returns when the
 * unit has no unfinished special action. Otherwise it moves the state from null, to
 * wait-for-click, to UnitStateErikaWait.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.LiveEvent;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.Buff
{
    public class BuffErika : Buff
    {
        public BuffErika()
        {
        }
        public override void OnBuffUpdate(GameLogicContext context, long unitInstanceId, float deltaTime)
        {
            var unit = context.game.GetUnitByInstanceId(unitInstanceId);
            var aiUnit = context.ai.GetAIUnit(unit.instanceId);
            var idx = aiUnit.GetAIActionIndexByType<AIActionSpecialUnit>();
            if (idx < 0)
            {
                return;
            }

            var action = aiUnit.GetAIActionByIndex(idx) as AIActionSpecialUnit;
            if (action.status == AIActionStatus.Finished)
            {
                return;
            }

            if (unit.unitState == null)
            {
                unit.SetUnitState(new UnitStateSpecialWaitForClick());
                return;
            }

            if (unit.unitState is UnitStateErikaWait)
            {
                // Checked on every update while waiting, so the guest leaves on the first update
                // after that tutorial completes. The finished action makes later updates return
                // early.
                if (context.game.IsTutorialCompleted("LoginReward"))
                {
                    action.status = AIActionStatus.Finished;
                    unit.SetUnitState(null);
                    return;
                }
            }
            else if (unit.unitState is UnitStateSpecialWaitForClick waitForClickState)
            {
                if (waitForClickState.isClicked)
                {
                    unit.SetUnitState(null);
                    unit.SetUnitState(new UnitStateErikaWait());
                }
            }
        }
    }
}
