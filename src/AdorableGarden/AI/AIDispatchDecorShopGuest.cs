/*
 * Flies one daily decor shop guest into the garden, holds it there while its wait action runs,
 * then flies it out and drops it. Each tracked unit has two stages, told apart by its action
 * queue. An empty queue means it has not arrived yet: start flying, a straight two-point move to a
 * spot on the crop floor, stop flying, then wait. Once the final wait action completes, or the
 * earlier actions are done while the decor shop is locked, the unit is told to fly up past the top
 * crop floor and exit, and it leaves the list. The clearTimeSec delay is one counter shared by
 * every tracked unit.
 */
using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.View;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Responsible for flying in decorative guests that will visit the story book
    /// </summary>
    public class AIDispatchDecorShopGuest : AIDispatchGarden
    {
        public const string DISPATCHER_ID = "AIDispatchDecorShopGuest";

        //  === ATTRIBUTES ============================================================================================
        private float clearTimeSec = 0f;
        /// <summary>
        /// clearTimeSec must reach this value before a guest flies in. For example, at 0.1 seconds
        /// per tick that takes ten ticks in a row with no overlay open and no tutorial input lock.
        /// </summary>
        private const float CLEAR_DELAY_SEC = 1f;

        //  === INITIALISATION ========================================================================================
        public AIDispatchDecorShopGuest(AIDispatch next) : base(DISPATCHER_ID, next)
        {
            // The constructor throws a UnityException unless the next dispatcher in the chain is
            // an AIDispatchGarden.
            if (next is AIDispatchGarden == false)
            {
                throw new UnityException("[AIDispatchDecorShopGuest].Constructor expected next AIDispatch to be AIDispatchGarden");
            }
        }

        /// <summary>
        /// Only the template's type is checked, and IsCanAccept uses this same test.
        /// </summary>
        public static bool IsGuestTemplate(UnitTemplate unitTemplate)
        {
            return (unitTemplate is DailyDecorShopGuestUnitTemplate);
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

            // Acceptance depends only on the unit's template. The unit's position, state and
            // actions are not looked at.
            return IsGuestTemplate(UnitTemplate.GetUnitById(unit.templateId));
        }

        /// <summary>
        /// returns true if this AIDispatcher is at maximum capacity and cannot handle anymore units
        /// </summary>
        public override bool IsMaxCapacity(LogicContext context)
        {
            // Capacity is one unit, so a second guest is refused while the first is still tracked.
            return unitIds.Count > 0;
        }

        /// <summary>
        /// Use this to add a unit to be handled by this AIDispatcher
        /// </summary>
        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            // A unit that fails either check is ignored without any error, and no other dispatcher
            // is tried.
            if (IsMaxCapacity(context) || !IsCanAccept(context, unit))
            {
                // AI Dispatcher is either at maximum capacity or is unable to handle given unit
                return;
            }

            base.AcceptUnit(context, unit);
        }

        /// <summary>
        /// Called every 10 FPS to handle AI implementations
        /// </summary>
        /// <param name="context"></param>
        /// <param name="deltaTime10FPS"></param>
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            if (context is GardenLogicContext == false)
            {
                throw new UnityException("[AIDispatchDecorShopGuest].OnUpdate10FPS currently only supports Garden Logic Context");
            }

            GardenLogicContext gardenContext = context as GardenLogicContext;

            // Units are removed from the list inside this loop. The index is stepped back after
            // each removal so the next unit is not skipped.
            for (int i = 0; i < unitIds.Count; i++)
            {
                long unitInstanceId = unitIds[i];
                Unit unit = gardenContext.Game.GetUnit(unitInstanceId);
                if (unit == null)
                {
                    // unit no longer exists, _something_ clearly went wrong here. Removing for cleanliness sake
                    unitIds.RemoveAt(i);
                    i--;
                    continue;
                }

                // An empty queue means this unit has not been given its flight in yet.
                if (unit.ai.aiActions.Count <= 0)
                {
                    // queue up some actions, starting with taking off.
                    TutorialView tutorialView = MetaManager.instance.view.GetSubView<TutorialSubView>().TutorialView;
                    // Any overlay or tutorial lock sets the timer back to zero. The guest only
                    // arrives after a full clear stretch with no interruption.
                    if (ViewUIUtil.IsHaveOverlayOpen() || tutorialView.IsInputLocked())
                    {
                        clearTimeSec = 0f;
                        continue;
                    }

                    clearTimeSec += deltaTime10FPS;
                    if (clearTimeSec < CLEAR_DELAY_SEC)
                    {
                        continue;
                    }


                    GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;

                    // The target is in room space and is converted to world space for the
                    // waypoints below.
                    Vector2 endPos = GetCropFloorPos(context);

                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStartFlying(-1, -1));

                    List<Vector3> waypoints = new List<Vector3>
                    {
                        gardenView.RoomToWorldPosition(unit.pos),
                        gardenView.RoomToWorldPosition(endPos)
                    };

                    // The path is built from the two waypoints as a straight line, not from a
                    // pathfinding search.
                    ABPath path = ABPath.FakePath(waypoints, null);

                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(unit.pos, endPos, path));
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStopFlying(-1, -1));
                    // The wait action goes last so later ticks can find it by looking only at the
                    // final action.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionDecorShopGuestWait());
                    continue;
                }

                // Units whose final action is not a wait action are left alone. The arrival flight
                // is still playing, or the exit has already been queued.
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionDecorShopGuestWait)
                {
                    bool isCompleted = unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted;
                    // The guest leaves when its wait completes. It also leaves when every earlier
                    // action has finished but the decor shop is no longer unlocked.
                    if (isCompleted || (IsWaitActionRunning(unit) && !DailyDecorShopController.IsDecorShopUnlocked((gardenContext.Game))))
                    {
                        // wait action for this guest completed...flying out
                        DailyDecorShopGardenAISubController aiController = gardenContext.Ai.GetAISubController<DailyDecorShopGardenAISubController>();
                        if (aiController != null)
                        {
                            aiController.OnGuestLeaving(unit);
                        }

                        if (unit.unitState != null)
                        {
                            unit.SetUnitState(null);
                        }

                        // The queue is cleared before the exit actions are added, so the wait
                        // action is gone and this branch cannot run again for the unit.
                        unit.ai.ClearAIActions();

                        GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;

                        GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);

                        // The exit target is the first staff placement of the last crop floor,
                        // moved by a random x in [-1.5, 1.5] and up by 5. For example, a point at
                        // (2, 10, 0) with a roll of 0.7 gives (2.7, 15, 0).
                        CropFloorDef floorDef = gardenTemplate.cropFloorDefs[gardenTemplate.cropFloorDefs.Length - 1];
                        Vector3 endPos = gardenView.GetPlacementPoint(floorDef.defId, floorDef.GetStaffPlacementId(0)).GetPositionInRoomSpace() +
                                    new Vector3(gardenContext.Game.rng.Range(-1.5f, 1.5f), 5f, 0);

                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStartFlying(-1, -1));

                        List<Vector3> waypoints = new List<Vector3>
                        {
                            gardenView.RoomToWorldPosition(unit.pos),
                            gardenView.RoomToWorldPosition(endPos)
                        };

                        ABPath path = ABPath.FakePath(waypoints, null);

                        // Any path already held by the interpolator is dropped before the new move
                        // action is queued.
                        unit.ai.pathfindingInterpolator.SetPath(null);

                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(unit.pos, endPos, path));
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionStopFlying(-1, 0));
                        unit.ai.aiActions.Add(AIActionFactory.CreateAIActionExit());

                        // the unit has been reset and removed from the decorShopGuest dispatcher
                        unitIds.RemoveAt(i);
                        i--;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// If all AI actions completed with the exception of the wait action, we know the action has been cancelled. (Removed because crop shop was unlocked with a special IAP)
        /// </summary>
        private static bool IsWaitActionRunning(Unit unit)
        {
            // The last action, the wait action, is skipped. The result is true when every action
            // before it has completed, and also when only the wait action is queued.
            for (int i = 0; i < unit.ai.aiActions.Count - 1; i++)
            {
                if (unit.ai.aiActions[i].isCompleted == false)
                {
                    return false;
                }
            }

            return true;
        }

        //  === METHODS ===============================================================================================
        private static Vector2 GetCropFloorPos(LogicContext context)
        {
            // Floor index 1 is the floor the guest lands on. The view for it is looked up through
            // the floor manager's floor id.
            GardenGame gardenGame = context.game as GardenGame;
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
            FloorDef floorDef = gardenTemplate.GetFloorByIndex(1);
            Floor floor = gardenGame.floorManager.GetFloor(floorDef.defId);
            BaseRoomView floorView = (BaseRoomView)context.view.GetSubView<GardenSubView>().GardenView.GetFloorView(floor.floorId);

            // There are two landing spots: one just left of the fly placement and one just right
            // of the ladder placement, each raised by 0.2.
            Vector3 endPosLeft = floorView.GetPlacementPoint("PlacementFly").ToPlacementSettings().roomPos + new Vector3(-.4f, 0.2f, 0);
            Vector3 endPosRight = floorView.GetPlacementPoint("PlacementLadder").ToPlacementSettings().roomPos + new Vector3(+.9f, 0.2f, 0);

            Vector3 closestPositionTo = floorView.GetPlacementPoint(CropFloorDef.GetCropTipPlacementId()).ToPlacementSettings().roomPos;
            float distanceLeft = Vector3.Distance(endPosLeft, closestPositionTo);
            float distanceRight = Vector3.Distance(endPosRight, closestPositionTo);

            // The spot farther from the crop tip placement is returned. For example, left at
            // distance 1.0 and right at 2.5 returns the right spot, and a tie returns the left
            // spot.
            return (distanceRight > distanceLeft) ? endPosRight : endPosLeft;
        }
    }
}
