/*
 * Runs a timed honey harvest, with the countdown kept in the unit's harvesting state. The first
 * update only puts the unit into that state. Later updates count it down, then harvest the raw
 * honey, scale it by the honey perk, round it, and switch the unit to carrying that honey.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Template;
using UnityEngine;
using Miraren.Numeric;
using Miraren.Util;

namespace Miraren.AdorableGarden.AI
{
    public class AIActionHarvestHoney : AIAction
    {
        public float harvestSec;

        public AIActionHarvestHoney(float harvestSec, long instanceId) : base(instanceId)
        {
            this.harvestSec = harvestSec;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Model.Unit unit)
        {
            var pplgic = (GardenLogicContext)context;
            if (!(unit.unitState is UnitStateHarvesting))
            {
                // No time is taken off on this update. If another state replaces this one, the
                // countdown starts again from the full harvestSec.
                unit.SetUnitState(new UnitStateHarvesting(harvestSec));
                return;
            }
            var unitStateHarvesting = (UnitStateHarvesting)unit.unitState;
            unitStateHarvesting.harvestSec -= deltaTime;
            // For example, with harvestSec 2 and deltaTime 0.5, the harvest finishes on the fourth
            // update after the first one.
            if (unitStateHarvesting.harvestSec <= 0)
            {
                unitStateHarvesting.harvestSec = 0;
                isCompleted = true;
                IdleNum honey = pplgic.Ai.GetAISubController<BearAISubController>().HarvestRawHoney(context);
                IdleNum factor = pplgic.Game.GetHeartLvlPerkValue(SpecType.HoneyIncrease);
                IdleNum honeyFinal = IdleNumUtil.RoundBelow1K(honey * factor);
                unit.SetUnitState(new UnitStateCarryHoney(honeyFinal));
            }
        }
    }
}
