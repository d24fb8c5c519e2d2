/*
 * Keeps one legendary staff unit in the garden while its battle pass offer applies. Each 10 FPS
 * tick it looks at the unit's last queued AI action and appends the next one once that action
 * completes. The unit first gets a path to a lounge seat, then flies or walks there, then waits
 * for the invite cooldown or for a click. GetUnitMode reads the battle pass and avatar manager
 * state on every tick, so a change there can send the unit on to the next dispatcher at any step.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchBattlePassGuest : AIDispatchGarden
    {
        public new const string DISPATCHER_ID = "AIDispatchBattlePassGuest";
        HashSet<long> pathingUnits = new HashSet<long>();

        public AIDispatchBattlePassGuest(AIDispatch next)
        : base(DISPATCHER_ID, next)
        {
        }

        // =======================================
        // Object Overrides =====================
        // =======================================
        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            // Only units whose template is a LegendaryStaffUnitTemplate are accepted; any other
            // template type is refused.
            return UnitTemplate.GetUnitById(unit.templateId)
            is LegendaryStaffUnitTemplate;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            // Capacity is one unit: holding any id already counts as full.
            return unitIds.Count > 0;
        }

        bool IsBattlePassActiveForUnit(GardenGame game, string unitTemplateId)
        {
            // All three checks must pass: the current pass exists and is active, its elite guest
            // template matches this unit, and the premium level from GetPremiumLvl(true) is at
            // least 2.
            BattlePassDef active = BattlePassDef.GetById(game.battlePassManager.battlePassId);
            if (active == null || active.IsActive() == false)
            {
                return false;
            }
            if (active.GetBattlePassEliteGuest() != unitTemplateId)
            {
                return false;
            }
            if (game.battlePassManager.GetPremiumLvl(true) < 2)
            {
                return false;
            }
            return true;
        }

        int GetUnitMode(GardenGame game, string unitTemplateId)
        {
            // 0 = nothing right now (bp not active or premium not purchased)
            // 1 = wait for cooldown
            // 2 = click to pick up
            // 3 = immediately return (already started cd)
            if (IsBattlePassActiveForUnit(game, unitTemplateId) == false)
            {
                return 0;
            }
            // This check comes before the cooldown check, so an invite that is still running
            // returns mode 3 whatever the cooldown says.
            if (game.avatarManager.invBPGuestUntil.GetSecLeft() > 0)
            {
                return 3;
            }

            // The comparison uses >=, so if bpGuestInvCD is 1000 and the server time is 1000, the
            // result is mode 2 (click), not mode 1.
            long serverSecs = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (serverSecs >= game.avatarManager.bpGuestInvCD)
            {
                return 2;
            }

            return 1;
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            if ((context is GardenLogicContext) == false)
            {
                throw new UnityException("[AIDispatchExit].OnUpdate10FPS currently only supports Garden Logic Context");
            }
            GardenLogicContext gardenContext = context as GardenLogicContext;
            // process ids
            for (int i = 0; i < unitIds.Count;)
            {
                // The index only moves forward for units that stay in the list; after RemoveAt the
                // next id slides into slot i and is handled in the same pass.
                long unitId = unitIds[i];
                Unit unit = gardenContext.Game.GetUnit(unitId);
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }
                if (unit.ai.aiActions.Count <= 0)
                {
                    // create nav path
                    GardenView view = context.view.GetSubView<GardenSubView>().GardenView;
                    string seat = LoungeFloorDef.GetAvatarPlacementId(4);
                    Vector3 to = view.GetPlacementPoint("LoungeFloorDef", seat)
                    .GetPositionInRoomSpace();
                    // The find-path action to seat placement 4 is the first action in the list;
                    // later steps read its roomFrom, roomTo and path.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, to));
                    // This return ends the whole tick, so any units after this one are not
                    // processed until the next update.
                    return;
                }
                int mode = GetUnitMode(gardenContext.Game, unit.templateId);
                // Modes 0 and 3 clear the unit state, hand the unit to the next dispatcher and
                // drop it here, even while it is still moving.
                if (mode == 0 || mode == 3)
                {
                    // exit garden immediately, we shouldn't be here
                    unit.SetUnitState(null);
                    nextDispatcher.AcceptUnit(context, unit);
                    unitIds.RemoveAt(i);
                    continue;
                }
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
                {
                    // Only the find-path action exists, so movement is queued now. The unit faces
                    // right when the target x is greater than the start x. If AssignToFly returns
                    // true, only the face action is added; otherwise a move along the found path
                    // comes first.
                    if (unit.ai.aiActions.Count == 1)
                    {
                        AIActionFindPath path = unit.ai.GetAIActionOfType(typeof(AIActionFindPath).Name)
                        as AIActionFindPath;
                        bool isFaceRight = path.roomFrom.x < path.roomTo.x;
                        if (AssignToFly(context, path, unit, 0))
                        {
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFaceDirection(isFaceRight));
                        }
                        else
                        {
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(path.roomFrom, path.roomTo, path.path));
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFaceDirection(isFaceRight));
                        }
                    }
                    else if (mode == 1)
                    {
                        // The cooldown wait is appended only if it is not already the last action,
                        // so a completed wait is not queued again while the mode stays 1.
                        if ((unit.ai.aiActions[unit.ai.aiActions.Count - 1]
                        is AIActionBattlePassGuestWaitForCD) == false)
                        {
                            unit.ai.aiActions.Add(AIActionFactory.CreateAIActionBattlePassGuestWaitForCD(
                            gardenContext.Game.avatarManager.bpGuestInvCD));
                        }
                    }
                    else
                    {
                        // Mode 2 works the same way with the click wait, which also replaces a
                        // completed cooldown wait once the cooldown has passed.
                        if ((unit.ai.aiActions[unit.ai.aiActions.Count - 1]
                        is AIActionBattlePassGuestWaitForClick) == false)
                        {
                            unit.ai.aiActions.Add(
                                AIActionFactory.CreateAIActionBattlePassGuestWaitForClick());
                        }
                    }
                }
                ++i;
            }
        }
    }
}
