/*
 * Runs a visiting boost unit through a fixed chain of AI actions: snap to the investor seat,
 * entering, a speed boost, exiting, then exit. The first update looks up the seat placement once.
 * After that, each update appends the next action for a unit only when its last action has
 * completed, and the type of that last action decides what comes next. Only one unit is held at a
 * time, and AcceptUnit drops any unit beyond that or of the wrong template.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /*
        Used for boost units visiting the garden
        This AIDispatch will handle all the AI states needed

        SnapTo -> Entering -> Boost -> Exiting -> Exit
    */
    public class AIDispatchBoost : AIDispatch
    {
        public new const string MY_DISPATCHER_ID = "AIDispatchBoost";
        /// <summary>
        /// Set by Init on the first update and reused as the snap target for every unit after that.
        /// </summary>
        PlacementPt seatPlacement;
        bool isInit = false;

        public AIDispatchBoost(AIDispatch next)
        : base(MY_DISPATCHER_ID, next)
        {
        }

        // =======================================
        // Logic Interaction =====================
        // =======================================
        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            if (unit == null)
            {
                return false;
            }
            // Accepts only units whose template is a BoostUnitTemplate.
            return UnitTemplate.GetUnitById(unit.templateId)
            is BoostUnitTemplate;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            // Capacity is one unit: any held id makes the dispatcher full.
            return unitIds.Count > 0;
        }

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            // A refused unit, or any unit that arrives while one is already held, is dropped
            // without error and never reaches the base list.
            if (IsMaxCapacity(context) || IsCanAccept(context, unit) == false)
            {
                return;
            }

            base.AcceptUnit(context, unit);
        }

        void Init(LogicContext context)
        {
            if (isInit)
            {
                return;
            }
            // isInit is set before the lookup, so a lookup that throws is not tried again on later
            // calls.
            isInit = true;

            GardenView view = context.view.GetSubView<GardenSubView>().GardenView;
            seatPlacement = view.GetPlacementPoint("LoungeFloorDef",
            LoungeFloorDef.GetInvestorPlacementId());
            if (seatPlacement == null)
            {
                throw new UnityException("[AIDispatchBoost].Init failed to find placement from: "
                + LoungeFloorDef.GetInvestorPlacementId());
            }
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            // Init must run before the loop because the first action for a unit snaps it to
            // seatPlacement.
            Init(context);

            // process ids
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
                    // need to snap into position to sit
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionSnapTo(
                        seatPlacement.GetPositionInRoomSpace()));
                    // This return ends the tick for every unit, so the rest of the list waits
                    // until the next update.
                    return;
                }
                else
                {
                    // A unit whose last action is still running is skipped; nothing is added until
                    // that action completes.
                    if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == false)
                    {
                        ++i;
                        continue;
                    }
                    // Once a completed Exit is the last action, no branch adds anything, so the
                    // unit stays in the list with no further actions.
                    if ((unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionExit) == false)
                    {
                        // Each branch maps the finished action to the next one in the chain, read
                        // from the end: exiting leads to exit, either boost leads to exiting,
                        // entering leads to a boost, and snap leads to entering.
                        if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorExiting)
                        {
                            // need to exit garden
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExit());
                        }
                        else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionBoostHarvestSpd
                        || unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionBoostMvSpd)
                        {
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorExiting());
                        }
                        else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionInvestorEntering)
                        {
                            UnitTemplate unitT = UnitTemplate.GetUnitById(unit.templateId);
                            // The boost kind is chosen by the template's id string; any boost
                            // template id other than these two throws.
                            if (unitT.templateId == "HarvestSpdBoostUnitTemplate")
                            {
                                unit.ai.aiActions.Add(AIActionFactory.CreateAiActionBoostHarvestSpd());
                            }
                            else if (unitT.templateId == "MvSpdBoostUnitTemplate")
                            {
                                unit.ai.aiActions.Add(AIActionFactory.CreateAiActionBoostMvSpd());
                            }
                            else
                            {
                                throw new UnityException("[AIDispatchBoost].OnUpdate10FPS Unsupported unit type: " + unitT.templateId);
                            }
                        }
                        else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionSnapTo)
                        {
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionInvestorEntering());
                        }
                        else
                        {
                            // A last action of any type not listed above throws instead of being
                            // skipped.
                            throw new UnityException("[AIDispatchFestival].OnUpdate10FPS failed to find valid handler for: " + unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType);
                        }
                    }
                    // Only units that are kept, whether waiting or just given a new action, move
                    // the index forward.
                    ++i;
                }
            }
        }
    }
}
