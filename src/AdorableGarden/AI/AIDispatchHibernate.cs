using Pathfinding;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// This is a pre-meditated AI Dispatch solely to handle the Guest -> Hibernate -> Leave AI order
    /// </summary>
    public class AIDispatchHibernate : AIDispatchGarden
    {
        /// <summary>
        /// Set by Init. Until the rest placement is found, OnUpdate10FPS does nothing.
        /// </summary>
        public PlacementPt restPt { get; private set; }

        /// <summary>
        /// Instance id of a unit out on a connector dispatcher; -1 means none. While set, the slot
        /// stays reserved for that unit alone.
        /// </summary>
        public long pathingUnit { get; private set; } = -1;

        //  === ATTRIBUTES ============================================================================================
        private string restPlacementId;
        private bool isInit = false;

        //  === INITIALISATION ========================================================================================
        public AIDispatchHibernate(string restPlacementId, AIDispatch next) : base("AIDispatchHibernate_" + restPlacementId, next)
        {
            this.restPlacementId = restPlacementId;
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

            // While a unit is away pathing, only that same unit is accepted back.
            if (pathingUnit >= 0)
            {
                return unit.instanceId == pathingUnit;
            }

            if (unitIds.Count > 0)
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
            return unitIds.Count > 0 || pathingUnit >= 0;
        }

        /// <summary>
        /// Use this to add a unit to be handled by this AIDispatcher
        /// </summary>
        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            base.AcceptUnit(context, unit);

            // The reservation ends when the pathing unit is accepted back.
            if (pathingUnit == unit.instanceId)
            {
                pathingUnit = -1;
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

            restPt = gardenView.GetPlacementPoint("LoungeFloorDef", restPlacementId);
            if (restPt == null)
            {
                SkyDebug.LogWarning("[AIDispatchHibernate].Init failed to find placement for garden " + gardenContext.Game.gardenTemplateId + " with " + restPlacementId);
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
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, restPt.GetPositionInRoomSpace()));
                    // Ends this pass. With only one unit allowed, nothing else is waiting.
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

                    if (AssignToConnectorDispatch(context, aiActionFindPath, unit))
                    {
                        // Holds the slot for this unit while it is handed to the connector
                        // dispatcher.
                        pathingUnit = unit.instanceId;
                        unitIds.RemoveAt(i);
                        i--;
                        continue;
                    }

                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiActionFindPath.roomFrom, aiActionFindPath.roomTo, aiActionFindPath.path));
                    continue;
                }

                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionMove)
                {
                    // unit has reached its destination, signal it hibernating
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionHibernate());
                    continue;
                }

                // we _should_ be out of the hibernate stage and ready to enter the exit stage. Clean up and pass to next dispatcher
                unitIds.RemoveAt(i);
                i--;
                nextDispatcher.AcceptUnit(context, unit);
            }
        }
    }
}
