/*
 * Completes on its first update without touching the unit, so it lasts a single tick.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI{
    public class AIActionInvestorEntering : AIAction{
        public AIActionInvestorEntering(long instanceId) : base(instanceId){
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit){
		    isCompleted = true;
        }
    }
}
