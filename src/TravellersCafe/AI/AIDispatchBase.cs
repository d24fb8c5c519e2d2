/*
 * Builds on AIDispatch with the pieces its dispatchers share: a duplicate check on held unit ids,
 * counting queued AI actions by type, and turning a world-space trip into AI actions.
 * GenerateMoveActions asks FindShortestRoomPathReverse for the chain of room template ids between
 * two rooms. For each door crossing it then adds a move or snap to the exit door, a room switch,
 * and continues from the matching door in the next room. The path search keeps a static set of the
 * rooms on its current branch, and every call shares that set.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public abstract class AIDispatchBase : AIDispatch
    {
        public AIDispatchBase(string dispatcherId, AIDispatch next = null)
            : base(dispatcherId, next)
        {
        }

        /// <summary>
        /// Refuses null and any unit whose instance id is already held, so one unit is never queued
        /// twice; subclasses add their own limits on top of this check.
        /// </summary>
        public override bool IsCanAccept(AIUnit aiUnit)
        {
            if (aiUnit == null)
            {
                return false;
            }
            for (int i=0; i<unitIds.Count; ++i)
            {
                if (unitIds[i] == aiUnit.unit.instanceId)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepting drops whatever actions the unit still had, so the dispatcher's update starts
        /// it from an empty queue.
        /// </summary>
        public override void AcceptUnit(GameLogicContext context, AIUnit aiUnit)
        {
            if (!IsCanAccept(aiUnit))
            {
                return;
            }
            unitIds.Add(aiUnit.unit.instanceId);
            aiUnit.ClearAiAction();
        }

        /// <summary>
        /// Compares exact runtime types, so an action whose class derives from T is not counted.
        /// </summary>
        protected int CountNumAiActionsOfType<T>(AIUnit aiUnit)
        {
            int count = 0;
            for (int i=0; i<aiUnit.GetNumAIActions(); ++i)
            {
                if (aiUnit.GetAIActionByIndex(i).GetType() == typeof(T))
                {
                    count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns a single AIActionMove when both points lie in one room, even if isSnap is set;
        /// otherwise it returns an AIActionSequence whose positions are all in the room space of
        /// the room each step happens in.
        /// </summary>
        public AIAction GenerateMoveActions(Vector2 worldFrom, Vector2 worldTo, float speed, CoreGameView gameView, bool isSnap = false)
        {
            var curRoom = gameView.GetSubView<RoomsSubView>().GetRoomViewByWorldPos(worldFrom);
            var targetRoom = gameView.GetSubView<RoomsSubView>().GetRoomViewByWorldPos(worldTo);
            string curRoomId = curRoom.Room.templateId;
            string targetRoomId = targetRoom.Room.templateId;

            // same room, short circuit
            if (curRoom == targetRoom)
            {
                return new AIActionMove(curRoom.WorldToRoomPosition(worldFrom), curRoom.WorldToRoomPosition(worldTo), speed);
            }
            // different room, find pathing
            var roomTemplatesSeq = FindShortestRoomPathReverse(null, targetRoomId, curRoomId);
            if (roomTemplatesSeq == null)
            {
                SkyDebug.LogError("[AIDispatchBase].GenerateMoveActions"
                    , "FindShortestRoomPathReverse is null cur: " + curRoomId + " target: " + targetRoomId);
            }
            
            Vector2 curLocalPos = curRoom.WorldToRoomPosition(worldFrom);
            var actions = new List<AIAction>();

            var roomsSubView = gameView.GetSubView<RoomsSubView>();
            // Each pass crosses one door, from seq[i] to seq[i+1]; with [A, B, C] the loop runs
            // twice, and the step after the loop reaches the target inside C.
            for (int i=0; i<roomTemplatesSeq.Count-1; ++i)
            {
                RoomData curRoomData = RoomData.GetRoomByTemplateId(roomTemplatesSeq[i]);
                RoomView curRoomView = roomsSubView
                    .GetRoomViewByTemplateId(roomTemplatesSeq[i]);
                // The exit is the door in this room that leads to the next room in the chain.
                string fromPlacementId = curRoomData.GetDoorPlacementIdByRoomTemplateId(roomTemplatesSeq[i+1]);
                Vector2 fromLocalPos = curRoomView
                    .GetPlacementPoint(fromPlacementId).GetPositionInRoomSpace();
                if (isSnap)
                {
                    actions.Add(new AIActionSnap(fromLocalPos));
                }
                else
                {
                    actions.Add(new AIActionMove(curLocalPos, fromLocalPos, speed));
                }
                actions.Add(new AIActionSwitchToRoom(roomTemplatesSeq[i], roomTemplatesSeq[i+1]));
                // The entry point is the next room's door leading back to this one; the unit
                // stands there after the switch, so it becomes the start of the next leg.
                string toPlacementId = RoomData.GetRoomByTemplateId(roomTemplatesSeq[i+1]).GetDoorPlacementIdByRoomTemplateId(roomTemplatesSeq[i]);
                PlacementPoint toPlacementPoint = roomsSubView
                    .GetRoomViewByTemplateId(roomTemplatesSeq[i+1])
                    .GetPlacementPoint(toPlacementId);
                if (toPlacementPoint == null)
                {
                    SkyDebug.LogError("[AIDispatchBase].GenerateMoveActions"
                            , "Failed to find placementPoint: " + toPlacementId);
                }
                curLocalPos = toPlacementPoint.GetPositionInRoomSpace();
            }
            // The last leg runs inside the target room from the final entry door to the
            // destination.
            if (isSnap)
            {
                actions.Add(new AIActionSnap(targetRoom.WorldToRoomPosition(worldTo)));
            }
            else
            {
                actions.Add(new AIActionMove(curLocalPos, targetRoom.WorldToRoomPosition(worldTo), speed));
            }
                
            return new AIActionSequence(actions);
        }

        // Rooms on the current search path, so a loop of rooms is not walked again.
        private static readonly HashSet<string> searchPathRooms = new HashSet<string>();

        /// <summary>
        /// Depth-first search that never steps straight back to the room it came from
        /// (fromRoomTemplateId) nor into a room already on the current search path.
        /// The result lists toRoomTemplateId first and curRoomTemplateId
        /// last; null means no route was found.
        /// </summary>
        public static List<String> FindShortestRoomPathReverse(string fromRoomTemplateId, string curRoomTemplateId, string toRoomTemplateId)
        {
            // An empty room id ends this branch with no route.
            if (string.IsNullOrEmpty(curRoomTemplateId))
            {
                return null;
            }
            var curRoom = RoomData.GetRoomByTemplateId(curRoomTemplateId);
            if (curRoom == null)
            {
                SkyDebug.LogError("[AIDispatchBase].FindShortestRoomPathReverse"
                    , "curRoom is null: " + curRoomTemplateId);
                return null;
            }
            // The adjacency check runs before the visited check, so even a room already on the
            // search path reports a target next to it.
            if (!string.IsNullOrEmpty(toRoomTemplateId) && curRoom.sideRooms != null)
            {
                // found target in direct adjacent room.
                foreach (var sideRoom in curRoom.sideRooms)
                {
                    if (sideRoom.roomTemplateId == toRoomTemplateId)
                    {
                        return new List<string>() { toRoomTemplateId, curRoomTemplateId };
                    }
                }
            }
            var candidateRooms = new List<List<string>>();
            // Add returns false when this room is already on the current branch, which stops
            // cycles: that branch then has no candidates and yields null.
            if (curRoom.sideRooms != null && searchPathRooms.Add(curRoomTemplateId))
            {
                foreach (var room in curRoom.sideRooms)
                {
                    // Skips the room just arrived from; other rooms already on the path are
                    // stopped by the shared set.
                    if (room.roomTemplateId != fromRoomTemplateId)
                    {
                        candidateRooms.Add(FindShortestRoomPathReverse(
                            curRoom.templateId, 
                            room.roomTemplateId, 
                            toRoomTemplateId));
                    }
                }
                // Removing on the way out lets other branches pass through this room again.
                searchPathRooms.Remove(curRoomTemplateId);
            }
            List<string> shortestRoute = null;
            // Keeps the route with the fewest rooms; because the comparison is strict, a tie goes
            // to the earliest side room in the list.
            foreach (var candidate in candidateRooms)
            {
                if (candidate == null) continue;
                if (shortestRoute == null || shortestRoute.Count > candidate.Count)
                {
                    shortestRoute = candidate;
                }
            }

            if (shortestRoute != null)
            {
                // Appending this room extends the chain towards the room the search started from,
                // so the searched-for room stays first.
                shortestRoute.Add(curRoomTemplateId);
            }
            return shortestRoute;

        }
    }
}
