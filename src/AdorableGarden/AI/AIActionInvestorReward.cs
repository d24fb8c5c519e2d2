/*
 * Waits for the response to an investor reward shown through UnitStateInvestorReward. A negative
 * status counts secLeft down, and at zero the action logs "missed", clears the state and
 * completes. A status of zero keeps waiting, and a positive one logs "accepted" and completes. The
 * action itself never changes the status.
 */
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.AI{
    public class AIActionInvestorReward : AIAction{
        public AIActionInvestorReward(long instanceId) : base(instanceId){
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit){
            if(unit.unitState == null || !(unit.unitState is UnitStateInvestorReward)){
                unit.SetUnitState(new UnitStateInvestorReward(15));
            }else{
                var unitState = unit.unitState as UnitStateInvestorReward;

                // Check has timed out...
                if(unitState.status < 0){
                    // Only a negative status counts down, so a status of zero waits with no
                    // timeout.
                    unitState.secLeft -= deltaTime;

                    if(unitState.secLeft <= 0){
                        // Move on, no reward...
                        SpecialGuestAnalytics.Log("investor", "missed");
                        unit.SetUnitState(null);
                        this.isCompleted = true;
                        return;
                    }
                }

                // Has no actions been taken yet?
                if(unitState.status == 0){
                    return;
                }

                // Has accept been performed?
                if(unitState.status > 0){
                    SpecialGuestAnalytics.Log("investor", "accepted");
                    unit.SetUnitState(null);
                    this.isCompleted = true;
                }
            }
        }
    }
}
