/*
 * Routes every yard unit to one sub-dispatcher and takes units back when a sub-dispatcher is done
 * with them. On the first 10 FPS tick it builds the sub-dispatchers: transfer to garden, wander,
 * the left and right exits, and one honey drop per point in PlacementSetDropHoney. Each is built
 * with this object as its next dispatcher, so a finished unit comes back here. Each tick it first
 * updates every sub-dispatcher and then empties its own queue. A unit's one-shot
 * defaultAIDispatcher wins; otherwise avatars wander, staff choose between wandering and leaving,
 * and guests get a weighted pick shaped by their recorded wander count.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchCoreYard : AIDispatch
    {
        /// <summary>
        /// Serves both as the wander sub-dispatcher's id and as the value counted in a guest's
        /// completedDispatch to find how often it has wandered.
        /// </summary>
        private const string AIDISPATCH_WANDER_ID = "AIDispatchYardWander";

        private AIDispatchWanderYard aiDispatchWander;
        private AIDispatchTransferToGarden aiDispatchTransferToGarden;
        private List<AIDispatchDropHoneyYard> aiDispatchDropHoneys;
        private List<AIDispatchExit> aiDispatchExitsLeft;
        private List<AIDispatchExit> aiDispatchExitsRight;
        
        /// <summary>
        /// Set once Init has run on the first tick. Init needs the yard view from a LogicContext,
        /// which the constructor does not have.
        /// </summary>
        private bool isInit;

        /// <summary>
        /// Holds every sub-dispatcher in creation order. Both the per-tick update and
        /// GetDispatchById walk this list.
        /// </summary>
        private List<AIDispatch> allAIDispatch;
        
        public AIDispatchCoreYard() : base(typeof(AIDispatchCoreYard).Name, null)
        {
            allAIDispatch = new List<AIDispatch>();
        }

        private void Init(LogicContext context)
        {
            // Init expects a YardLogicContext; the yard view and template id below are read
            // through it.
            YardLogicContext yardCtx = context as YardLogicContext;

            aiDispatchTransferToGarden = new AIDispatchTransferToGarden(this);
            allAIDispatch.Add(aiDispatchTransferToGarden);
            
            aiDispatchWander = new AIDispatchWanderYard(AIDISPATCH_WANDER_ID, this);
            allAIDispatch.Add(aiDispatchWander);

            aiDispatchExitsLeft = new List<AIDispatchExit>();
            aiDispatchExitsLeft.Add(new AIDispatchExit("ExitLeft01", "PlacementEntranceLeft01"));
            aiDispatchExitsLeft.Add(new AIDispatchExit("ExitLeft02", "PlacementEntranceLeft02"));
            
            aiDispatchExitsRight = new List<AIDispatchExit>();
            aiDispatchExitsRight.Add(new AIDispatchExit("ExitRight01", "PlacementEntranceRight01"));
            aiDispatchExitsRight.Add(new AIDispatchExit("ExitRight01", "PlacementEntranceRight02"));

            allAIDispatch.AddRange(aiDispatchExitsLeft);
            allAIDispatch.AddRange(aiDispatchExitsRight);

            var dropHoneyPlacementSet = yardCtx.View.GetSubView<YardSubView>().YardView
                .GetPlacementPoint("PlacementSetDropHoney") as PlacementSet;
            // A yard without this set, or with an empty one, throws on the first tick.
            // PickDispatchForGuest indexes aiDispatchDropHoneys and needs at least one entry.
            if (dropHoneyPlacementSet == null)
            {
                throw new UnityException(
                    $"[AIDispatchCoreYard].Init Could not find PlacementSetDropHoney in {yardCtx.Game.yardTemplateId}");
            }

            if (dropHoneyPlacementSet.setPlacements == null || dropHoneyPlacementSet.setPlacements.Length == 0)
            {
                throw new UnityException(
                    $"[AIDispatchCoreYard].Init PlacementSetDropHoney's setPlacements is null in {yardCtx.Game.yardTemplateId}");
            }

            aiDispatchDropHoneys = new List<AIDispatchDropHoneyYard>();
            // Builds one drop dispatcher per point, with an id made from the point's placementId,
            // so a random pick spreads honey carriers over the drop points.
            foreach (var placementPt in dropHoneyPlacementSet.setPlacements)
            {
                aiDispatchDropHoneys.Add(new AIDispatchDropHoneyYard(
                    $"AIDispatchDropHoney-{placementPt.placementId}", placementPt.placementId, this));
            }
            allAIDispatch.AddRange(aiDispatchDropHoneys);
        }

        public override void AcceptUnit(LogicContext context, Model.Unit unit)
        {
            if (!IsCanAccept(context, unit))
            {
                throw new UnityException(
                    $"[AIDispatchGuest].AcceptUnit cannot accept unit: {unit.templateId}");
            }

            // Old actions are cleared so the sub-dispatcher chosen on the next tick starts its
            // action sequence from an empty list.
            unit.ai.ClearAIActions();
            unitIds.Add(unit.instanceId);
        }

        public override bool IsCanAccept(LogicContext context, Model.Unit unit)
        {
            return true;
        }

        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            if (!isInit)
            {
                Init(context);
                isInit = true;
            }
            
            // Sub-dispatchers run before routing. A unit routed below starts its actions on the
            // next tick, and a unit that a sub-dispatcher hands back during this loop is routed in
            // this same tick.
            foreach (var dispatch in allAIDispatch)
            {
                dispatch.OnUpdate10FPS(context, deltaTime10FPS);
            }
            
            int i = 0;
            // The index never advances: every branch removes the unit or throws, so the queue is
            // empty after each tick.
            while (i < unitIds.Count)
            {
                var unit = context.game.GetUnit(unitIds[i]);
                if (unit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }

                // defaultAIDispatcher is a one-shot override. It is cleared before the hand-off so
                // the unit is routed normally the next time it returns here. The id must match a
                // dispatcher built in Init.
                if (!string.IsNullOrEmpty(unit.ai.defaultAIDispatcher))
                {
                    var dispatch = GetDispatchById(unit.ai.defaultAIDispatcher);
                    unit.ai.defaultAIDispatcher = null;
                    dispatch.AcceptUnit(context, unit);
                    unitIds.RemoveAt(i);
                    continue;
                }

                var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
                // Avatars only ever wander.
                if (unitTemplate is AvatarUnitTemplate)
                {
                    aiDispatchWander.AcceptUnit(context, unit);
                    unitIds.RemoveAt(i);
                }
                else if (unitTemplate is StaffUnitTemplate)
                {
                    PickDispatchForStaff(context as YardLogicContext, unit).AcceptUnit(context, unit);
                    unitIds.RemoveAt(i);
                }
                else if (unitTemplate is GuestUnitTemplate)
                {
                    PickDispatchForGuest(context as YardLogicContext, unit).AcceptUnit(context, unit);
                    unitIds.RemoveAt(i);
                    
                }
                else
                {
                    throw new UnityException(
                        $"[AIDispatchCoreGarden].OnUpdate10FPS unsupported unitType: {unitTemplate.templateId}");
                }
            }
        }
        
        private AIDispatch GetDispatchById(string id)
        {
            foreach (var dispatch in allAIDispatch)
            {
                if (dispatch.dispatcherId == id)
                    return dispatch;
            }

            return null;
        }
        
        private AIDispatch PickDispatchForGuest(YardLogicContext context, Model.Unit unit)
        {
            List<float> distro = new List<float>();
            List<AIDispatch> dispatch = new List<AIDispatch>();
            
            // A honey carrier gets one drop point picked at random, weight 0.33. Any other guest
            // gets the garden transfer, weight 0.10.
            if (unit.unitState is UnitStateCarryHoney)
            {
                distro.Add(0.33f);
                dispatch.Add(aiDispatchDropHoneys[context.Game.rng.Range(0, aiDispatchDropHoneys.Count)]);
            }
            else
            {
                distro.Add(0.10f);
                dispatch.Add(aiDispatchTransferToGarden);
            }

            // Counts wander rounds in the unit's history. None adds wander at weight 0.33, one
            // adds it at 0.10, and two or more leave wander out.
            int numWander = unit.ai.completedDispatch.Count(id => id == AIDISPATCH_WANDER_ID);
            if (numWander == 0)
            {
                distro.Add(0.33f);
                dispatch.Add(aiDispatchWander);
            } 
            else if (numWander == 1)
            {
                distro.Add(0.10f);
                dispatch.Add(aiDispatchWander);
            }

            // Roulette pick: the random cutoff is reduced by each weight in turn. Example: a
            // carrier with no wanders has weights 0.33 and 0.33, totalling 0.66. A cutoff of 0.5
            // becomes 0.17 and then -0.16, so wander is chosen. A non-carrier with two wanders has
            // only 0.10, so it always goes to the garden transfer.
            float totalWeight = distro.Sum();
            float cutoff = context.Game.rng.Range(0, totalWeight);
            for (int i = 0; i < distro.Count; ++i)
            {
                cutoff -= distro[i];
                if (cutoff <= 0)
                    return dispatch[i];
            }
            
            return null;
        }

        private AIDispatch PickDispatchForStaff(YardLogicContext context, Model.Unit unit)
        {
            var staffAI = context.Ai.GetAISubController<UnitsYardAISubController>();
            // Starts from the game's unit count minus 2, then subtracts units already queued at an
            // exit, so units on their way out are not counted as on screen.
            int unitsOnScreen = context.Game.unitsManager.GetNumUnits() - 2;
            foreach (var exit in aiDispatchExitsLeft)
            {
                unitsOnScreen -= exit.unitIds.Count;
            }
            
            foreach (var exit in aiDispatchExitsRight)
            {
                unitsOnScreen -= exit.unitIds.Count;
            }
            
            bool shouldExit = false;
            // Above the target visitor count a staff unit always leaves. Otherwise leaving is a
            // random draw whose odds depend on how often the unit has wandered.
            if (unitsOnScreen > staffAI.tgtNumVisitors)
            {
                shouldExit = true;
            }
            else
            {
                float probExit = 0.0f;
                int numWander = unit.ai.completedDispatch.Count(id => id == aiDispatchWander.dispatcherId);
                // Exit odds by wander count: 0 gives 0.5, 1 gives 0.05, 2 gives 0.2, 3 gives 0.35,
                // 4 gives 0.5, and 5 or more gives 0.8. Example: after 3 wanders, a draw of 0.3 is
                // at most 0.35, so the unit leaves.
                if (numWander <= 0)
                {
                    probExit = 0.5f;
                } 
                else if (numWander <= 1)
                {
                    probExit = 0.05f;
                } 
                else if (numWander <= 2)
                {
                    probExit = 0.2f;
                }
                else if (numWander <= 3)
                {
                    probExit = 0.35f;
                }
                else if (numWander <= 4)
                {
                    probExit = 0.5f;
                }
                else
                {
                    probExit = 0.8f;
                }

                shouldExit = context.Game.rng.Range(0.0f, 1.0f) <= probExit;
            }
            
            
            
            if (shouldExit)
            {
                // A draw of 0.5 or less picks the right exits, otherwise the left.
                float val = context.Game.rng.Range(0.0f, 1.0f);
                var exits = aiDispatchExitsLeft;
                if (val <= 0.5f)
                {
                    exits = aiDispatchExitsRight;
                }
                
                // A unit with no completed dispatch ignores that draw and takes the side whose
                // first exit is farther away. If the unit is nearer the left first exit, the right
                // side is used.
                if (unit.ai.completedDispatch.Count <= 0)
                {
                    float dist1 = (unit.pos - (Vector2)aiDispatchExitsLeft[0].placementPt.GetPositionInRoomSpace()).sqrMagnitude;
                    float dist2 = (unit.pos - (Vector2)aiDispatchExitsRight[0].placementPt.GetPositionInRoomSpace()).sqrMagnitude;
                    if (dist1 < dist2)
                    {
                        exits = aiDispatchExitsRight;
                    }
                    else
                    {
                        exits = aiDispatchExitsLeft;
                    }
                }
                
                
                
                // One exit on the chosen side is then picked at random.
                return exits[context.Game.rng.Range(0, exits.Count)];
            }
            else
            {
                return aiDispatchWander;
            }
        }
    }
}
