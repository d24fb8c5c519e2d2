/*
 * Seats at most one unit at a lounge placement point and steps it through a scripted visit.
 * OnUpdate10FPS looks up the seat once, then inspects only the last queued AI action of each
 * accepted unit. An empty queue gets a snap to the seat, and an unfinished action is left alone.
 * Each finished action appends the next one, in the order snap to, investor entering, investor
 * reward, investor exiting, exit. Units that no longer exist are dropped from the list.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Template;
using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchPartner : AIDispatch
    {
        public const string MY_DISPATCHER_ID = nameof(AIDispatchPartner);

        private PlacementPt seatPlacement; //the only seat allowed
        /// <summary>
        /// Set on the first Init call so the seat lookup runs once.
        /// </summary>
        private bool isInit;
        
        public AIDispatchPartner(AIDispatch next) : base(MY_DISPATCHER_ID, next)
        {
        }
        
        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            if (unit == null)
                return false;
            
            Miraren.AdorableGarden.Template.UnitTemplate unitT = Miraren.AdorableGarden.Template.UnitTemplate.GetUnitById(unit.templateId);
            return false;
        }
        
        public override bool IsMaxCapacity(LogicContext context)
        {
            // Capacity is one: any accepted unit fills it.
            return unitIds.Count > 0;
        }

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            // Capacity is checked before the base acceptance, which also refuses null and
            // duplicate units and clears the unit's actions.
            if (IsMaxCapacity(context) || !IsCanAccept(context, unit))
            {
                return;
            }
            base.AcceptUnit(context, unit);
        }
        
        private void Init(LogicContext context)
        {
            if (isInit) return;
            isInit = true;
            GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView as GardenView;
            
            // Needs the garden view from a context, which the constructor does not receive, so the
            // lookup happens on the first update; a missing placement throws.
            seatPlacement = gardenView.GetPlacementPoint(nameof(LoungeFloorDef), LoungeFloorDef.GetInvestorPlacementId());
            if (seatPlacement == null)
            {
                throw new UnityException($"[{nameof(AIDispatchPartner)}].{nameof(Init)} failed to find placement from: {LoungeFloorDef.GetInvestorPlacementId()}");
            }
        }
        
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);
            
            // The index advances only on units that are kept. Removing a vanished unit leaves i in
            // place, so the next unit shifts into that slot.
            for (int i = 0; i < unitIds.Count;)
            {
                long unitId = unitIds[i];
                Unit unit = context.game.GetUnit(unitId);
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }
                if (unit.ai.aiActions.Count <= 0)
                {
                    // Returns right after queuing the snap, so later units in the list wait until
                    // the next update.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionSnapTo(seatPlacement.GetPositionInRoomSpace()));
                    return;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == false)
                {
                    // The last action is still running; nothing is appended until it completes.
                    ++i;
                    continue;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionExit)
                {
                    // A finished exit is the end of the script, and the unit is left as is.
                    ++i;
                    continue;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorExiting)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExit());
                    ++i;
                    continue;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorReward)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorExiting());
                    ++i;
                    continue;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorEntering)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorReward());
                    ++i;
                    continue;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionSnapTo)
                {
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorEntering());
                    ++i;
                    continue;
                }
                else
                {
                    // Any other finished last action stops the update with an exception naming its
                    // action type.
                    throw new UnityException($"[{nameof(AIDispatchPartner)}].{nameof(OnUpdate10FPS)} failed to find valid handler for: " + unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType);
                }
            }
        }
    }
}
