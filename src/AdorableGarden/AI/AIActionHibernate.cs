/*
 * Puts a unit to sleep and wakes it in two phases shared by every hibernating unit. The first
 * update sets the hibernate state. On the next update, a unit in phase 0 moves every hibernating
 * unit on every floor, itself included, to phase 1. A unit in phase 1 then completes, clears its
 * state and gets the fixed awake time. If the heart-level ad perk is active and the shared
 * watch-ad perk still has seconds left, the unit skips sleep and gets the same awake time.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.AI{
    public class AIActionHibernate : AIAction{
        public AIActionHibernate(long instanceId) : base(instanceId){
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit){
            var gContext = (GardenLogicContext) context;

            // something else woke us up...
            if(isCompleted){
                return;
            }

            // Ad boost active, skip sleeping...
            if(gContext.Game.GetHeartLvlPerkValue(SpecType.HeartWatchAdSleeperBoost) > IdleNum.zero && gContext.Game.metaPerksManager.GetOrAddPerk("WatchAdBoostSharedPerkTemplate").GetVar<float>("secLeft") > 0){
                unit.ai.awakeSecLeft = GetLittleBearAwakeSec(context);
                isCompleted = true;
                // Clearing the state leaves the unit with no state when the action completes; the
                // phase-1 path below does the same.
                unit.SetUnitState(null);
                return;
            }

            if(!(unit.unitState is UnitStateHibernate)){
                unit.SetUnitState(new UnitStateHibernate());
            } else {
                var state = (UnitStateHibernate) unit.unitState;

                // Phase 1: wake everyone up, they will pick a fun thing to do...
                // They will get the go back to bed...
                if(state.state == 0){
                    // Any unit that reaches phase 0 wakes the others, so one caller is enough to
                    // move every sleeper to phase 1.
                    foreach(var kvp in gContext.Game.floorManager.floors){
                        var floor = kvp.Value;

                        foreach(var kvp2 in floor.unitsManager.units){
                            var otherUnit = kvp2.Value;
                            if(otherUnit.unitState is UnitStateHibernate){
                                ((UnitStateHibernate) otherUnit.unitState).state = 1;
                            }
                        }
                    }
                    return;
                }

                // Phase 2: go back to bed
                if(state.state == 1){
                    isCompleted = true;
                    unit.ai.awakeSecLeft = GetLittleBearAwakeSec(context);
                    unit.SetUnitState(null);
                    return;
                }
            }

        }

        /// <summary>
        /// Returns a fixed 180 seconds whatever the context; both wake paths use it.
        /// </summary>
        public static float GetLittleBearAwakeSec(LogicContext context){
            return 180f;
        }

    }
}
