using Pathfinding;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// This is a pre-meditated AI Dispatch solely to handle the Guest -> Harvest Honey -> Leave AI order
    /// </summary>
    public class AIDispatchHarvestHoney : AIDispatchGarden
    {
        /// <summary>
        /// Set by Init. Until a placement line is found, OnUpdate10FPS does nothing.
        /// </summary>
        public PlacementLine harvestPlacementLine { get; private set; }

        //  === ATTRIBUTES ============================================================================================
        private bool isInit = false;
        /// <summary>
        /// Units handed to a connector dispatcher for multi-floor pathing. A unit is taken off this
        /// set when it is accepted back.
        /// </summary>
        private HashSet<long> pathingUnits = new HashSet<long>();

        //  === INITIALISATION ========================================================================================
        public AIDispatchHarvestHoney(AIDispatch next) : base("AIDispatchHarvestHoney", next)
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

            return (template is GuestUnitTemplate);
        }

        /// <summary>
        /// returns true if this AIDispatcher is at maximum capacity and cannot handle anymore units
        /// </summary>
        public override bool IsMaxCapacity(LogicContext context)
        {
            GardenLogicContext gardenContext = context as GardenLogicContext;
            BearAISubController bearController = gardenContext.Ai.GetAISubController<BearAISubController>();
            // One is subtracted from the unlocked floor count; at 0 or below, no guest is taken.
            int numFloorsUnlocked = gardenContext.Game.CalcNumFloorsUnlocked() - 1;
            if (numFloorsUnlocked <= 0)
            {
                return true;
            }

            IdleNum minHoneyPerHarvest = BearAISubControllerExt.CalcMinHoneyPerHarvest(gardenContext);
            IdleNum totalResourceCount = gardenContext.Game.GetResourceCount(SpecType.RawHoney);
            int numberOfNotifyingFamilies = unitIds.Count;
            // Keeps one minimum harvest of honey reserved for every guest already here. Example:
            // 100 honey, minimum 20 and 3 guests leaves 40, which is at least 20, so there is
            // room; with 5 guests it leaves 0, so the dispatcher is full.
            IdleNum amountAvailable = totalResourceCount - minHoneyPerHarvest * numberOfNotifyingFamilies;
            return (amountAvailable < minHoneyPerHarvest);
        }

        /// <summary>
        /// Use this to add a unit to be handled by this AIDispatcher
        /// </summary>
        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            // A unit returning from a connector dispatcher is taken off the pathing set.
            base.AcceptUnit(context, unit);

            if (pathingUnits.Contains(unit.instanceId))
            {
                pathingUnits.Remove(unit.instanceId);
            }
        }

        private void Init(LogicContext context)
        {
            if (isInit)
            {
                return;
            }

            GardenLogicContext gardenContext = context as GardenLogicContext;
            GardenView gardenView = context.view.GetSubView<GardenSubView>().GardenView;
            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenContext.Game.gardenTemplateId);

            harvestPlacementLine = gardenView.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetHoneyHarvestPlacementId()) as PlacementLine;
            if (harvestPlacementLine == null)
            {
                SkyDebug.LogWarning("[AIDispatchHarvestHoney].Init failed to find harvestPlacement for garden " + gardenContext.Game.gardenTemplateId);
                // isInit stays false here, so the lookup is retried on every tick.
                return;
            }

            isInit = true;
        }

        /// <summary>
        /// Called every 10 FPS to handle AI implementations
        /// </summary>
        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);

            if (isInit == false)
            {
                return;
            }

            GardenLogicContext gardenContext = context as GardenLogicContext;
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

                if (unit.ai.aiActions.Count <= 0)
                {
                    // unit has no ai actions, this is the start of processing
                    Vector2 harvestPos = harvestPlacementLine.GetRandomPosOnLineInRoomSpace();

                    //  queue up some ai actions, starting with finding a path to the destination
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, harvestPos));
                    // Ends the whole pass, so at most one guest starts per tick and the rest are
                    // reached on the next tick.
                    return;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == false)
                {
                    // not finished this action yet
                    continue;
                }

                // last action is completed, check to see previous action (skip if this is the only action)
                if (unit.ai.aiActions.Count == 1)
                {
                    // there is no move action yet (and we are done with find path), get path and start move action
                    AIActionFindPath aiActionFindPath = unit.ai.GetAIActionOfType(typeof(AIActionFindPath).Name) as AIActionFindPath;

                    // A path that needs a connector is handed off, and the unit leaves this list
                    // until it is accepted back.
                    if (AssignToConnectorDispatch(context, aiActionFindPath, unit))
                    {
                        pathingUnits.Add(unit.instanceId);
                        unitIds.RemoveAt(i);
                        i--;
                        continue;
                    }

                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiActionFindPath.roomFrom, aiActionFindPath.roomTo, aiActionFindPath.path));
                    continue;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionMove)
                {
                    // unit has reached its destination, signal it harvesting honey
                    float harvestTime = gardenContext.Game.rng.Range(1f, 2f);
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionHarvestHoney(harvestTime));
                    continue;
                }

                // we _should_ be out of the harvestHoney stage and ready to enter the hibernation stage. Clean up and pass to next dispatcher
                unitIds.RemoveAt(i);
                i--;
                nextDispatcher.AcceptUnit(context, unit);
            }
        }
    }
}
