/*
 * Keeps units in a first-in-first-out line along a decor slot's queue placement points. Capacity
 * equals the number of queue placements. The slot and its placements load on the first update, so
 * the queue reports full until then. Each tick the head goes to the next dispatcher if that one
 * accepts it, and every other unit walks to the placement at its own index and waits there with no
 * end. When the head leaves, the remaining units drop their actions so they step up one spot.
 */
using FullSerializer;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Stores units placed into decor slot placement queues and reshuffles them based on this queue.
    /// Compatible decor slots must contain queues.
    /// </summary>
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
    public class AIDispatchQueue : AIDispatchBase
    {
        /// <summary>
        /// Looked up on each update to find the live slot object.
        /// </summary>
        public string decorSlotId;
        [fsIgnore]
        public DecorSlot decorSlot;
        /// <summary>
        /// Queue placement ids in order; index 0 is the head spot, and the count is the queue's
        /// capacity.
        /// </summary>
        private List<string> placementIdsQueue = new List<string>();

        /// <summary>
        /// When true, the slot must hold a decor marked isForPlayer before the queue counts as
        /// open.
        /// </summary>
        public bool isNeedUnlocksToQueue;

        private AIDispatchQueue() : base(null, null) // For fsObject
        {
        }

        public AIDispatchQueue(string decorSlotId, AIDispatch nextDispatcher, string dispatcherId = null, bool isNeedUnlocksToQueue = true) : base(dispatcherId, nextDispatcher)
        {
            this.decorSlotId = decorSlotId;
            this.isNeedUnlocksToQueue = isNeedUnlocksToQueue;
        }

        /// <summary>
        /// Full when the slot is not yet loaded, when an unlock is needed and the slot has no
        /// player decor, or when the units fill every queue placement.
        /// </summary>
        public override bool IsMaxCapacity(GameLogicContext context)
        {
            if (decorSlot == null)
            {
                return true;
            }

            DecorSlotData decorSlotData = decorSlot.GetDecorSlotData();
            
            if(isNeedUnlocksToQueue)
            {
                if (decorSlot.curDecorId == null)
                {
                    return true;
                }
                var decor = DecorData.GetDecorById(decorSlot.curDecorId);
                if (decor == null || !decor.isForPlayer)
                {
                    return true;
                }
            }

            int maxCapacity = placementIdsQueue.Count;

            return unitIds.Count >= maxCapacity;
        }

        public override bool IsCanAccept(AIUnit aiUnit)
        {
            // An empty context is enough here because IsMaxCapacity reads only cached fields.
            if (IsMaxCapacity(new GameLogicContext()))
            {
                return false;
            }

            return base.IsCanAccept(aiUnit);
        }

        public override void OnUpdate10FPS(GameLogicContext context, float deltaTime)
        {
            CoreGame game = context.game;
            CoreGameAI ai = context.ai;
            CoreGameView view = context.view;

            DecorSlot newDecorSlot = game.GetDecorSlot(decorSlotId);

            // Refreshes the cache whenever the game returns a different slot object, reloading its
            // queue placements.
            if (decorSlot != newDecorSlot)
            {
                decorSlot = newDecorSlot;

                DecorSlotData decorSlotData = decorSlot.GetDecorSlotData();
                decorSlotData.GetPlacementIdsByType(PlacementType.Queue, placementIdsQueue);
            }

            if (unitIds.Count <= 0)
            {
                return;
            }

            DecorSlotData decorData = decorSlot.GetDecorSlotData();
            bool isHead = false;



            long unitHeadInstanceId = unitIds[0];
            Unit unitHead = game.GetUnitByInstanceId(unitHeadInstanceId);
            AIUnit aiUnitHead = ai.GetAIUnit(unitHeadInstanceId);

            // Process the front of the queue, the 0th item it is in the FIFO queue
            if (nextDispatcher.IsCanAccept(aiUnitHead))
            {
                // Only the head can leave, so at most one unit exits per tick; OnDispatcherDone
                // runs before the hand-off.
                aiUnitHead.OnDispatcherDone(dispatcherId);

                nextDispatcher.AcceptUnit(context, aiUnitHead);
                unitIds.RemoveAt(0);
                isHead = true;
            }

            // Update upstream in queue to move up the queue towards the exit
            for (int i = 0; i < unitIds.Count; i++)
            {
                long unitInstanceId = unitIds[i];
                Unit unit = game.GetUnitByInstanceId(unitInstanceId);
                Room roomToAITo = game.GetRoomByUnit(unit);
                AIUnit aiUnit = ai.GetAIUnit(unitInstanceId);

                // Once the head has left, every index has dropped by one, so cleared actions force
                // a fresh move to the new spot.
                if (isHead)
                {
                    aiUnit.ClearAiAction();
                }

                // Stagger example: index 0 waits 0.3 s and index 2 waits 0.5 s before walking to
                // placement i.
                if (! aiUnit.IsHaveActions())
                {
                    // Wait a little bit based on index in queue to stagger updates
                    aiUnit.AddAiAction(new AIActionWait(0.2f + 0.1f * (i+1), false));

                    // Move to placement pos
                    string movePlacementId = placementIdsQueue[i];
                    // The start is the unit's room position in world space; the target is the
                    // placement's world position, looked up through its own room view.
                    RoomView roomView = view.GetSubView<RoomsSubView>().GetRoomViewByUnit(unit);

                    RoomView moveRoomView = view.GetRoomViewByPlacementId(movePlacementId);
                    PlacementPoint movePlacementPoint = moveRoomView.GetPlacementPoint(movePlacementId);

                    aiUnit.AddAiAction(GenerateMoveActions(roomView.RoomToWorldPosition(unit.pos), movePlacementPoint.GetPositionInWorldSpace(), unit.GetMoveSpeed(), view, false));

                    // Keep being in the queue
                    aiUnit.AddAiAction(new AIActionWait(-1, false));
                }
            }
        }
    }
}
