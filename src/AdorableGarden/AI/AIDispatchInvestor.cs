using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Responsible for overseeing an Investor behavior. Places an investor at their seat and signals for an investor action when they have arrived. 
    /// </summary>
    public class AIDispatchInvestor : AIDispatch
    {
        /// <summary>
        /// Identifier passed to the base dispatcher for this dispatcher.
        /// </summary>
        public const string MY_DISPATCHER_ID = "AIDispatchInvestor";

        //  === ATTRIBUTES ============================================================================================
        private PlacementPt seatPlacement;
        private bool isInit = false;

        //  === INITIALISATION ========================================================================================
        public AIDispatchInvestor(AIDispatch next) : base(MY_DISPATCHER_ID, next)
        {
        }

        //  === AIDispatch METHODS ====================================================================================
        /// <summary>
        /// returns true if this AIDispatcher deems this unit appropriate for processing
        /// </summary>
        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            if (unit == null)
            {
                return false;
            }

            UnitTemplate template = UnitTemplate.GetUnitById(unit.templateId);
            return (template is InvestorUnitTemplate);
        }

        /// <summary>
        /// returns true if this AIDispatcher is at maximum capacity and cannot handle anymore units
        /// </summary>
        public override bool IsMaxCapacity(LogicContext context)
        {
            // One investor at a time. A finished investor stays in unitIds, so the slot frees only
            // once GetUnit no longer finds it.
            return unitIds.Count > 0;
        }

        /// <summary>
        /// Use this to add a unit to be handled by this AIDispatcher
        /// </summary>
        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            // Capacity and type are checked again here, so a caller that skips IsCanAccept cannot
            // add a second or wrong unit.
            if (IsMaxCapacity(context) || !IsCanAccept(context, unit))
            {
                // AI Dispatcher is either at maximum capacity or is unable to handle given unit
                return;
            }

            base.AcceptUnit(context, unit);
        }

        private void Init(LogicContext context)
        {
            if (isInit)
            {
                return;
            }

            // The flag is set before the lookup, so Init does its work only on the first call,
            // whether or not a seat is found.
            isInit = true;
            GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
            seatPlacement = gardenView.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetInvestorPlacementId());
            if(seatPlacement == null)
            {
                throw new UnityException("[AIDispatchPartner].Init failed to find placement from: " + LoungeFloorDef.GetInvestorPlacementId());
            }
        }

        /// <summary>
        /// Called every 10 FPS to handle AI implementations
        /// </summary>
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);

            for (int i = 0; i < unitIds.Count; i++)
            {
                long unitInstanceId = unitIds[i];
                Unit unit = context.game.GetUnit(unitInstanceId);
                if (unit == null)
                {
                    // unit no longer exists, _something_ clearly went wrong here. Removing for cleanliness sake
                    unitIds.RemoveAt(i);
                    // Step back so the element that shifted into slot i is not skipped.
                    i--;
                    continue;
                }

                if(unit.ai.aiActions.Count <= 0)
                {
                    // unit has no ai actions, this is the start of processing
                    PlacementPt end = seatPlacement;

                    //  queue up some ai actions, starting with snapping to the destination
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionSnapTo(end.GetPositionInRoomSpace()));

                    // Ends this pass. With capacity one, no other unit is waiting.
                    return;
                }

                // Each branch below runs only after the newest action has completed, and each
                // appends exactly one follow-up.
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == false)
                {
                    // not finished this action yet
                    continue;
                }

                // Exit is the final step; the unit is left as is.
                if(unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionExit)
                {
                    // unit has finished exiting the garden
                    continue;
                }

                // The action chain is SnapTo, InvestorEntering, InvestorReward, InvestorExiting,
                // then Exit.
                if(unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorExiting)
                {
                    // unit has finished playing the reward animation, add on an ai action to mark completion of this investor
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExit());
                    continue;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorReward)
                {
                    // unit has finished receiving their reward, need to call for exiting the garden
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorExiting());
                    continue;
                }

                if(unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorEntering)
                {
                    // unit has entered the garden, signalling start of reward process
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorReward());
                    continue;
                }
                              
                if(unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionSnapTo)
                {
                    // unit has reached its destination, signal it entering
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorEntering());
                    continue;
                }

                // Any other completed action is outside the chain above and is treated as an
                // error.
                throw new UnityException("[AIDispatchPartner].OnUpdate10FPS failed to find valid handler for: " + unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType);
            }
        }
    }
}
