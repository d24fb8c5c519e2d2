using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A room's template: its place in the world, its neighbours and the doors to them, its decor slots and its
    /// own placement points.
    /// </summary>
    public partial class RoomData
    {
        /// <summary>
        /// The code names the same directions in several ways; each group is one value.
        /// </summary>
        public enum RoomDir
        {
            None = 0,
            LEFT = 1, L = LEFT, West = LEFT, RoomDirLeft = LEFT,
            RIGHT = 2, R = RIGHT, Right = RIGHT, East = RIGHT, RoomDirRight = RIGHT,
            UP = 3, T = UP, North = UP, FORWARD = UP,
            DOWN = 4, B = DOWN, South = DOWN,
            inside = 5,
        }

        /// <summary>
        /// A neighbour: the door placement in this room that leads there.
        /// </summary>
        public class SideRoom
        {
            public string roomTemplateId;
            public string doorPlacementId;
            public RoomDir roomDir;

            public SideRoom(string roomTemplateId, string doorPlacementId, RoomDir roomDir)
            {
                this.roomTemplateId = roomTemplateId;
                this.doorPlacementId = doorPlacementId;
                this.roomDir = roomDir;
            }
        }

        static Dictionary<string, RoomData> templateIdToRoom = new Dictionary<string, RoomData>();

        public string templateId;
        public string name;
        /// <summary>
        /// World position of the room's origin: room space is world space less this.
        /// </summary>
        public Vector2 worldOrigin;
        /// <summary>
        /// World size of the room, from its origin.
        /// </summary>
        public Vector2 size;
        /// <summary>
        /// Where guests wander and where special drops land: centre and size, in room space.
        /// </summary>
        public Vector2 wanderCenter;
        public Vector2 wanderSize;
        public SideRoom[] sideRooms = new SideRoom[0];
        /// <summary>
        /// Neighbours the camera scrolls to that have no door from this room.
        /// </summary>
        public SideRoom[] sideRoomsToScroll;
        public List<string> decorSlotTemplateIds = new List<string>();
        public List<PlacementData> placements = new List<PlacementData>();
        /// <summary>
        /// What unlocking the room asks for; null for a room open from the start.
        /// </summary>
        public LootData.Chest unlockRequirement;

        public RoomData(string templateId, Vector2 worldOrigin, Vector2 size)
        {
            this.templateId = templateId;
            name = templateId;
            this.worldOrigin = worldOrigin;
            this.size = size;
        }

        public static void Add(RoomData room)
        {
            templateIdToRoom[room.templateId] = room;
        }

        public static RoomData GetRoomByTemplateId(string templateId)
        {
            if (templateId == null)
            {
                return null;
            }
            templateIdToRoom.TryGetValue(templateId, out RoomData room);
            return room;
        }

        public static List<RoomData> GetAll()
        {
            return new List<RoomData>(templateIdToRoom.Values);
        }

        public string GetDoorPlacementIdByRoomTemplateId(string roomTemplateId)
        {
            foreach (SideRoom sideRoom in sideRooms)
            {
                if (sideRoom.roomTemplateId == roomTemplateId)
                {
                    return sideRoom.doorPlacementId;
                }
            }
            return null;
        }

        /// <summary>
        /// The room's own placements and those of its decor slots.
        /// </summary>
        public PlacementData GetPlacementById(string placementId)
        {
            PlacementData found = placements.Find(p => p.placementId == placementId);
            for (int i = 0; found == null && i < decorSlotTemplateIds.Count; i++)
            {
                found = DecorSlotData.GetDecorSlotByTemplateId(decorSlotTemplateIds[i])?.placements.Find(p => p.placementId == placementId);
            }
            return found;
        }

        public Vector2 GetPlacementPosById(string placementId)
        {
            PlacementData placement = GetPlacementById(placementId);
            if (placement == null)
            {
                throw new System.InvalidOperationException("[RoomData].GetPlacementPosById no placement " + placementId + " in " + templateId);
            }
            return placement.pos;
        }

        /// <summary>
        /// The neighbour in that direction, a door neighbour first; null if there is none.
        /// </summary>
        public string GetRoomTemplateIdByScrollDirection(RoomDir dir)
        {
            foreach (SideRoom sideRoom in sideRooms)
            {
                if (sideRoom.roomDir == dir)
                {
                    return sideRoom.roomTemplateId;
                }
            }
            foreach (SideRoom sideRoom in sideRoomsToScroll ?? new SideRoom[0])
            {
                if (sideRoom.roomDir == dir)
                {
                    return sideRoom.roomTemplateId;
                }
            }
            return null;
        }
    }
}
