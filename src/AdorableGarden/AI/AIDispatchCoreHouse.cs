/*
 * Root dispatcher for a house that holds units only until its next 10 FPS tick and then routes
 * each one onward. On the first tick it creates a single wait dispatcher and keeps it in
 * allAIDispatch. Every tick it updates every child, then empties its own unit list. Each unit goes
 * to the child whose id matches the unit's defaultAIDispatcher, or to the wait child when that
 * field is null or empty.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AIDispatchCoreHouse : AIDispatch
    {
        /// <summary>
        /// Dispatcher id given to the wait child, so a unit whose defaultAIDispatcher holds this
        /// string is routed to it by GetDispatchById.
        /// </summary>
        private const string AIDISPATCH_WAIT_ID = "AIDispatchHouseWait";

        private AIDispatchWait aiDispatchWait;
        private List<AIDispatch> allAIDispatch;
        
        /// <summary>
        /// Set after the first tick's Init so the wait child is created and registered only once.
        /// </summary>
        private bool isInit;

        /// <summary>
        /// The base gets null as its next dispatcher, so units leave this class only by being
        /// handed to one of its children.
        /// </summary>
        public AIDispatchCoreHouse() : base(nameof(AIDispatchCoreHouse), null)
        {
            this.allAIDispatch = new List<AIDispatch>();
        }

        private void Init(LogicContext context)
        {
            // The wait child gets this instance as its next dispatcher.
            aiDispatchWait = new AIDispatchWait(AIDISPATCH_WAIT_ID, this);
            this.allAIDispatch.Add(aiDispatchWait);
        }
        
        public override void AcceptUnit(LogicContext context, Unit unit)
        {
            if (IsCanAccept(context, unit) == false)
                throw new UnityException($"[AIDispatchGuest].AcceptUnit cannot accept unit: {unit.templateId}");
            
            // Clears any queued actions so the unit arrives with an empty action list, which the
            // child dispatchers treat as the cue to queue a fresh first action.
            unit.ai.ClearAIActions();
            unitIds.Add(unit.instanceId);
        }

        public override bool IsCanAccept(LogicContext context, Unit unit)
        {
            return true;
        }
        
        public override bool IsMaxCapacity(LogicContext context)
        {
            return false;
        }

        public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
        {
            // Setup runs on the first tick rather than in the constructor, where no LogicContext
            // is available.
            if (isInit == false)
            {
                Init(context);
                isInit = true;
            }
            
            
            // Children are updated before the hand-off below, so a unit routed this tick is first
            // processed by its child on the next tick.
            foreach (AIDispatch dispatcher in allAIDispatch)
            {
                dispatcher.OnUpdate10FPS(context, deltaTime10FPS);
            }
            
            // check all units for next dispatch
            int i = 0;
            // i never advances because every path removes the entry at i, so the list is fully
            // drained in one tick.
            for (; i < unitIds.Count; )
            {
                Unit currUnit = context.game.GetUnit(unitIds[i]);
                // unit isn't there
                if (currUnit == null)
                {
                    unitIds.RemoveAt(i);
                    continue;
                }
                
                // if dispatch is set, use it instead
                if(string.IsNullOrEmpty(currUnit.ai.defaultAIDispatcher) == false)
                {
                    AIDispatch nextDispatch = GetDispatchById(currUnit.ai.defaultAIDispatcher);
                    // Cleared before the hand-off so the unit is not routed to the same child
                    // again later.
                    currUnit.ai.defaultAIDispatcher = null;
                    nextDispatch.AcceptUnit(context, currUnit);
                    unitIds.RemoveAt(i);
                    continue;
                }
                
                aiDispatchWait.AcceptUnit(context, currUnit);
                unitIds.RemoveAt(i);
            }
        }

        /// <summary>
        /// Linear search of the children by dispatcherId; returns null when none matches.
        /// </summary>
        private AIDispatch GetDispatchById(string id)
        {
            foreach (AIDispatch dispatch in allAIDispatch)
            {
                if (dispatch.dispatcherId == id)
                {
                    return dispatch;
                }
            }
            
            return null;
        }
    }
}
