/*
 * Seats one unit at a table and drives it through a fixed chain of AI actions: find a path to the
 * seat, move, wait to order, then wait for its crop. Each tick only the unit's last action is
 * inspected; when it has completed, the next action is appended. Once the crop wait completes, the
 * unit is marked in completedDispatch and handed to the next dispatcher. If the path needs a
 * connector, the unit is handed to a connector dispatcher and its id is kept in pathingUnit, which
 * reserves the table until that unit is accepted back. The seat placement is looked up lazily from
 * the garden view on the first tick.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchEatAtTable : AIDispatchGarden
    {
        /// <summary>
        /// Copied from TableIds in the constructor; the seat id is resolved to a placement point in
        /// Init, while the serve id is only stored.
        /// </summary>
        public string seatPlacementId { get; private set; }
        public string servePlacementId { get; private set; }

        /// <summary>
        /// Null until Init has resolved seatPlacementId on the first tick.
        /// </summary>
        public PlacementPt seatPlacement { get; protected set; }
        public int tableSetIndex { get; private set; }

        private bool isInit;

        /// <summary>
        /// -1 when no unit is away at a connector; otherwise the instance id of the unit that was
        /// handed off there and is still expected back.
        /// </summary>
        private long pathingUnit = -1;
        
        public AIDispatchEatAtTable(string dispatchId, TableIds tableIds, AIDispatch next) : base(dispatchId, next)
        {
            seatPlacementId = tableIds.seatPlacementId;
            servePlacementId = tableIds.servePlacementId;
            this.tableSetIndex = tableSetIndex;
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            return unit != null;
        }

        /// <summary>
        /// Reports full while a unit is away at a connector, so the seat stays reserved for that
        /// unit.
        /// </summary>
        public override bool IsMaxCapacity(LogicContext context)
        {
            // if there are links pending, then return as full
            if (pathingUnit >= 0) return true;
            
            // only accept 1 unit at a time
            return unitIds.Count > 0;
        }

        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            base.AcceptUnit(context, unit);
            // The unit returning from the connector releases the reservation, leaving capacity to
            // depend on unitIds alone.
            if (unit.instanceId == pathingUnit) pathingUnit = -1;
        }

        /// <summary>
        /// Looks only at the first held unit: true while it is in UnitStateWaitToOrder and that
        /// state is not yet complete.
        /// </summary>
        public bool IsGuestReadyToOrder(LogicContext context)
        {
            if (unitIds.Count <= 0) return false;
            Unit unit = context.game.GetUnit(unitIds[0]);
            if (unit == null) return false;
            
            // check if unit is waiting to order
            if (unit.unitState is UnitStateWaitToOrder unitStateWaitToOrder && unitStateWaitToOrder.isComplete == false)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// With no cropTemplateId, true if any order still has countLeft above zero; with an id,
        /// the first order for that crop decides. Example: orders [A:0, B:2] give true for null,
        /// false for "A", and false for "C", which has no order.
        /// </summary>
        public bool IsGuestReadyToEat(LogicContext context, string cropTemplateId = null)
        {
            if (unitIds.Count <= 0) return false;
            Unit unit = context.game.GetUnit(unitIds[0]);
            if (unit == null) return false;

            if (!(unit.unitState is UnitStateWaitForCrop unitStateWaitForCrop)) return false;
            
            foreach (var order in unitStateWaitForCrop.orders)
            {
                if (cropTemplateId == null && order.countLeft > 0)
                {
                    return true;
                }
                else if(cropTemplateId != null && cropTemplateId == order.cropTemplateId) {
                    return order.countLeft > 0;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Protected and virtual so subclasses can call it from their own update; the isInit guard
        /// makes repeated calls return at once. The cast assumes a GardenLogicContext.
        /// </summary>
        protected virtual void Init(LogicContext context)
        {
            if (isInit) return;
            isInit = true;
            
            GardenView gardenView = (context as GardenLogicContext).view.GetSubView<GardenSubView>().GardenView;
            seatPlacement = gardenView.GetPlacementPoint(nameof(LoungeFloorDef), seatPlacementId);
            // A seat id that matches no placement point stops the update with an exception instead
            // of leaving units pathing to nothing.
            if (seatPlacement == null)
                throw new UnityException("[AIDispatchEatAtTable].Init failed to find placementTable from: " + seatPlacementId);
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            Init(context);
            
            // i advances only past units that stay in this dispatcher; removals keep i in place.
            for (int i = 0; i < unitIds.Count;)
            {
                long unitInstId = unitIds[i];
                Unit unit = context.game.GetUnit(unitInstId);
                // unit instance is no longer there
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }

                if (unit.ai.aiActions.Count <= 0)
                {
                    // A unit with no actions gets a path request to the seat; the return ends this
                    // tick, so the units after it wait for a later tick.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, seatPlacement.GetPositionInRoomSpace()));
                    return;
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted == false)
                {
                    i++;
                    continue;
                }
                
                // A completed crop wait ends the meal, so the unit leaves this table.
                if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionWaitForCrop)
                {
                    unitIds.RemoveAt(i);
                    unit.ai.completedDispatch.Add(dispatcherId);
                    nextDispatcher.AcceptUnit(context, unit);
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionWaitToOrder)
                {
                    // Ordering has finished, so the crops to wait for are generated and queued.
                    List<CropOrder> orders = GenerateCropOrders(context);
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionWaitForCrop(orders));
                }
                // expecting a successful move action, and everything is nice
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionMove)
                {
                    // Arrival at the seat leads to waiting to order.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionWaitToOrder());
                }
                else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionFindPath)
                {
                    AIActionFindPath actionFindPath = unit.ai.GetAIActionOfType(nameof(AIActionFindPath)) as AIActionFindPath;
                    // When the path crosses a connector, the unit is handed off and the table
                    // stays reserved for it through pathingUnit.
                    if (AssignToConnectorDispatch(context, actionFindPath, unit) == true)
                    {
                        pathingUnit = unit.instanceId;
                        unitIds.RemoveAt(i);
                        continue;
                    }
                    // The path stays on this floor, so the unit moves along it directly.
                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(actionFindPath.roomFrom, actionFindPath.roomTo, actionFindPath.path));
                }
                else
                {
                    // Any other last action has no step in this chain and is treated as an error.
                    throw new UnityException("[AIDispatchEatAtTable].OnUpdate10FPS failed to find valid handler for: " + unit.ai.aiActions[unit.ai.aiActions.Count - 1].actionType);
                }
                i++;
            }
        }
        
        /// <summary>
        /// Builds a one-entry order list from the crop selector of the garden's core dispatcher;
        /// the casts assume a GardenLogicContext whose aiDispatchCore is an AIDispatchCoreGarden.
        /// </summary>
        private List<CropOrder> GenerateCropOrders (LogicContext context) {
            GardenLogicContext gardenLogicContext = context as GardenLogicContext;
            List<CropOrder> orders = new List<CropOrder>();
            
            string cropId; int cropCount;
            ((AIDispatchCoreGarden)gardenLogicContext.Ai.aiDispatchCore).cropSelector.GenerateCropOrder (gardenLogicContext, out cropId, out cropCount);
            orders.Add(new CropOrder(cropId, cropCount));
            
            return orders;
        }
    }
}
