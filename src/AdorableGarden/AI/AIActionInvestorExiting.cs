/*
 * Completes on its first update and changes nothing on the unit, so it lasts one tick.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI{
    public class AIActionInvestorExiting : AIAction{
        public AIActionInvestorExiting(long instanceId) : base(instanceId){
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit){
            isCompleted = true;
        }

    }
}
